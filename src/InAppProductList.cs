/*
 * Keeps the store's product data as shared static state: GetList supplies the fixed product ids,
 * and GetPriceInfo reads a product's currency and price from ProductList. Nothing in this class
 * adds to ProductList, so it stays empty until other code fills it, and until then every price
 * lookup takes the not-found branch.
 */
using System;
using System.Collections.Generic;

#region InAppProductList
public class InAppProductList
{
	/// <summary>
	/// Shared static receipt object, created once with the class; nothing in this class reads or
	/// writes it.
	/// </summary>
	public static ReceiptInfo Proudctreceipt = new ReceiptInfo();
	/// <summary>
	/// Read by GetPriceInfo; each entry's PID is matched against a product id, and CurrencyCode and
	/// AmountMicros supply the price.
	/// </summary>
	public static List<ProductInfo> ProductList = new List<ProductInfo>();
	
	/// <summary>
	/// Both ref arguments are always written: with the found product's values, or with the "??" and
	/// 0 fallback when no PID matches.
	/// </summary>
	public static void GetPriceInfo(string pid, ref string currency, ref float price)
	{
		// FindIndex returns the first match, so if two entries share a PID, the earlier one
		// decides the price.
		int index = ProductList.FindIndex((ProductInfo pinfo) => { return pid.Equals(pinfo.PID) == true; });
		if (index != -1)
		{
			currency = ProductList[index].CurrencyCode;
			// AmountMicros is a string holding the price times one million; for example, "4990000"
			// is parsed to 4990000 and divided to 4.99.
			price = float.Parse(ProductList[index].AmountMicros) / 1000000f;
		}
		else
		{
			// A missing product gets the "??" currency and a zero price instead of an exception.
			currency = "??";
			price    = 0f;
		}
	}
	
	/// <summary>
	/// Appends the 43 fixed product ids in order without clearing the list first, so a second call
	/// on the same list adds every id again; pidList must already exist.
	/// </summary>
	public static void GetList(ref List<string> pidList)
	{
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.everyday");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade3");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.package1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.package2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.package3");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.goldbeginner");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubybeginner");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.special1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.special2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.100ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.300ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.500ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.1000ruby");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage3");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.enhancepackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.w_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.a_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.j_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.blessofmasker");
        
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage1");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage2");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.pre_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby300");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby500");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby1000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby3000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby5000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby10000");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.growthpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.actingpowerpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.specialgoldpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.beginnerpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.augustlimitedpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.seppackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.oct_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.nov_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.dec_package");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.promo01");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.growthpackage2");
	}
}
#endregion
