/*
 * Fills a tooltip for one equipment item, looked up by its index in the user's item manager: mask
 * icon, colored name with enhance level, icon, combat value and main, support and special
 * abilities. When a comparison item is given, main and special abilities are shown against its
 * values. For items not currently equipped, Init also places a clickable background panel below
 * the tooltip and shows the close button; clicking either closes through OnClick_Close, which
 * releases the background and calls the caller's close callback.
 */
using System;
using UnityEngine;

public class UITooltipEquipItemDetailInfo : MonoBehaviour
{
	[SerializeField]
	private UISprite _sprMask;

	[SerializeField]
	private UILabel _itemName;

	[SerializeField]
	private UIGameItemIconInfo _itemIconInfo;

	[SerializeField]
	private UILabel _lblMetaInfo;

	[SerializeField]
	private UILabel _lblEquiped;

	[SerializeField]
	private UISortedList _sortedList;

	[SerializeField]
	private UIGameAbilitySimpleInfo[] _mainAbilityInfos;

	[SerializeField]
	private UIGameAbilitySimpleInfo[] _supportAbilityInfos;

	[SerializeField]
	private UIGameAbilitySimpleInfo _specialAbilityInfos;

	[SerializeField]
	private UIButton _btnClose;

	private EquipItem_Client _equipItemClient;

	private EquipItem_Client _compareEquipItemClient;

	/// <summary>
	/// This object's own panel, whose depth places the background.
	/// </summary>
	private UIPanel _myself;

	/// <summary>
	/// Background panel held while the tooltip is open; released on close or replaced on the next
	/// load.
	/// </summary>
	private UIPanel _backPanel;

	/// <summary>
	/// Caller's callback, stored only for unequipped items.
	/// </summary>
	private DefaultDelegate _delegateCloseFunc;

	/// <summary>
	/// Returns false when the item is not found or any step throws; the exception is passed to the
	/// crash reporting wrapper instead of propagating.
	/// </summary>
	public bool Init(Vector3 pos, long itemIdx, bool isEquip = false, EquipItem_Client compareEquipItemClient = null, DefaultDelegate delegateCloseFunc = null)
	{
		try
		{
			_equipItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(itemIdx);
			if (_equipItemClient == null)
			{
				return false;
			}
			_compareEquipItemClient = compareEquipItemClient;
			refreshUI();
			_btnClose.gameObject.SetActive(!isEquip);
			_myself = GetComponent<UIPanel>();
			// The position is multiplied by the panel's x scale before being used as its local
			// position.
			_myself.transform.localPosition = pos * _myself.transform.localScale.x;
			if (!isEquip)
			{
				// Ten below the tooltip's depth, so the background sits behind it.
				loadBackground(_myself.depth - 10);
				_delegateCloseFunc = delegateCloseFunc;
			}
			// An equipped item shows the label text from string table entry 109014; otherwise the
			// label is cleared.
			_lblEquiped.text = (isEquip ? Singleton<DataMgr>.Inst.GetStringNameData(109014) : string.Empty);
			return true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return false;
		}
	}

	private void refreshUI()
	{
		showEquipItem();
		refreshAbilityUI();
	}

	private void showEquipItem()
	{
		// The mask comes from the item data's mask index; its icon fills _sprMask.
		MaskData maskData = Singleton<DataMgr>.Inst.GetMaskData(_equipItemClient.ItemData.MaskIndex);
		if (maskData == null)
		{
			Debug.LogError("##[Error] 소속된 가면이 없다 : " + _equipItemClient.ItemData.MaskIndex);
		}
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _sprMask);
		// The name color depends on item type and star level.
		string textColorHexBy = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_equipItemClient.ItemType, _equipItemClient.StarLevel);
		// The enhance suffix is added only above 0: level 3 gives the name followed by " + 3"; the
		// trailing "[-]" closes the color tag.
		if (_equipItemClient.EnhanceLevel <= 0)
		{
			_itemName.text = Text.Str(textColorHexBy, _equipItemClient.Name, "[-]");
		}
		else
		{
			_itemName.text = Text.Str(textColorHexBy, _equipItemClient.Name, " + ", _equipItemClient.EnhanceLevel, "[-]");
		}
		_itemIconInfo.InitByIID(base.gameObject, _equipItemClient.ItemIdx, false);
		// Grouped by thousands: 12345 becomes "12,345" with comma separators.
		_lblMetaInfo.text = _equipItemClient.CP.ToString("#,0");
	}

	/// <summary>
	/// All slots are hidden first, then only those backed by data are shown again.
	/// </summary>
	private void refreshAbilityUI()
	{
		for (int i = 0; i < _mainAbilityInfos.Length; i++)
		{
			_mainAbilityInfos[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < _supportAbilityInfos.Length; j++)
		{
			_supportAbilityInfos[j].gameObject.SetActive(false);
		}
		_specialAbilityInfos.gameObject.SetActive(false);
		// Slots are matched to the item's main ability entries by index, so _mainAbilityInfos must
		// have at least as many slots, and a comparison item must have at least as many entries; a
		// type of 0 leaves that slot hidden.
		for (int k = 0; k < _equipItemClient.ItemData.StructMainAbilityGroup.Length; k++)
		{
			if (_equipItemClient.ItemData.StructMainAbilityGroup[k].MainAbility_Type != 0)
			{
				_mainAbilityInfos[k].gameObject.SetActive(true);
				if (_compareEquipItemClient == null)
				{
					_mainAbilityInfos[k].Init(_equipItemClient.ItemData.StructMainAbilityGroup[k].MainAbility_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemData.StructMainAbilityGroup[k].MainAbility_Value);
				}
				else
				{
					_mainAbilityInfos[k].InitWithComparison(_equipItemClient.ItemData.StructMainAbilityGroup[k].MainAbility_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemData.StructMainAbilityGroup[k].MainAbility_Value, _compareEquipItemClient.ItemData.StructMainAbilityGroup[k].MainAbility_Value);
				}
			}
			else
			{
				_mainAbilityInfos[k].gameObject.SetActive(false);
			}
		}
		// One support slot per sub ability in ItemInfo, so the list must not exceed
		// _supportAbilityInfos; a missing sub ability record is logged and that slot's Init is
		// skipped.
		for (int l = 0; l < _equipItemClient.ItemInfo.mlistSubAbility.Count; l++)
		{
			_supportAbilityInfos[l].gameObject.SetActive(true);
			SubAbilityData subAbilityData = Singleton<DataMgr>.Inst.GetSubAbilityData(_equipItemClient.ItemInfo.mlistSubAbility[l].subAbilityID);
			if (subAbilityData == null)
			{
				Debug.LogWarning("## SubAbility is null : " + _equipItemClient.ItemInfo.mlistSubAbility[l].subAbilityID);
			}
			else
			{
				_supportAbilityInfos[l].Init(subAbilityData.StructAbilityGroup.Ability_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemInfo.mlistSubAbility[l].ability_value, true);
			}
		}
		// Hides the support slots past the last sub ability.
		for (int m = _equipItemClient.ItemInfo.mlistSubAbility.Count; m < _supportAbilityInfos.Length; m++)
		{
			_supportAbilityInfos[m].gameObject.SetActive(false);
		}
		// Type 0 keeps the special ability hidden.
		if (_equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Type != 0)
		{
			_specialAbilityInfos.gameObject.SetActive(true);
			if (_compareEquipItemClient == null)
			{
				_specialAbilityInfos.Init(_equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Value);
			}
			else
			{
				_specialAbilityInfos.InitWithComparison(_equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Value, _compareEquipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Value);
			}
		}
		// Called last, once every slot has its final active state.
		_sortedList.Go();
	}

	/// <summary>
	/// Returns empty bounds when this object has no UIPanel; otherwise the widget bounds relative
	/// to the panel's own transform.
	/// </summary>
	public Bounds GetBounds()
	{
		UIPanel component = base.gameObject.GetComponent<UIPanel>();
		if (component == null)
		{
			return default(Bounds);
		}
		return NGUIMath.CalculateRelativeWidgetBounds(component.transform);
	}

	/// <summary>
	/// Recycles any previous background first so only one is held; EventDelegate.Set replaces the
	/// click handlers so a click calls OnClick_Close.
	/// </summary>
	private void loadBackground(int depth)
	{
		if ((bool)_backPanel)
		{
			_backPanel.gameObject.Recycle();
		}
		_backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
		_backPanel.depth = depth;
		UIButton component = _backPanel.gameObject.GetComponent<UIButton>();
		EventDelegate.Set(component.onClick, OnClick_Close);
	}

	/// <summary>
	/// Does not deactivate the tooltip; any hiding is left to the callback.
	/// </summary>
	public void OnClick_Close()
	{
		if ((bool)_backPanel)
		{
			_backPanel.gameObject.Recycle();
			_backPanel = null;
		}
		if (_delegateCloseFunc != null)
		{
			_delegateCloseFunc();
		}
		_equipItemClient = null;
		_compareEquipItemClient = null;
	}
}
