using UnityEngine;

/// <summary>
/// List row of a VIP level: its picture, its name and the VIP experience that reaches it, marked
/// while it is the player's level.
/// </summary>
public class UIVIPLevelSimpleInfo : UIScrollListBase
{
	[SerializeField] private UISprite _sprVIP = null;
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UILabel _lblNeedExp = null;
	[SerializeField] private GameObject _goCurrent = null;

	public void Init(VIPData vipData)
	{
		_sprVIP.spriteName = vipData.ResourceName1;
		_lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(vipData.StringIndex);
		_lblNeedExp.text = vipData.Accumulate_VIPEXP.ToString("#,0");
		_goCurrent.SetActive(vipData.Index == ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.VIPLevel);
	}
}
