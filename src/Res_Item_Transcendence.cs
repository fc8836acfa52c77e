/*
 * Extends ResBase inside masquerade_netmodule with game money, item version, item index and ID, an
 * Int16 transcendence level and removeItemIdx.
 */
using System;
namespace masquerade_netmodule
{
public class Res_Item_Transcendence : ResBase
{
	public Int32 mGameMoney;
	public Int64 mItemVersion;
	public Int64 mItemIdx;
	public Int32 mItemID;
	public Int16 mTranscendenceLv;
	public Int64 removeItemIdx;
}
}
