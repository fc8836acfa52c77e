/*
 * Extends ResBase with one Int16 remaining count field, mRemainGambleCnt.
 */
using System;
public class Res_GambleHammer_GetInfo : ResBase
{
	public Int16 mRemainGambleCnt;
}
