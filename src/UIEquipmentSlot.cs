/*
 * Renders one equipment slot: an item icon, a star-grade background, enhance and reforge labels,
 * an upgrade-available marker, a set badge and an equip effect. Init fills these from an
 * EquipItem_Client and its ItemData. InitAsEmpty clears the cached item and shows a generic icon
 * for the given part. The cached item backs StarGrade, EquipItemID and EquipSetIndex, which the
 * slot list reads to group slots into sets and decide badges. OnClick_Icon forwards the item's
 * instance index and data ID to the delegate stored by whichever init ran last.
 */
using System;
using UnityEngine;


/// <summary>
/// 장비 정보로 보여줄 때 사용되는 슬롯
/// </summary>
public class UIEquipmentSlot : MonoBehaviour
{
	/// <summary>
	/// Callback for a slot tap; it receives the item's instance index and its data ID.
	/// </summary>
	public delegate void EquipSlotClickDelegate( long itemIdx,  int itemID);


	[SerializeField] private UISprite _sprIcon;
	[SerializeField] private UISprite _sprIconBg;
	[SerializeField] private GameObject _goEnhance;
	[SerializeField] private UILabel _lblEnhance;
	[SerializeField] private GameObject _goReforge;
	[SerializeField] private UILabel _lblReforge;
	[SerializeField] private UISprite _sprEnableUpgrade;
	[SerializeField] private GameObject _goSetItemBadge;
	[SerializeField] private UILabel _lblSetItemBadge;
	[SerializeField] private NSUIEffect _effEquip;

	private EquipItem_Client _equipItemClient;
	private EquipItemData _equipItemData;
	private EquipSlotClickDelegate _onClickEquipSlot;
	/// <summary>
	/// False for empty slots and for items shown as not the user's own; while false, the upgrade
	/// marker stays hidden.
	/// </summary>
	private bool _isMine = true;

	public int StarGrade
	{
		// An empty slot reports grade 1, which the set badge logic treats as too low to badge.
		get { return (_equipItemClient != null) ? _equipItemClient.StarLevel : 1; }
	}


	public int EquipItemID
	{
		// Returns -1 when the slot holds no item.
		get { return (_equipItemData != null) ? _equipItemData.Index : -1; }
	}


	public int EquipSetIndex
	{
		// Returns -1 when empty, so all empty slots fall into one group under key -1 when the list
		// groups slots by set.
		get { return (_equipItemData != null) ? _equipItemData.SetIndex : -1; }
	}


	void OnDestroy()
	{
		_sprIcon = null;
		_sprIconBg = null;
		_goEnhance = null;
		_lblEnhance = null;
		_goReforge = null;
		_lblReforge = null;
		_sprEnableUpgrade = null;
		_goSetItemBadge = null;
		_lblSetItemBadge = null;
		_equipItemClient = null;
		_equipItemData = null;
	}


	/// <summary>
	/// The placeholder sprite name is built from "icon_item_0" and the part's enum value plus one.
	/// The background uses star grade 0.
	/// </summary>
	public void InitAsEmpty(MINORPARTS parts, EquipSlotClickDelegate dele = null)
	{
		_onClickEquipSlot = dele;

		_equipItemClient = null;
		_equipItemData = null;
		_isMine = false;

		NGUITools.SetActive(_goEnhance, false);
		NGUITools.SetActive(_goReforge, false);
		NGUITools.SetActive(_sprEnableUpgrade.gameObject, false);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("main", Text.Str("icon_item_0", (int) parts + 1), ref _sprIcon);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ITEMTYPE.EQUIPMENT, 0, ref _sprIconBg);

		if (_effEquip != null)
			_effEquip.Stop();

		ShowSetItemBadge(false, Color.white);
	}


	public void Init(EquipItem_Client equipItemClient, bool isMine = true, EquipSlotClickDelegate dele = null)
	{
		if (equipItemClient == null)
		{
			// A null item becomes an empty weapon slot with no click callback, because neither the
			// delegate nor the caller's part is passed on.
			InitAsEmpty(MINORPARTS.WEAPON);
			return;
		}

		_equipItemClient = equipItemClient;
		_equipItemData = _equipItemClient.ItemData;
		_onClickEquipSlot = dele;
		_isMine = isMine;

		// The badge starts hidden here; the owning list's UpdateSetBadge turns it on when the set
		// qualifies.
		ShowSetItemBadge(false, Color.white);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(_equipItemData.AtlasName, _equipItemData.ResourceName, ref _sprIcon);
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(_equipItemData.ItemType, _equipItemData.StarLevel, ref _sprIconBg);

		if (_effEquip != null)
			_effEquip.Stop();

		// 강화 단계 표시
		_goEnhance.SetActive(_equipItemClient.EnhanceLevel > 0);
		// A positive ItemInfo.mAddReinforce switches the label to reinforce-level text; otherwise
		// it uses enhance-level text.
		if (_equipItemClient.EnhanceLevel > 0)
			_lblEnhance.text = (_equipItemClient.ItemInfo.mAddReinforce <= 0) ? ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextEnhanceLevel(_equipItemClient.EnhanceLevel) : ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReinforceLevel(_equipItemClient.EnhanceLevel);

		// 연성 단계 표시
		ReforgeData reforgeData = Singleton<DataMgr>.Inst.GetReforgeData(_equipItemClient.ItemInfo.mReforgeID);
		// Hidden when no reforge data exists. When data exists, the next check overrides this and
		// shows the label only for a level above 0.
		_goReforge.SetActive(reforgeData != null);
		if (reforgeData != null)
		{
			_goReforge.SetActive(reforgeData.Level > 0);
			if (reforgeData.Level > 0)
				_lblReforge.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextReforgeLevel(reforgeData.Level);
		}

		// 초월 사용가능 여부
		if (_sprEnableUpgrade != null)
		{
			// The marker needs all of these: the user's own item, a non-zero enhance cap, an
			// enhance level at or above the ENABLESTARUP_ENHANCELVMIN formula value, a star level
			// above 1 and below MaxStarGrade, and at least NeedMeteorPowder of the matching meteor
			// powder held.
			if (_equipItemClient == null || _isMine == false)
			{
				_sprEnableUpgrade.gameObject.SetActive(false);
			}
			else if (equipItemClient.EnhanceMaxLevel != 0 &&
					 equipItemClient.EnhanceLevel >= Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENABLESTARUP_ENHANCELVMIN) &&
					 equipItemClient.StarLevel > 1 && equipItemClient.StarLevel < equipItemClient.MaxStarGrade)
			{
				int itemCount = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemCount(ITEMTYPE.METEORPOWDER, _equipItemData.MeteorPowderIndex);
				_sprEnableUpgrade.gameObject.SetActive(itemCount >= _equipItemData.NeedMeteorPowder);

				// The tween is added only when the marker is actually visible.
				if (itemCount >= _equipItemData.NeedMeteorPowder)
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.AddTweener(_sprEnableUpgrade.gameObject);
			}
			else
			{
				_sprEnableUpgrade.gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Each part is null-guarded. The label color is applied even when the badge is hidden.
	/// </summary>
	public void ShowSetItemBadge(bool show, Color color)
	{
		if (_goSetItemBadge != null)
			NGUITools.SetActive(_goSetItemBadge, show);

		if (_lblSetItemBadge != null)
			_lblSetItemBadge.color = color;
	}


	public void OnClick_Icon()
	{
		// An empty slot ignores taps even when a delegate was supplied.
		if (_equipItemClient != null && _onClickEquipSlot != null)
			_onClickEquipSlot(_equipItemClient.ItemIdx, _equipItemClient.ItemID);
	}


	public void PlayEquipEffect()
	{
		if (_effEquip == null)
			return;

		_effEquip.Play();
	}
}
