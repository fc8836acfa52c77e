/*
 * Plain data holder pairing an Int32 skill ID with an Int16 mGetPos value.
 */
using System;

public class NewSkillInfo
{
	public Int32 mNewSkillID;
	public Int16 mGetPos;
}
