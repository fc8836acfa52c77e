/*
 * Data holder for a quest ID, a list of cleared stage IDs that starts empty, a Byte status and a
 * remaining open time.
 */
using System;
using System.Collections.Generic;

public class QuestInfo
{
	public Int32 mQuestID;
	public List<Int32> mClearStageID = new List<Int32>();
	public Byte mStatus;
	public Int32 mRemainOpenTime;
}
