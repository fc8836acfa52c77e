using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 원정 결과
	public class	Req_CorpsBattle_EndGame {
		public long		mCorpBattleIdx;					// 배틀중인 성 DB인덱스
		public string	mCorpPlaySessionKey;			// 성 공략 시작시 서버에서 발급한 세션키
		public int		mDefeatNPCCount;				// 격파 한 몬스터 수
		/// <summary>
		/// Whole seconds in an int; a two-minute clear is sent as 120.
		/// </summary>
		public int		mClearTime;						// Clear 시간 (초)
		public int		mComboCount;					// Combo
		public List< PlayLog >	mPlayLog = new List<PlayLog>();	// 개별 플레이 로그
	} // Req_CorpsBattle_EndGame		

} // masquerade_netmodule
