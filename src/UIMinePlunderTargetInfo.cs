/*
 * Fills a panel describing a plunder target. It shows the mine owner's badge frame, character
 * image and nickname, and the same three for the defender. When the defender's character
 * properties are found, it also shows the defender's attack and armor and the gold and ruby to be
 * plundered. Init stores the record and mine index, and OnClick_Plunder later forwards them to the
 * UIPopupMinePlunderStart popup after the inventory and goods checks.
 */
using UnityEngine;

public class UIMinePlunderTargetInfo : MonoBehaviour
{
	[SerializeField]
	private UISprite _sprOwnerCharFrame;
	[SerializeField]
	private UISprite _sprOwnerCharImg;
	public UILabel OwnerCharName;
	public UILabel GoldCount;
	public UILabel RubyCount;
	[SerializeField]
	private UISprite _sprDefenderFrame;
	[SerializeField]
	private UISprite _sprDefenderImg;
	public UILabel DefenderAttack;
	public UILabel DefenderArmor;
	public UILabel DefenderName;
	private masquerade_netmodule.PlunderMineInfo _plunderMineInfo;
	private long _mineIdx;

	private void OnDestroy()
	{
		_sprOwnerCharFrame = null;
		_sprOwnerCharImg = null;
		OwnerCharName = null;
		GoldCount = null;
		RubyCount = null;
		_sprDefenderFrame = null;
		_sprDefenderImg = null;
		DefenderAttack = null;
		DefenderArmor = null;
		DefenderName = null;
		_plunderMineInfo = null;
	}

	public void Init(masquerade_netmodule.PlunderMineInfo plunderMineInfo, long mineIdx)
	{
		_plunderMineInfo = plunderMineInfo;
		_mineIdx = mineIdx;
		GameUIMgr.SetFrameAndFace(_plunderMineInfo.mOwnerBadgeID, ref _sprOwnerCharFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprOwnerCharImg, _plunderMineInfo.mOwnerCharID);
		OwnerCharName.text = _plunderMineInfo.mOwnerNickname;
		GameUIMgr.SetFrameAndFace(_plunderMineInfo.mDefenseBadgeID, ref _sprDefenderFrame);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref _sprDefenderImg, _plunderMineInfo.mDefenseCharID);
		DefenderName.text = _plunderMineInfo.mDefenseNickname;
		// Stats are looked up by the defender's user index; when no property object comes back,
		// the attack, armor, gold and ruby labels are left with whatever text they already had.
		CharacterProperty otherUserCharProp = ItemMgr.GetOtherUserCharProp(_plunderMineInfo.mDefenseUserIdx);
		if (otherUserCharProp != null)
		{
			// "#,0" gives group separators and no decimals, e.g. 12345 becomes "12,345" under a
			// comma-grouping culture.
			DefenderAttack.text = otherUserCharProp.GetAttackPower(false, false, false).ToString("#,0");
			DefenderArmor.text = otherUserCharProp.GetBaseArmorPower(false, false, false).ToString("#,0");
			GoldCount.text = _plunderMineInfo.mPlunderGold.ToString("#,0");
			RubyCount.text = _plunderMineInfo.mPlunderRuby.ToString("#,0");
		}
	}

	public void OnClick_Plunder()
	{
		// Plunder proceeds only when the inventory check returns false; otherwise the click does
		// nothing here.
		if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			// When the goods check returns true the popup is not opened on this path;
			// deleCheckFullGoods is handed over and opens it only on a CONFIRM result.
			if (!GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD, REWARDTYPE.RUBY))

			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderStart", _plunderMineInfo, _mineIdx);
			}
		}
	}

	/// <summary>
	/// Message-box callback: any result other than CONFIRM leaves the plunder unstarted.
	/// </summary>
	private void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.CONFIRM)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderStart", _plunderMineInfo, _mineIdx);
		}
	}
}
