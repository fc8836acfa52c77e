/*
 * Extends ResBase with one list of LastUseSkillMask entries, which starts empty rather than null.
 */
using System.Collections.Generic;
public class ResGetListLastUseSkillMask : ResBase
{
	public List<masquerade_netmodule.LastUseSkillMask> mListLastUseSkillMask = new List<masquerade_netmodule.LastUseSkillMask>();
}
