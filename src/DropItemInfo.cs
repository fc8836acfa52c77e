/*
 * Plain data holder of four Int32 fields, declared inside the masquerade_netmodule namespace.
 */
using System;

namespace masquerade_netmodule
{
public class DropItemInfo
{
	public Int32 mDropIdx;
	public Int32 mDropItemID;
	public Int32 mDropItemCount;
	public Int32 mDropItemType;
}
}
