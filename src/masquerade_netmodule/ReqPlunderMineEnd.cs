using System.Collections.Generic;
using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 약탈 종료
	public class	ReqPlunderMineEnd {
		public long		mMineIdx;							// 광산 약탈을 시작의 광산인덱스
		/// <summary>
		/// Echo the session key issued at plunder start; mPlunderSuccess is 0 or 1.
		/// </summary>
		public string	mPlunderSessionKey;					// 게임시작시서버에서발급한세션키
		public byte		mPlunderSuccess;					// 약탈성공여부  0:실패, 1:성공
		public List< PlayLog >	mPlayLog = new List<PlayLog>();				// 개별 플레이 로그
	} // ReqPlunderMineEnd		



} // masquerade_netmodule
