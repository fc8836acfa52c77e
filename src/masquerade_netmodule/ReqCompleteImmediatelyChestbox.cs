using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 열리고 있는 보물상자 즉시완료
	public class	ReqCompleteImmediatelyChestbox {
		/// <summary>
		/// Addresses the box by slot only, as the open request does.
		/// </summary>
		public byte		mChestboxSlotID;		// 보물상자 슬롯위치
	} // ReqCompleteImmediatelyChestbox		

} // masquerade_netmodule
