using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 원정 시작
	public class	Req_CorpsBattle_StartGame {
		/// <summary>
		/// Castle DB index; the end, reward and boss requests send it again.
		/// </summary>
		public long		mCorpBattleIdx;					// 배틀중인 성 DB인덱스
	} // Req_CorpsBattle_StartGame		



} // masquerade_netmodule
