using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성주 전투 결과
	public class	Req_CorpsBattle_EndBossGame {
		public long		mCorpBattleIdx;					// 배틀중인 성 DB인덱스
		/// <summary>
		/// Key from the boss start request.
		/// </summary>
		public string	mCorpPlaySessionKey;			// 성주 공략 시작시 서버에서 발급한 세션키
		public byte		mKillBoss;						// 보스를 잡았는지 여부 0:보스를 죽이지못함 1:보스를 죽임
		public int		mClearTime;						// Clear 시간 (초)
		public int		mComboCount;					// Combo
		/// <summary>
		/// Same meaning as mDefeatNPCCount in the non-boss end requests, under another name.
		/// </summary>
		public int		mKillNPCCount;					// 격파 한 몬스터 수
		public List< PlayLog >	mPlayLog = new List<PlayLog>();	// 개별 플레이 로그
	} // Req_CorpsBattle_EndBossGame		

} // masquerade_netmodule
