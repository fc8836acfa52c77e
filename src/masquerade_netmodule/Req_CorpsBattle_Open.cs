using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 원정 입장
	public class	Req_CorpsBattle_Open {
		/// <summary>
		/// This byte selects the castle lord rank whose expedition is entered.
		/// </summary>
		public byte		mOpenRank_CorpsBattle;	// 원정 입장 해당 타입의 성 영주
	} // Req_CorpsBattle_Open		



} // masquerade_netmodule
