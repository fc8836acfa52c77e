using UnityEngine;

/// <summary>
/// List row of a corps battle rank that can be summoned: the rank's name and picture; its summon
/// button tells the screen the row's index (onSummonCorpsBattle).
/// </summary>
public class UIScrollCorpsBattleSummon : UIScrollListBase
{
	[SerializeField] private UILabel _lblRankName = null;
	[SerializeField] private UISprite _sprRank = null;

	private GameObject _parentUI = null;

	public bool Init(GameObject parentUI, CorpsBattleRankData rankData)
	{
		if (rankData == null)
			return false;

		_parentUI = parentUI;
		_lblRankName.text = Singleton<DataMgr>.Inst.GetStringNameData(rankData.StringIndex);
		_sprRank.spriteName = rankData.ResourceName;
		return true;
	}

	public void OnClick_Summon()
	{
		UIListItem item = ListItem;
		if (_parentUI == null || item == null)
			return;

		_parentUI.SendMessage("onSummonCorpsBattle", item.Index, SendMessageOptions.DontRequireReceiver);
	}
}
