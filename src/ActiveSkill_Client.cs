/*
 * Pairs a skill's SkillInfo with its ActiveSkillData.
 */
using masquerade_netmodule;

public class ActiveSkill_Client
{
	public SkillInfo Info;

	public ActiveSkillData Data;

	public ActiveSkill_Client()
	{
		Info = new SkillInfo();
		// Data stays null until assigned, so readers must check it.
		Data = null;
	}
}
