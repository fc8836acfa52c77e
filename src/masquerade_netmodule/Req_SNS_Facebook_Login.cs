using UnityEngine;

namespace masquerade_netmodule
{
	//
	// Facebook 으로 로그인 요청하기
	public class	Req_SNS_Facebook_Login {
		/// <summary>
		/// The Facebook account ID is the only login value this request carries.
		/// </summary>
		public string	mFacebookID;					// 페이스북 계정
	} // Req_SNS_Facebook_Login		



} // masquerade_netmodule
