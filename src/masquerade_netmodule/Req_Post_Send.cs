using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 선물 보내기 (조선연애담 전용)
	public class	Req_Post_Send {
		public string			mTitle;				// 제목
		public string			mMessage;			// 내용
		/// <summary>
		/// The list starts empty; several receivers can share one title and message.
		/// </summary>
		public List< long >		mReceiverUserList = new List<long>();	// 받는사람 (0일경우는 전사람)
	} // Req_Post_Send		



} // masquerade_netmodule
