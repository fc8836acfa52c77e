/*
 * One item stack as the server sends it: id, unique idx, count and lock.
 */
using System;

public class ItemInfo
{
	public Int32 mID;
	public Int64 mIdx;
	public Int16 mCnt;
	public Byte mLock;
}
