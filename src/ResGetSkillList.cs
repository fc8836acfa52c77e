/*
 * Extends ResBase with a list of SkillInfo records, each a skill ID and level.
 */
using System.Collections.Generic;
public class ResGetSkillList : ResBase
{
	public List<SkillInfo> mListSkill = new List<SkillInfo>();
}
