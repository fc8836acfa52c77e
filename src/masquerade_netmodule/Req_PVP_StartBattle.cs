using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 진영전 공략 시작
	public class	Req_PVP_StartBattle {
		/// <summary>
		/// The target is the user currently being browsed, given by user index.
		/// </summary>
		public long		mBrowsingUserIdx;					// 열람 중인 유저 IDX
	} // Req_PVP_StartBattle		



} // masquerade_netmodule
