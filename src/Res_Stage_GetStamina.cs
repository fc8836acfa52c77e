/*
 * Holds the same fields as ResGetStamina: the Int16 mStamnia and an Int32 remaining time.
 */
using System;
public class Res_Stage_GetStamina : ResBase
{
	public Int16 mStamnia;
	public Int32 mRemainTime;
}
