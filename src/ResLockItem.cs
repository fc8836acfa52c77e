/*
 * Extends ResBase with an item version, an Int64 item index and a Byte lock value.
 */
using System;
public class ResLockItem : ResBase
{
	public Int64 mItemVersion;
	public Int64 mItemIdx;
	public Byte mLock;
}
