using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 상품 패키지 구입요청 
	public class	Req_Shop_BuyPackageItem_Money {
		public int				mBuyItemID;		// 구매할아이템ID (Dungeon1 Ruby1만)
		/// <summary>
		/// Created with the request, so it is non-null until reassigned.
		/// </summary>
		public	PerchaseInfo	mPerchaseInfo = new PerchaseInfo();
	} // Req_Shop_BuyPackageItem_Money		

} // masquerade_netmodule
