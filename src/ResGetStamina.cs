/*
 * Extends ResBase with the Int16 field mStamnia and an Int32 remaining time.
 */
using System;
public class ResGetStamina : ResBase
{
	public Int16 mStamnia;
	public Int32 mRemainTime;
}
