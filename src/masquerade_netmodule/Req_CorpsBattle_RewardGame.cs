using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 원정 보상 요청
	public class	Req_CorpsBattle_RewardGame {
		/// <summary>
		/// The reward is claimed with the same castle index used through the battle.
		/// </summary>
		public long		mCorpBattleIdx;				// 배틀중인 성 DB인덱스
	} // Req_CorpsBattle_RewardGame		


} // masquerade_netmodule
