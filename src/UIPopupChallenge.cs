using UnityEngine;

/// <summary>
/// The challenge hub that the city menu opens: its buttons open the corps battle, the infinite
/// tower, the arena and the world boss over it, and its corps battle button carries the badge of
/// raids not seen yet, checked again when the corps battle popup closes.
/// </summary>
public class UIPopupChallenge : BasePopup
{
	[SerializeField]
	private GameObject _goBadgeCorpsBattle;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		corpBattleBadgeCheck();
		return true;
	}

	private void corpBattleBadgeCheck()
	{
		_goBadgeCorpsBattle.SetActive(Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle));
	}

	public void OnClick_CorpsBattle()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattle");
	}

	public void OnClick_InfiniteTower()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.InfiniteTower);
	}

	public void OnClick_Arena()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIArenaSingle");
	}

	public void OnClick_WorldBoss()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWorldBoss");
	}
}
