using UnityEngine;

/// <summary>
/// A search quest offered in the city, shown over the city until the quest closes; then it hides
/// itself and asks its receiver to lay out the rest again.
/// </summary>
public class UIQuestIndicator : MonoBehaviour
{
	[SerializeField]
	private UISprite _sprQuestGrade;

	[SerializeField]
	private UILabel _lblQuestName;

	[SerializeField]
	private UIPanel _panel;

	private int _defaultDepth;
	private QuestInfo_Client _questInfo;
	private GameObject _receiver;

	private void Awake()
	{
		_defaultDepth = _panel.depth;
	}

	public void InitInCity(SpotInfo_Client citySpot, QuestInfo_Client questInfo)
	{
		_questInfo = questInfo;
		switch (questInfo.Data.QuestGrade)
		{
			case QuestGrade.Main:
				_sprQuestGrade.spriteName = "icon_quest_main";
				break;
			case QuestGrade.Sub:
				_sprQuestGrade.spriteName = "icon_quest_sub";
				break;
			case QuestGrade.Search:
				_sprQuestGrade.spriteName = "icon_quest_search";
				break;
		}
		_lblQuestName.text = Singleton<DataMgr>.Inst.GetStringNameData(questInfo.Data.StringIndex);
	}

	public void SetReceiver(GameObject receiver)
	{
		_receiver = receiver;
	}

	public void SetDefaultDepth()
	{
		_panel.depth = _defaultDepth;
	}

	public void SetSubDepth(int subDepth)
	{
		_panel.depth = _defaultDepth + subDepth;
	}

	private void Update()
	{
		if (_questInfo == null || Util.GetRemainTimeByRealTime(_questInfo.CloseTime, _questInfo.SaveRealTime) > 0f)
			return;

		gameObject.SetActive(false);
		if (_receiver != null)
			_receiver.SendMessage("refreshQIUI", SendMessageOptions.DontRequireReceiver);
	}
}
