/*
 * Pairs a Mission_Info with its AchievementData in two public fields; no behavior.
 */
using masquerade_netmodule;

public class AchievementInfo_Client
{
	public Mission_Info Info;

	public AchievementData Data;
}
