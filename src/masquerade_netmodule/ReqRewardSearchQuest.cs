using UnityEngine;

namespace masquerade_netmodule
{
	//
	// 탐색 퀘스트 보상 수령
	public class	ReqRewardSearchQuest {
		/// <summary>
		/// Same quest ID type as ReqAcceptSearchQuest uses.
		/// </summary>
		public int		mQuestID;						// 보상 수령하려는 탐색 퀘스트ID
	} // ReqRewardSearchQuest		



} // masquerade_netmodule
