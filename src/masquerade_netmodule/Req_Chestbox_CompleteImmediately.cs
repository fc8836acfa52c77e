using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 열리고 있는 보물상자 즉시완료
	public class	Req_Chestbox_CompleteImmediately {
		/// <summary>
		/// Slot of a box already opening; same addressing as Req_Chestbox_Open.
		/// </summary>
		public byte		mChestboxSlotID;		// 보물상자 슬롯위치
	} // Req_Chestbox_CompleteImmediately		

} // masquerade_netmodule
