using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 여러 친구에게 선물하기
	public class	Req_Friend_GiveGift {
		/// <summary>
		/// Initialized empty so callers can add user indexes without a null check.
		/// </summary>
		public List< long >		mGiveGiftUserList = new List<long>();		// 선물을 줄 유저 idx
	} // Req_Friend_GiveGift		



} // masquerade_netmodule
