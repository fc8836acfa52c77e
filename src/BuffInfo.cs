/*
 * Plain data holder pairing an Int32 event_id with a float multiply value.
 */
using System;

public class BuffInfo
{
	public Int32 event_id;
	public float multiply;
}
