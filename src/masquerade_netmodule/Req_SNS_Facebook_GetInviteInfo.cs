using UnityEngine;

namespace masquerade_netmodule
{
	//
	// Facebook 초대정보 요청하기
	public class	Req_SNS_Facebook_GetInviteInfo {
	} // Req_SNS_Facebook_GetInviteInfo		



} // masquerade_netmodule
