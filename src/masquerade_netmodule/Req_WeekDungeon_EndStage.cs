using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 주간던전 Stage 전투 결과
	public class	Req_WeekDungeon_EndStage 
	{
		/// <summary>
		/// Unlike the infinite tower result, no stage ID field is sent, only the key.
		/// </summary>
		public string	mPlaySessionKey;	// 스테이지 시작시 서버에서 발급한 세션키
		public byte		mClear;				// 0:실패 1:목표달성
		public int		mClearTime;			// Clear 시간 (초)
		public int		mComboCount;		// Combo
		public int		mKillNPCCount;		// 격파 한 몬스터 수
		public List< PlayLog >	mPlayLog = new List<PlayLog>();	// 개별 플레이 로그
			
	} // Req_WeekDungeon_EndStage		
} // masquerade_netmodule
