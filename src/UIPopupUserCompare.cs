/*
 * Compares another user's preset with the player's active character. Init builds a
 * CharacterProperty from the preset's character ID and level, then applies the mask, costume,
 * skills and known equips. It then makes the same call with nulls and -1 before SetInfo receives
 * the other property and the player's. The other user's name goes on the left label and the
 * player's on the right.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIPopupUserCompare : UICharacterDetailInfo
{
	[SerializeField] private UILabel _leftUserLabel;
	[SerializeField] private UILabel _rightUserLabel;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			_isFakePage = false;

			masquerade_netmodule.OtherUserPresetInfo presetInfo = (masquerade_netmodule.OtherUserPresetInfo)paramList[0];
			if (presetInfo == null)
			{
				return false;
			}

			CharacterProperty charProp = new CharacterProperty(Singleton<DataMgr>.Inst.GetPCData(presetInfo.mCharID) ,(int)presetInfo.mLevel);
			if (charProp == null)
			{
				return false;
			}

			List<EquipItem_Client> equipList = new List<EquipItem_Client>();
			// Equips without EquipItemData are skipped, so the stats count only known items.
			for (int i = 0; i < presetInfo.mListEquip.Count; i++)
			{
				EquipItemData itemData = Singleton<DataMgr>.Inst.GetEquipItemData(presetInfo.mListEquip[i].mID);
				if (itemData != null)
				{
					equipList.Add(new EquipItem_Client {ItemInfo = presetInfo.mListEquip[i] , ItemData = itemData});
				}
			}
			ItemMgr.ApplyEquippedItemsToCharProp(charProp, presetInfo.mMaskID, presetInfo.mCostumeID, equipList, presetInfo.mListSkill);
			ItemMgr.ApplyEquippedItemsToCharProp(null, -1, -1, null, null);

			SetInfo(charProp , ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp);

			_leftUserLabel.text	= presetInfo.mUserName;
			_rightUserLabel.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;
			
			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	/// <summary>
	/// destroy runs before the label references are dropped.
	/// </summary>
	private void OnDestroy()
	{
		destroy();
		_leftUserLabel = null;
		_rightUserLabel = null;
	}
}
