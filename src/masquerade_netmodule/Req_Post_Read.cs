using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 우편 상세보기
	public class	Req_Post_Read {
		/// <summary>
		/// The same long post index that Req_Post_Delete and gift receipt use.
		/// </summary>
		public long		mPostIdx;			// 우편 인덱스
	} // Req_Post_Read		



} // masquerade_netmodule
