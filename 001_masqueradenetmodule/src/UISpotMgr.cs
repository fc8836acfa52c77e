using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spots of one field map: every spot of the map's theme in one area tier (the last digit of a
/// spot index), in table order, with the player's clear state of each.
/// </summary>
public class UISpotMgr : MonoBehaviour
{
	private List<SpotData> _listSpotData = new List<SpotData>();

	public void Init(Theme theme, byte level)
	{
		_listSpotData = Singleton<DataMgr>.Inst.GetSpotDataList().FindAll(spot => spot.Theme == theme && spot.Index % 10 == level);
	}

	public SpotData GetFirstSpotData()
	{
		return (_listSpotData.Count > 0) ? _listSpotData[0] : null;
	}
}
