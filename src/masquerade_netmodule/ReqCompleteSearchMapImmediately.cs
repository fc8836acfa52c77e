using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 맵 탐색 즉시완료
	public class	ReqCompleteSearchMapImmediately {
		/// <summary>
		/// Index of one exploration record, not the map ID used by ReqSearchMap.
		/// </summary>
		public	long		mSearchMapIdx;						// 탐색좌표 IDX
	} // ReqCompleteSearchMapImmediately		

} // masquerade_netmodule
