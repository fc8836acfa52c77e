using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 선물 수령
	public class	Req_Post_ReceiveGift {
		/// <summary>
		/// Several posts can be received in one request; the list starts empty.
		/// </summary>
		public List< long >		mPostListIdx = new List<long>();			// 수령할 post idx
	} // Req_Post_ReceiveGift		



} // masquerade_netmodule
