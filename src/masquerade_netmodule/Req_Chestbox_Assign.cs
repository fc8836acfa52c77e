using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 보물상자 장착
	public class	Req_Chestbox_Assign {
		/// <summary>
		/// The slot byte allows 0 to 255; the item ID picks the box.
		/// </summary>
		public byte		mChestboxSlotID;		// 보물상자 슬롯위치
		public int		mChestboxItemID;		// 보물 상자 ID
	} // Req_Chestbox_Assign		

} // masquerade_netmodule
