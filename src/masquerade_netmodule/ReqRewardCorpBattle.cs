using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 공략 보상 요청
	public class	ReqRewardCorpBattle {
		/// <summary>
		/// Same castle DB index as the start and end requests of this battle.
		/// </summary>
		public long		mCorpBattleIdx;				// 배틀중인 성 DB인덱스
	} // ReqRewardCorpBattle		


} // masquerade_netmodule
