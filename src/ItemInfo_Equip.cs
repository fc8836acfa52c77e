/*
 * Equipment adds its mask link, bonuses, sockets and sub-abilities; both lists start empty.
 */
using System;
using System.Collections.Generic;

public class ItemInfo_Equip : ItemInfo
{
	public Int32 mMaskID;
	public Int16 mForceBonus;
	public Int32 mAddReinforce;
	public Int32 mReforgeID;
	public Byte mSocketCnt;
	public List<Int64> mlistSocketIdx = new List<Int64>();
	public List<masquerade_netmodule.ItemSubAbility> mlistSubAbility = new List<masquerade_netmodule.ItemSubAbility>();
}
