using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 페이스북 초대자에게 초대를 응한 결과 전송하기
	public class	Req_SNS_Facebook_NotifyInviter {
		/// <summary>
		/// Identifies the inviter by Facebook ID, not by a game user index.
		/// </summary>
		public string	mInviterFacebookID;				// 초대자 FacebookID
	} // Req_SNS_Facebook_NotifyInviter		



} // masquerade_netmodule
