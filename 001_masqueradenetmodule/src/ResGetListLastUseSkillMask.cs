using System.Collections.Generic;
public class ResGetListLastUseSkillMask : ResBase
{
	/// <summary>
	/// One entry per LastUseSkillMask; the list starts empty rather than null.
	/// </summary>
	public List<LastUseSkillMask> mListLastUseSkillMask = new List<LastUseSkillMask>();
}
