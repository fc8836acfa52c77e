/*
 * Holds a jewel item's list position, data ID and long item index as plain fields.
 */
using System;

public struct GameJewelItemSimpleInfoArg
{
	public int Index;
	public int ItemDataID;
	public long ItemIdx;
}
