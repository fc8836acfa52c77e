/*
 * Plain data holder pairing an Int32 quest ID with an Int32 remaining time.
 */
using System;

public class SearchQuestInfo
{
	public Int32 mQuestID;
	public Int32 mRemainTime;
}
