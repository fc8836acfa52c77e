/*
 * Extends ResBase with a list of SpotInfo records, each a spot ID and two Byte values.
 */
using System.Collections.Generic;
public class ResGetSpotList : ResBase
{
	public List<SpotInfo> mListSpot = new List<SpotInfo>();
}
