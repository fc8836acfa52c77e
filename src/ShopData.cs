using System;
using System.IO;

/// <summary>
/// One product of the shop. PriceValue is the key of the cash table for CASH products and the
/// price in game currency for the others; Index_Min points at the package or subscription row.
/// </summary>
public class ShopData
{
	public int Index;
	public int StringIndex;
	public int NoticeStringIndex;
	public SHOPCATEGORY Category;
	public SELLINGTYPE SellingType;
	public CURRENCY Currency;
	public int PriceValue;
	public int Index_Min;
	public int BuyCount;
	public bool Usable_FixType;
	public string DiscountRate;
	public string BackImg;
	public string Product_Resource_Lbst;
	public string Product_Resource_Pdra;
	public string Product_Resource_Rper;

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			StringIndex = reader.ReadInt32();
			NoticeStringIndex = reader.ReadInt32();
			Category = (SHOPCATEGORY)reader.ReadInt32();
			SellingType = (SELLINGTYPE)reader.ReadInt32();
			Currency = (CURRENCY)reader.ReadInt32();
			PriceValue = reader.ReadInt32();
			Index_Min = reader.ReadInt32();
			BuyCount = reader.ReadInt32();
			Usable_FixType = reader.ReadBoolean();
			DiscountRate = reader.ReadString();
			BackImg = reader.ReadString();
			Product_Resource_Lbst = reader.ReadString();
			Product_Resource_Pdra = reader.ReadString();
			Product_Resource_Rper = reader.ReadString();
		}
		catch (Exception ex)
		{
		}
	}
}
