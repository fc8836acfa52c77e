using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spots of one field map: every spot of the map's theme in one area tier (the last digit of a
/// spot index), in table order, with the player's clear state of each; the player's piece on the
/// current spot, the quest marks of the spots where quests are given, and a tap on an open spot,
/// which opens its stage's start popup.
/// </summary>
public class UISpotMgr : MonoBehaviour
{
	[SerializeField] private GameObject _myPiece;

	private List<SpotData> _listSpotData = new List<SpotData>();
	private List<UINaviQuestIndicator> _listQuestIndicator = new List<UINaviQuestIndicator>();

	public GameObject MyPiece
	{
		get { return _myPiece; }
	}

	public void Init(Theme theme, byte level)
	{
		_listSpotData = Singleton<DataMgr>.Inst.GetSpotDataList().FindAll(spot => spot.Theme == theme && spot.Index % 10 == level);
	}

	/// <summary>
	/// The map of the current spot's theme and tier, with its quest marks.
	/// </summary>
	public void OnEnterScene()
	{
		SpotData curSpot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot().Data;
		Init(curSpot.Theme, (byte)(curSpot.Index % 10));
		AllSpotCreateIndicator();
	}

	/// <summary>
	/// A mark on each spot of this map where an accepted or running quest is given: new for a quest
	/// not yet running.
	/// </summary>
	public void AllSpotCreateIndicator()
	{
		for (int i = 0; i < _listQuestIndicator.Count; i++)
			Destroy(_listQuestIndicator[i].gameObject);
		_listQuestIndicator.Clear();

		List<QuestInfo_Client> quests = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListAcceptWithIng();
		for (int i = 0; i < quests.Count; i++)
		{
			if (_listSpotData.Exists(spot => spot.Index == quests[i].Data.WhereisSpotIndex) == false)
				continue;
			UINaviQuestIndicator indicator = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadNaviQuestIndicator(transform);
			indicator.SetQuestImage("fieldmap_mark_quest", quests[i].Info.mStatus == 0);
			indicator.SetDepth(Singleton<UINaviDepthMgr>.Inst.GetDepth());
			_listQuestIndicator.Add(indicator);
		}
	}

	/// <summary>
	/// A spot of this map just opened loses its lock: the map takes the spots' states again.
	/// </summary>
	public void ReleaseLockSpot(int spotIndex)
	{
		SpotData spotData = _listSpotData.Find(spot => spot.Index == spotIndex);
		if (spotData != null)
			Init(spotData.Theme, (byte)(spotData.Index % 10));
	}

	/// <summary>
	/// A tap on a spot: an open spot of this map becomes the current spot and opens the start popup
	/// of its stage, with the running quest whose objective it is; a locked spot does nothing.
	/// </summary>
	public void OnClick_Spot(int spotIndex)
	{
		SpotInfo_Client spot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(spotIndex);
		if (spot == null || _listSpotData.Contains(spot.Data) == false)
			return;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.SetCurrSpot(spot);
		QuestInfo_Client quest = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetQuestListIng().Find(
			q => System.Array.Exists(q.Data.StructObjective, objective => objective.ObjectiveSpotIndex == spotIndex));
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.StartStage, new object[] { spot, quest, spot.StageID });
	}

	public SpotData GetFirstSpotData()
	{
		return (_listSpotData.Count > 0) ? _listSpotData[0] : null;
	}
}
