using UnityEngine;

namespace masquerade_netmodule
{
	//
	//맵탐색 기지도전 파견 즉시완료
	public class	Req_SearchMap_CompleteDispatchImmediately {
		/// <summary>
		/// Takes the exploration record index, the same key ReqCompleteSearchMapImmediately uses.
		/// </summary>
		public long	mSearchMapIdx;				// 탐색중인 맵의 IDX
	} // Req_SearchMap_CompleteDispatchImmediately		



} // masquerade_netmodule
