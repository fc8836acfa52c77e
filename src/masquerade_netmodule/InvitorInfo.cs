using UnityEngine;

namespace masquerade_netmodule
{
	//	초대자 정보
	public class	InvitorInfo {
		/// <summary>
		/// Each inviter carries two IDs: platform ID in mVID, game ID in mUID.
		/// </summary>
		public string 	mVID;					// 초대자 플랫폼 아이디
		public string 	mUID;					// 초대자 로스트 아이디
	} // InvitorInfo		


} // masquerade_netmodule
