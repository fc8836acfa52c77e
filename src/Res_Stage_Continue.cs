/*
 * Extends ResBase with two Int32 values: remaining ruby and remaining continue count.
 */
using System;
public class Res_Stage_Continue : ResBase
{
	public Int32 mRemainRuby;
	public Int32 mRemainContinueCount;
}
