/*
 * Holds the same three fields as ResLockItem: item version, item index and a Byte lock value.
 */
using System;
public class Res_Item_Lock : ResBase
{
	public Int64 mItemVersion;
	public Int64 mItemIdx;
	public Byte mLock;
}
