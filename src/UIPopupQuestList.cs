using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quests the character in play has accepted or may accept; a tap selects one.
/// </summary>
public class UIPopupQuestList : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPnl_QuestList = null;

	List<QuestInfo_Client> _quests = new List<QuestInfo_Client>();
	int _selectIndex;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		_quests = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListAcceptWithIng();
		_selectIndex = 0;
		_dragPnl_QuestList.Init(_quests.Count, delegate_QuestItem);
		return true;
	}

	void delegate_QuestItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIGameQuestSimpleInfo>().Init(gameObject, _quests[index], index == _selectIndex);
	}

	void onClickQuestSimpleInfo(int index)
	{
		_selectIndex = index;
		_dragPnl_QuestList.Refresh();
	}
}
