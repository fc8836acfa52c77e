using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성주 공략 요청
	public class	Req_CorpsBattle_StartBossGame {
		/// <summary>
		/// The boss game is started on the castle index from the expedition.
		/// </summary>
		public long		mCorpBattleIdx;						// 배틀중인 성 DB인덱스
	} // Req_CorpsBattle_StartBossGame		



} // masquerade_netmodule
