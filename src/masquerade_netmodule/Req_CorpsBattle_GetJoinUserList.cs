using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 성 원정 (조건해당)명단 보기   결과는 Res_CorpsBattle_Info
	public class	Req_CorpsBattle_GetJoinUserList {
		/// <summary>
		/// The field is spelled mCorpsBattleIdx here, not mCorpBattleIdx as in other castle
		/// requests.
		/// </summary>
		public long		mCorpsBattleIdx;						// 배틀중인 성 DB인덱스
	} // Req_CorpsBattle_GetJoinUserList		

} // masquerade_netmodule
