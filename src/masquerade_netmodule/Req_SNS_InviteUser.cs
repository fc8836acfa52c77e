using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 초대한 사람 정보 요청
	public class	Req_SNS_InviteUser {
		/// <summary>
		/// Codes 0 through 9 are listed; 0 marks an uncertain invite source.
		/// </summary>
		public byte mType;								// 0:불확실, 1:페이스북, 2:라인, 3:코드, 4:카카오톡 플러스친구, 5:트위터, 6:구글, 7:휴대폰 전화번호, 8:OA 초대 
		// 9:캠페인 초대
		public List<InvitorInfo> mListInvitor = new List<InvitorInfo>();		// 초대자 정보
	} // Req_SNS_InviteUser		




} // masquerade_netmodule
