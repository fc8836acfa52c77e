/*
 * Holds the same two Int32 fields as Res_Stage_Continue: remaining ruby and continue count.
 */
using System;
public class Res_Stage_ContinueGame : ResBase
{
	public Int32 mRemainRuby;
	public Int32 mRemainContinueCount;
}
