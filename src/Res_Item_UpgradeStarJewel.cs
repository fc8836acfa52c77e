/*
 * Extends ResBase with game money, item version, item index and ID, and an Int16 bonus.
 */
using System;
public class Res_Item_UpgradeStarJewel : ResBase
{
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public Int64 mItemIdx;
	public Int32 mItemID;
	public Int16 mItemBonus;
}
