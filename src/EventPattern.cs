/// <summary>
/// Lists event patterns, four of them PopupShop variants; Max has the value 10.
/// </summary>
public enum EventPattern
{
	Checkin,
	ContinuousCheckin,
	Login,
	Coupon,
	FstPurchase,
	TotalPurchaseAmount,
	PopupShop_FstPurchase,
	PopupShop_FstCorpsBattleClear,
	PopupShop_TripleStageFailed,
	PopupShop,
	Max
}
