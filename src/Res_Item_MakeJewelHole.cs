/*
 * Extends ResBase with game money, item version, the item's index, ID and Byte socket count, and a
 * material index, ID and count.
 */
using System;
public class Res_Item_MakeJewelHole : ResBase
{
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public Int64 mItemIdx;
	public Int32 mItemID;
	public Byte mSocketCnt;
	public Int64 mMeterialIdx;
	public Int32 mMeterialID;
	public Int16 mMeterialCount;
}
