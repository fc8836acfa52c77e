using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성주 전투 결과
	public class	ReqEndBossBattle {
		public long		mCorpBattleIdx;					// 배틀중인 성 DB인덱스
		/// <summary>
		/// Send the key issued by the boss start request, not the castle one.
		/// </summary>
		public string	mCorpPlaySessionKey;			// 성주 공략 시작시 서버에서 발급한 세션키
		public byte		mKillBoss;						// 보스를 잡았는지 여부 0:보스를 죽이지못함 1:보스를 죽임
	} // ReqEndBossBattle		

} // masquerade_netmodule
