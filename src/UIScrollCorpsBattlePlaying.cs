using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// List row of a corps battle in progress: the corps info row, which also tells the screen the
/// row's index (onTimeEndCorpBattleInfo) once the battle's time, counted from when the screen
/// fetched the list, has run out.
/// </summary>
public class UIScrollCorpsBattlePlaying : UICorpsInfo
{
	private GameObject _parentUI = null;
	private float _endTime = 0f;
	private bool _isTimeEnd = true;

	public bool Init(GameObject parentUI, CorpBattleInfo corpsBattleInfo, float saveRemainRealTime)
	{
		_parentUI = parentUI;
		_endTime = saveRemainRealTime + corpsBattleInfo.mRemainTime;
		_isTimeEnd = corpsBattleInfo.mRemainTime <= 0;
		return Init(parentUI, corpsBattleInfo, false);
	}

	private void LateUpdate()
	{
		if (_isTimeEnd || Time.unscaledTime < _endTime)
			return;

		_isTimeEnd = true;
		UIListItem item = ListItem;
		if (_parentUI != null && item != null)
			_parentUI.SendMessage("onTimeEndCorpBattleInfo", item.Index, SendMessageOptions.DontRequireReceiver);
	}
}
