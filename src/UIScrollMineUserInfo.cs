using UnityEngine;

/// <summary>
/// One friend in the mine defense list (UIPopupMineDefense): a UIMineUserInfo row that shows the
/// friend's attack and armor, and the rest time left of a resting friend.
/// </summary>
public class UIScrollMineUserInfo : UIMineUserInfo
{
	public bool InitAsFriend(GameObject parentUI, CharacterClass charClass, int badgeID, string nickName, int level, int attack, int armor,
	                         byte userStatus, bool selected, int remainRestTime)
	{
		if (!Init(parentUI, (byte)MineType.MINING_HOLD, charClass, badgeID, nickName, level, attack, userStatus, selected, 0))
			return false;
		Info2.text = Text.Str(attack.ToString("#,0"), " / ", armor.ToString("#,0"));
		if (userStatus != (byte)HunterInfoStatus.Normal && remainRestTime > 0)
			DisableLabel.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainRestTime);
		return true;
	}
}
