using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 떠돌이 상점 물건사기
	public class	ReqBuyWanderShopItem {
		/// <summary>
		/// Slot index byte, range 0 to 255; the item itself is not named.
		/// </summary>
		public byte		mShopItemSlotID;	// 떠돌이 상점에서 살 물건 슬롯 인덱스
	} // ReqBuyWanderShopItem		

} // masquerade_netmodule
