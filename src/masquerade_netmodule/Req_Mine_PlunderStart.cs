using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 약탈 시작
	public class	Req_Mine_PlunderStart {
		public long		mMineIdx;						// 광산 약탈을 시작할 광산인덱스
		/// <summary>
		/// Two indexes: the starting mine above and the target mine to plunder.
		/// </summary>
		public long		mPlunderMineIdx;				// 약탈할 광산의 광산인덱스
	} // Req_Mine_PlunderStart		



} // masquerade_netmodule
