using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 우편 삭제
	public class	Req_Post_Delete {
		/// <summary>
		/// Deletes one post per request, unlike gift receipt, which takes a list.
		/// </summary>
		public long		mPostIdx;			// 우편 idx
	} // Req_Post_Delete		



} // masquerade_netmodule
