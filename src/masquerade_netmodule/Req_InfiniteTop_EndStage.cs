using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 무한도전 Stage 전투 결과
	public class	Req_InfiniteTop_EndStage 
	{
		public int		mPlayStageID;		// 플레이한 스테이지 ID
		/// <summary>
		/// Echo the key issued when this stage started, along with its stage ID.
		/// </summary>
		public string	mPlaySessionKey;	// 스테이지 시작시 서버에서 발급한 세션키
		public byte		mWin;				// 0:실패 1:승리
		public int		mClearTime;			// Clear 시간 (초)
		public int		mComboCount;		// Combo
		public int		mKillNPCCount;		// 격파 한 몬스터 수
	} // Req_InfiniteTop_EndStage		
} // masquerade_netmodule
