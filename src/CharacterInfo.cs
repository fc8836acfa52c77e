/*
 * Server record of a character; CharacterSlot reads mCharID and mLevel from it.
 */
using System;

public class CharacterInfo
{
	public Int32 mCharID;
	public Int16 mLevel;
	public Int32 mExp;
	public Int32 mUseMaskID;
	public Byte mUseMaskLevel;
	public Int32 mCostumeID;
	public Byte mCostumeVisable;
	public Int32 mBadgeID;
}
