/// <summary>
/// How a shop row is sold. NONE also stands for "any" in DataMgr.GetShopDataBy.
/// </summary>
public enum SELLINGTYPE
{
	NONE = 0,
	PACKAGE,
	MONTHLYPACKAGE,
	RANDOMBOX,
	FREERANDOMBOX,
	DAILYRUBY,
	GROWTHPACK,
	ACTIONPACK,
	UPGRADEPACKAGE,
	FIRSTPURCHASEMONTHLY,
}
