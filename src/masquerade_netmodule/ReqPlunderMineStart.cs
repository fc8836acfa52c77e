using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 광산 약탈 시작
	public class	ReqPlunderMineStart {
		/// <summary>
		/// Unlike the list request, no main menu value is documented for this index.
		/// </summary>
		public long		mMineIdx;						// 광산 약탈을 시작의 광산인덱스
	} // ReqPlunderMineStart		



} // masquerade_netmodule
