/*
 * Extends ResBase with a list of QuestInfo records, which starts empty rather than null.
 */
using System.Collections.Generic;
public class ResGetQuestList : ResBase
{
	public List<QuestInfo> mListQuest = new List<QuestInfo>();
}
