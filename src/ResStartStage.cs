/*
 * Extends ResBase with stamina, a Byte remaining continue count, and a list of
 * masquerade_netmodule DropItemInfo records that starts empty.
 */
using System;
using System.Collections.Generic;
public class ResStartStage : ResBase
{
	public Int16 mStamina;
	public Byte mRemainContinueCount;
	public List<masquerade_netmodule.DropItemInfo> mlistDropItem = new List<masquerade_netmodule.DropItemInfo>();
}
