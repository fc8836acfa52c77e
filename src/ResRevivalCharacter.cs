/*
 * Extends ResBase with two Int32 remaining values: ruby and continue count.
 */
using System;
public class ResRevivalCharacter : ResBase
{
	public Int32 mRemainRuby;
	public Int32 mRemainContinueCount;
}
