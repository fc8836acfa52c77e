/*
 * Extends ResBase with game money, item version, skill ID and a material index, ID and count.
 */
using System;
public class ResUpgradeSkill : ResBase
{
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public Int32 mSkillID;
	public Int64 mMaterialIdx;
	public Int32 mMaterialID;
	public Int16 mMaterialCnt;
}
