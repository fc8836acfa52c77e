using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 시스템 우편 목록 요청
	public class	Req_Post_GetListSystem {
		/// <summary>
		/// Same 0 and 1 selector values as Req_Post_GetListUser.
		/// </summary>
		public byte		mType;			// 0:보낸우편, 1:받은우편
	} // Req_Post_GetListSystem		


} // masquerade_netmodule
