/*
 * Extends ResBase with a list of SearchQuestInfo records, each a quest ID and remaining time.
 */
using System.Collections.Generic;
public class ResSearchMapQuestList : ResBase
{
	public List<SearchQuestInfo> mlistQuest = new List<SearchQuestInfo>();
}
