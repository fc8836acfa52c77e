using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성주 공략 요청
	public class	ReqStartBossBattle {
		/// <summary>
		/// The boss fight uses the castle battle index, not a separate boss index.
		/// </summary>
		public long		mCorpBattleIdx;						// 배틀중인 성 DB인덱스
	} // ReqStartBossBattle		



} // masquerade_netmodule
