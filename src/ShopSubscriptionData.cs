/*
 * Reads one subscription row as two ints: its index, then its daily ruby amount.
 */
using System;
using System.IO;

public class ShopSubscriptionData
{
	public int Index;
	public int daily_ruby;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			daily_ruby = reader.ReadInt32();
		}
		catch (Exception ex)
		{
		}
	}
}
