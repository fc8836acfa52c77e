using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 보물상자 열기
	public class	ReqOpenChestbox {
		/// <summary>
		/// Opens whatever box was assigned to this slot; no item ID is sent.
		/// </summary>
		public byte		mChestboxSlotID;		// 보물상자 슬롯위치
	} // ReqOpenChestbox		

} // masquerade_netmodule
