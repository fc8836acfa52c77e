using UnityEngine;

namespace masquerade_netmodule
{
	//
	// Hive SDK에서 초대스킴으로 온 대상 친구 리스트 가져오기
	public class	Req_SNS_Hive_GetInvitedUserList {
	} // Req_SNS_Hive_GetInvitedUserList		



} // masquerade_netmodule
