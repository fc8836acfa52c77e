using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 유저 우편 목록 요청
	public class	Req_Post_GetListUser {
		/// <summary>
		/// Selector values match Req_Post_GetListSystem: 0 sent, 1 received.
		/// </summary>
		public byte		mType;			// 0:보낸우편, 1:받은우편
	} // Req_Post_GetListUser		


} // masquerade_netmodule
