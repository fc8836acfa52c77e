using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 약탈 종료
	public class	Req_Mine_PlunderEnd {
		public long		mPlunderMineIdx;					// 나의 광산인덱스 (유저의 광산에 약탈을 한 경우, 나의 광산이 아닌 다른 유저의 광산에 dipatch했어도 약탈유저의 광산idx가 오는경우가 있어서 따로 받아야함)
		public string	mPlunderSessionKey;					// 게임시작시서버에서발급한 세션키
		public byte		mPlunderSuccess;					// 약탈성공여부  0:실패, 1:성공
		/// <summary>
		/// Filled only when a plunder exists; otherwise it stays at the long default 0.
		/// </summary>
		public long		mPlunderIdx;						// 약탈 IDX (있으면)
		/// <summary>
		/// Seconds; a 75-second run is sent as 75.
		/// </summary>
		public int		mClearTime;							// Clear 시간 (초)
		public List< PlayLog >	mPlayLog = new List<PlayLog>();					// 개별 플레이 로그
	} // Req_Mine_PlunderEnd		



} // masquerade_netmodule
