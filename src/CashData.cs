using System;
using System.IO;

/// <summary>
/// One store price: Index is the PriceValue of the cash products that cost it, Price the text shown
/// on their buy button and ProductID the store's product id.
/// </summary>
public class CashData
{
	public int Index;
	public string Price;
	public string ProductID;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Price = reader.ReadString();
			ProductID = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
