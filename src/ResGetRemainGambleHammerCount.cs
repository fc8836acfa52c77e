/*
 * Extends ResBase with one Int16 remaining count, so its type caps it at 32767.
 */
using System;
public class ResGetRemainGambleHammerCount : ResBase
{
	public Int16 mRemainGambleCnt;
}
