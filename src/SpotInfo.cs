/*
 * Plain data holder of an Int32 spot ID plus Byte clear level and combo-clear values.
 */
using System;

public class SpotInfo
{
	public Int32 mSpotID;
	public Byte mClearLevel;
	public Byte mComboClear;
}
