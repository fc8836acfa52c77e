using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 공략 시작
	public class	ReqStartCorpBattle {
		/// <summary>
		/// Castle DB index; the matching end and reward requests send it again.
		/// </summary>
		public long		mCorpBattleIdx;						// 배틀중인 성 DB인덱스
	} // ReqStartCorpBattle		



} // masquerade_netmodule
