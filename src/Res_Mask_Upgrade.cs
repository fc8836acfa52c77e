/*
 * Extends ResBase with old and new mask IDs, remaining game money, and an item index with its
 * remaining Int16 count.
 */
using System;
namespace masquerade_netmodule
{
public class Res_Mask_Upgrade : ResBase
{
	public Int32 mOldMaskID;
	public Int32 mNewMaskID;
	public Int32 mRemainGameMoney;
	public Int64 mSpriteItemIdx;
	public Int16 mRemainSpriteItemCount;
}
}
