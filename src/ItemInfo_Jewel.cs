/*
 * A jewel; mInstallEquipIdx is its holding equipment, 0 while loose.
 */
using System;

public class ItemInfo_Jewel : ItemInfo
{
	public Int16 mForceBonus;
	public Int64 mInstallEquipIdx;
}
