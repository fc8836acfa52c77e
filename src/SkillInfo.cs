/*
 * Plain data holder pairing an Int32 skill ID with an Int16 skill level.
 */
using System;

public class SkillInfo
{
	public Int32 mSkillID;
	public Int16 mSkillLevel;
}
