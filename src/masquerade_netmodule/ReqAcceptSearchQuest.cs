using UnityEngine;

namespace masquerade_netmodule
{
	//
	//탐색 퀘스트 수령
	public class	ReqAcceptSearchQuest {
		/// <summary>
		/// An int quest ID, not a long per-user index like the map requests use.
		/// </summary>
		public int		mQuestID;				// 수령하려는 탐색 퀘스트ID
	} // ReqAcceptSearchQuest		

} // masquerade_netmodule
