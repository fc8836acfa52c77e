using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 공략 결과
	public class	ReqEndCorpBattle {
		public long		mCorpBattleIdx;					// 배틀중인 성 DB인덱스
		/// <summary>
		/// Must echo the session key the server issued when the battle started.
		/// </summary>
		public string	mCorpPlaySessionKey;			// 성 공략 시작시 서버에서 발급한 세션키
		public int		mDefeatNPCCount;				// 격파 한 몬스터 수
	} // ReqEndCorpBattle		

} // masquerade_netmodule
