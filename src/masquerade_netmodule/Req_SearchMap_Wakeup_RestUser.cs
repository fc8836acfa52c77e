using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	//휴면상태 탈출
	public class	Req_SearchMap_Wakeup_RestUser {
		/// <summary>
		/// Each entry is a resting user index; the list starts empty.
		/// </summary>
		public List< long >		mWakeupUserList = new List< long >();					// 휴면상태에서 깨울 유저 IDX 목록
	} // Req_SearchMap_Wakeup_RestUser		



} // masquerade_netmodule
