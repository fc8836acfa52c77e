using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 이벤트 가차 구입요청 
	public class	Req_Shop_ReceiveEventGachaItem {
		public int				mBuyItemID;		// 구매할아이템ID
		/// <summary>
		/// Each received item index is one byte, so only 0 to 255 fit.
		/// </summary>
		public List< byte >		mRecvItemList = new List<byte>();		// 수령한 아이템의 Index들 (WDB Index로 보낸다)
	} // Req_Shop_ReceiveEventGachaItem		

} // masquerade_netmodule
