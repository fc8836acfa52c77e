/*
 * Extends ResBase with a single list of spot IDs, which starts empty rather than null.
 */
using System;
using System.Collections.Generic;
public class ResAcceptQuest : ResBase
{
	public List<Int32> mListOpenSpotID = new List<Int32>();
}
