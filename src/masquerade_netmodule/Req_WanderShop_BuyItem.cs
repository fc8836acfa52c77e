using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 떠돌이 상점 물건사기
	public class	Req_WanderShop_BuyItem {
		/// <summary>
		/// Buys by slot position, so the item is whatever occupies that slot.
		/// </summary>
		public byte		mShopItemSlotID;	// 떠돌이 상점에서 살 물건 슬롯 인덱스
	} // Req_WanderShop_BuyItem		

} // masquerade_netmodule
