using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 보물상자 할당
	public class	ReqAssignChestbox {
		/// <summary>
		/// The slot is a byte, so only slots 0 to 255 are addressable.
		/// </summary>
		public byte		mChestboxSlotID;		// 보물상자 슬롯위치
		public int		mChestboxItemID;		// 보물 상자 ID
	} // ReqAssignChestbox		

} // masquerade_netmodule
