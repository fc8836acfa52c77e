using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 보물상자 열기
	public class	Req_Chestbox_Open {
		/// <summary>
		/// Only the slot is sent; the box in it was set by Assign.
		/// </summary>
		public byte		mChestboxSlotID;		// 보물상자 슬롯위치
	} // Req_Chestbox_Open		

} // masquerade_netmodule
