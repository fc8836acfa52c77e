using UnityEngine;

/// <summary>
/// The stars the player has gathered on the spots of the current field map's area.
/// </summary>
public class UIStarPointReward : MonoBehaviour
{
	[SerializeField]
	private UILabel _lblStarCount;

	public void Init()
	{
		SpotInfo_Client spot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot();
		int stars = 0;
		if (spot != null)
		{
			foreach (SpotData data in Singleton<DataMgr>.Inst.GetSpotDataList())
			{
				SpotInfo_Client open = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(data.Index);
				if (open != null && data.Theme == spot.Data.Theme && data.Index % 10 == spot.Data.Index % 10)
					stars += open.Info.mClearLevel;
			}
		}
		_lblStarCount.text = stars.ToString();
	}
}
