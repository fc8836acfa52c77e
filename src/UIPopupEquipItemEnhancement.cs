using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Popup with two modes chosen by the first Init parameter. Enhancement fills up to six material
/// slots that add success chance and cost. Transcendence uses one material slot, index 0 of
/// _allocMaterialItem. _isIngEnhancement blocks input, exit and re-sorting while a request and its
/// effects are running.
/// </summary>
public class UIPopupEquipItemEnhancement : BasePopup
{
	#region delegate
	/// <summary>
	/// In Init this is invoked only in transcendence mode, after the mode groups are toggled. A
	/// subscriber added after Init will not be called for that Init.
	/// </summary>
	public DefaultDelegate DeleOnShow;
	#endregion

	#region member variable
	[SerializeField] private UILabel _titleName = null;
	[SerializeField] private GameObject _enhanceGroup = null;
	[SerializeField] private UIGameItemIconInfo _equipItemIconInfo1 = null;						// 장비 아이템 아이콘 정보
	[SerializeField] private UILabel _equipItemName1 = null;									// 장비 아이템 이름
	[SerializeField] private UIGameItemIconInfo[] _materialItemIconInfos = null;				// 강화 재료 아이콘 정보
	[SerializeField] private NSUIEffect[] _materialEffs = null;
	[SerializeField] private NSUIEffect[] _materialEffsSel = null;
	[SerializeField] private NSUIEffect _enhanceResultStartEff;
	[SerializeField] private NSUIEffect _enhanceResultSuccessEff;
	[SerializeField] private NSUIEffect _enhanceResultFailEff;
	[SerializeField] private GameObject _overEnhanceGroup = null;
	[SerializeField] private UIGameItemIconInfo _equipItemIconInfo2 = null;						// 진화 장비 아이템 아이콘 정보
	[SerializeField] private UILabel _equipItemName2 = null;									// 진화 장비 아이템 이름
	[SerializeField] private UIGameItemIconInfo _overMaterialItemIconInfo = null;				// 진화 재료 아이콘 정보
	[SerializeField] private UILabel _overMaterialItemName = null;
	[SerializeField] private NSUIEffect _overMaterialEffs = null;
	[SerializeField] private NSUIEffect _overMaterialEffsSel = null;
	[SerializeField] private NSUIEffect _overEnhanceResultEff;
	[SerializeField] private UILabel _textLv;
	[SerializeField] private UILabel _curLv;
	[SerializeField] private UILabel _nextLv;
	[SerializeField] private UIGrid _gridList;
	[SerializeField] private UIGameAbilitySimpleInfo _specialAbility;
	[SerializeField] private UILabel _specialNextAbilValue;
	[SerializeField] private UIGameAbilitySimpleInfo[] _mainAbility;
	[SerializeField] private UILabel[] _mainNextAbilValue;
	[SerializeField] private GameObject _probabilityGroup;
	[SerializeField] private UILabel _probSuccess;												// 성공 확률
	[SerializeField] private UILabel _probBonus;												// 강화 보정 확률
	[SerializeField] private UILabel _costValue;												// 강화 비용
	[SerializeField] private UILabel _costValue2;												// 강화 비용2
	[SerializeField] private GallevioItemSortType _sortType = null;									// 정렬
	[SerializeField] private UIDraggableRecyclePanel _dragpanelMaterialItems = null;			// 재료 드래그 패널
	private bool _overEnhancement;																// 진화 여부
	private bool _isMaxLevel;																	// 최대 레벨 여부 (강화 한계)
	private EquipItem_Client _equipItemClient;													// 장비 아이템 유저 정보
	private EquipItemData _equipItemDataNext;													// 장비 아이템 데이터 (다음 강화 또는 진화 레벨)
	private List<BaseItem_Client> _materialItemList;											// 재료 아이템 유저 리스트 (강화)
	private List<EquipItem_Client> _materialEquipItemList;										// 재료 아이템 유저 리스트 (진화)
	private List<long> _argMaterialItem;														// 서버 요청 파라미터 재료 아이템 리스트
	private long[] _allocMaterialItem;															// 강화에 할당된 재료 아이템 (강화)
	private float[] _allocMaterialItemRate;														// 강화에 할당된 재료 배율 (강화)
	private SORT_TYPE _curSortType;																// 정렬 타입
	private float _successRate;																	// 성공 확률
	private int _cost;																			// 강화 비용
	private int _cost2;																			// 강화 비용2
	private bool _isIngEnhancement;																// 강화중인지 여부
	private masquerade_netmodule.Res_Item_Intensify_Equip _resItemIntensity = null;				// 서버 응답
	private masquerade_netmodule.Res_Item_Transcendence _res_Item_Transcendence = null;			// 서버 응답
	#endregion

	#region mono
	/// <summary>
	/// Clears serialized references and list entries so nothing is held after the popup object is
	/// destroyed.
	/// </summary>
	private void OnDestroy()
	{
		DeleOnShow = null;

		_titleName = null;
		_enhanceGroup = null;
		_equipItemIconInfo1 = null;
		_equipItemName1 = null;
		if (_materialItemIconInfos != null)
		{
			for (int i = 0; i < _materialItemIconInfos.Length; ++i)
			{
				_materialItemIconInfos[i] = null;
			}
		}
		_materialItemIconInfos = null;
		if (_materialEffs != null)
		{
			for (int i = 0; i < _materialEffs.Length; ++i)
			{
				_materialEffs[i] = null;
			}
		}
		_materialEffs = null;
		if (_materialEffsSel != null)
		{
			for (int i = 0; i < _materialEffsSel.Length; ++i)
			{
				_materialEffsSel[i] = null;
			}
		}
		_materialEffsSel = null;
		_enhanceResultStartEff = null;
		_enhanceResultSuccessEff = null;
		_enhanceResultFailEff = null;
		_overEnhanceGroup = null;
		_equipItemIconInfo2 = null;
		_equipItemName2 = null;
		_overMaterialItemIconInfo = null;
		_overMaterialItemName = null;
		_overMaterialEffs = null;
		_overMaterialEffsSel = null;
		_overEnhanceResultEff = null;
		_textLv = null;
		_curLv = null;
		_nextLv = null;
		_gridList = null;
		_specialAbility = null;
		_specialNextAbilValue = null;
		if (_mainAbility != null)
		{
			for (int i = 0; i < _mainAbility.Length; ++i)
			{
				_mainAbility[i] = null;
			}
		}
		_mainAbility = null;
		if (_mainNextAbilValue != null)
		{
			for (int i = 0; i < _mainNextAbilValue.Length; ++i)
			{
				_mainNextAbilValue[i] = null;
			}
		}
		_mainNextAbilValue = null;
		_probabilityGroup = null;
		_probSuccess = null;
		_probBonus = null;
		_costValue = null;
		_costValue2 = null;
		_sortType = null;
		_dragpanelMaterialItems = null;

		_equipItemDataNext = null;
		if (_materialItemList != null)
		{
			for (int i = 0; i < _materialItemList.Count; ++i)
			{
				_materialItemList[i] = null;
			}
		}
		_materialItemList = null;
		if (_materialEquipItemList != null)
		{
			for (int i = 0; i < _materialEquipItemList.Count; ++i)
			{
				_materialEquipItemList[i] = null;
			}
		}
		_materialEquipItemList = null;
		_argMaterialItem = null;
	}
	#endregion

	#region Popup
	/// <summary>
	/// paramList[0] is the mode (bool) and paramList[1] is the equipment item index (long). A
	/// missing parameter or a wrong type throws, is logged in the catch, and makes Init return
	/// false.
	/// </summary>
	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			// 타입
			_overEnhancement = (bool)paramList[0];

			// 반드시 들어와야하는 파라미터
			long id = (long)paramList[1];
			_equipItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemByItemIdx(id);

			// 강화/진화 공통
			for (int i = 0; i < _materialEffs.Length; ++i)
			{
				_materialEffs[i].Stop();
			}

			for (int i = 0; i < _materialEffsSel.Length; ++i)
			{
				_materialEffsSel[i].Stop();
			}

			// All effects are stopped before either group is shown, so nothing keeps playing from
			// an earlier opening of this popup.
			_enhanceResultStartEff.Stop();
			_enhanceResultSuccessEff.Stop();
			_enhanceResultFailEff.Stop();

			// 진화 일 때
			_overMaterialEffs.Stop();
			_overMaterialEffsSel.Stop();
			_overEnhanceResultEff.Stop();

			_enhanceGroup.gameObject.SetActive(!_overEnhancement);
			_overEnhanceGroup.gameObject.SetActive(_overEnhancement);

			if (_overEnhancement)
			{
				if (DeleOnShow != null)
				{
					DeleOnShow();
				}
			}

			// 강화 UI
			if (!_overEnhancement)
			{
				_titleName.text = Singleton<DataMgr>.Inst.GetStringNameData(108001);	// 강화
				_textLv.text = Singleton<DataMgr>.Inst.GetStringNameData(108048);		// 강화 레벨

				// Order matters. updateEquipItemInfo sets _isMaxLevel and _equipItemDataNext, and
				// updateAbilityInfo and refreshEnhanceCost both read them.
				updateEquipItemInfo();
				updateAbilityInfo();
				refreshEnhanceCost();

				_materialItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(_equipItemClient.ItemData.MaskIndex,
																															GlobalFunction.GetItemStarLevel(_equipItemClient.ItemData.Index),
																															_equipItemClient.ItemIdx);
				// The sort callback is registered here. It is assumed to run once through Init,
				// which fills the drag panel, so _materialItemList must be fetched before this
				// line.
				_sortType.Init(1, changeSortTypeEnhance);
			}
			// 진화 UI
			else
			{
				_titleName.text = Singleton<DataMgr>.Inst.GetStringNameData(108058);	// 초월
				_textLv.text = Singleton<DataMgr>.Inst.GetStringNameData(108057);		// 초월 레벨

				// As in enhancement mode, updateEquipItemInfoOver sets _equipItemDataNext before
				// the ability and cost refreshes use it.
				updateEquipItemInfoOver();
				updateAbilityInfoOver();
				refreshOverEnhanceCost();

				_materialEquipItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemListByMaskAndStarGrade(_equipItemClient.ItemData.MaskIndex,
																																				GlobalFunction.GetItemStarLevel(_equipItemClient.ItemData.Index),
																																				_equipItemClient.ItemIdx);
				_sortType.Init(1, changeSortTypeTranscendence);
			}

			_gridList.Reposition();
			return true;
		}
		catch (Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	/// <summary>
	/// While a request or its result effects are in progress, the popup cannot be closed. Otherwise
	/// the result callbacks would run on a closed popup.
	/// </summary>
	public override void OnClick_Exit()
	{
		if (_isIngEnhancement)
		{
			return;
		}

		base.OnClick_Exit();
	}

	/// <summary>
	/// The other popups are refreshed only when this one actually closes, so they pick up changes
	/// in gold, materials and item level.
	/// </summary>
	public override void OnClosePopup()
	{
		if (_isIngEnhancement)
		{
			return;
		}

		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshUI", null);						// 인벤토리 UI 갱신
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.EquipItemDetailInfo, "refreshUI", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.InvenEquipItemDetailInfo, "refreshUI", null);
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.StartStage, "refreshUI", null);

		// 데이터 초기화
		_equipItemDataNext = null;
		_materialItemList = null;
		_materialEquipItemList = null;
		_argMaterialItem = null;
		_allocMaterialItem = null;
		_allocMaterialItemRate = null;
	}
	#endregion

	#region common
	#region enhancement
	/// <summary>
	/// 강화 장비 아이템 정보 업데이트
	/// </summary>
	private void updateEquipItemInfo()
	{
		// 최대 강화 레벨 여부
		_isMaxLevel = _equipItemClient.EnhanceLevel == _equipItemClient.EnhanceMaxLevel;

		// The next level's data is looked up as ItemID + 1. The item table is expected to hold
		// consecutive IDs per enhancement level. When no row exists, an error is logged and
		// _equipItemDataNext stays null, which blocks material selection.
		if (!_isMaxLevel)
		{
			// 다음 레벨 (강화)
			_equipItemDataNext = Singleton<DataMgr>.Inst.GetEquipItemData(_equipItemClient.ItemID + 1);
			if (_equipItemDataNext == null)
			{
				Debug.LogError("##[Error] equip items is not exist !!!");
			}
		}
		else
		{
			_equipItemDataNext = null;
		}

		// 장비 아이템
		_equipItemIconInfo1.InitByIID(gameObject, _equipItemClient.ItemIdx, false);

		string textColorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_equipItemClient.ItemType, _equipItemClient.StarLevel);
		_equipItemName1.text = Text.Str(textColorHex, _equipItemClient.Name, "[-]");	// 장비 아이템 이름

		if (_allocMaterialItem == null)
		{
			// Six slots, matching the six OnClick_MaterialItem handlers. The loop below runs over
			// _materialItemIconInfos.Length, so that array must have no more than six entries.
			_allocMaterialItem = new long[6];
		}

		if (_allocMaterialItemRate == null)
		{
			_allocMaterialItemRate = new float[6];
		}

		for (int i = 0; i < _materialItemIconInfos.Length; ++i)
		{
			_materialItemIconInfos[i].InitEmpty(null);
			_allocMaterialItem[i] = 0;										// 강화에 할당된 재료 아이템 초기화
			_allocMaterialItemRate[i] = 0.0f;								// 강화에 할당된 재료 배율 초기화
		}

		// The displayed level is the last two digits of the ID. For example, ItemID 30407 shows as
		// 7/UpgradeLevel_Max.
		_curLv.text = Text.Str(_equipItemClient.ItemID % 100, "/", _equipItemClient.ItemData.UpgradeLevel_Max);
		_nextLv.text = (null != _equipItemDataNext) ? Text.Str(_equipItemDataNext.Index % 100, "/", _equipItemDataNext.UpgradeLevel_Max) : string.Empty;
		_probabilityGroup.gameObject.SetActive(true);

		// 확률 갱신
		refreshSuccessRate();
	}

	/// <summary>
	/// 강화 장비 아이템 능력치 정보 업데이트
	/// </summary>
	private void updateAbilityInfo()
	{
		// 특수 능력 아이템
		if (_equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Type == ABILITY.NONE)
		{
			_specialAbility.gameObject.SetActive(false);
		}
		else
		{
			_specialAbility.gameObject.SetActive(true);
			_specialAbility.InitSpecial(_equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Value);

			// 현재 강화 - 특수 능력치 다음 레벨 표기
			_specialNextAbilValue.text = (!_isMaxLevel) ? GlobalFunction.ChangeAbilityToString(_equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Type, _equipItemDataNext.StructSpecialAbilityGroup.SpecialAbility_Value) : "-";
		}

		// 강화 - 주 능력치 현재 레벨 및 다음 레벨 표기
		for (int i = 0; i < _equipItemClient.ItemData.StructMainAbilityGroup.Length; ++i)
		{
			if (_equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Type == ABILITY.NONE)
			{
				_mainAbility[i].gameObject.SetActive(false);
			}
			else
			{
				_mainAbility[i].gameObject.SetActive(true);
				_mainAbility[i].Init(_equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Value, false);
				_mainNextAbilValue[i].text = (!_isMaxLevel) ? GlobalFunction.ChangeAbilityToString(_equipItemDataNext.StructMainAbilityGroup[i].MainAbility_Type, _equipItemDataNext.StructMainAbilityGroup[i].MainAbility_Value) : "-";
			}
		}

		_gridList.Reposition();
	}

	/// <summary>
	/// 성공 확률 갱신
	/// </summary>
	private void refreshSuccessRate()
	{
		// The chance is the sum of the per-slot rates, capped at 1. For example, three slots at
		// 0.4 each give 1.2, which shows as 100 %.
		_successRate = 0.0f;

		for (int i = 0; i < _allocMaterialItemRate.Length; ++i)
		{
			_successRate += _allocMaterialItemRate[i];
		}

		if (_successRate >= 1.0f)
		{
			_successRate = 1.0f;
		}

		// 성공 확률 표기
		_probSuccess.text = Text.Str((100.0f * _successRate).ToString("#,0"), " %");

		// 성공 보너스 확률 표기
		_probBonus.text = Text.Str(_equipItemClient.ItemInfo.mForceBonus.ToString("#,0"), " %");
	}

	/// <summary>
	/// 강화 비용 갱신
	/// </summary>
	private void refreshEnhanceCost()
	{
		if (_equipItemDataNext != null)
		{
			// 강화 시작 비용
			_cost = getStartCostPerItem(_equipItemClient.ItemData.Index);

			// 강화 시작 비용 * 할당된 재료 갯수 (재료 갯수는 고품질이나 낮은 품질이나 동일한 비용 사용)
			int allocItemCount = 0;
			for (int i = 0; i < _materialItemIconInfos.Length; ++i)
			{
				if (!_materialItemIconInfos[i].IsEmpty)
				{
					++allocItemCount;
				}
			}

			_cost *= allocItemCount;

			_costValue.text = _cost.ToString("#,0");
		}
		else
		{
			_costValue.text = string.Empty;
		}
	}
	
	/// <summary>
	/// 재료로 사용되는 장비아이템 하나에 의해 증가되는 확률
	/// </summary>
	/// <param name="equipItemID">강화될 아이템</param>
	/// <param name="materialItemID">사용할 재료아이템</param>
	/// <returns></returns>
	private float getEnhanceRatePerItem(int equipItemID, int materialItemID)
	{
		int equipStarLevel = GlobalFunction.GetItemStarLevel(equipItemID);
		int materialStarLevel = GlobalFunction.GetItemStarLevel(materialItemID);
		int gap = equipStarLevel - materialStarLevel;

		// The rate depends on how many stars the material is below the equipment. A gap outside 0
		// to 5, including a material with more stars than the equipment, adds nothing.
		switch (gap)
		{
			case 0: return Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_Rate_StarGap_0_Eq);
			case 1: return Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_Rate_StarGap_1_Eq);
			case 2: return Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_Rate_StarGap_2_Eq);
			case 3: return Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_Rate_StarGap_3_Eq);
			case 4: return Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_Rate_StarGap_4_Eq);
			case 5: return Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_Rate_StarGap_5_Eq);
		}

		return 0.0f;
	}

	/// <summary>
	/// 강화 시작 비용 (재료 아이템 별 비용)
	/// </summary>
	/// <param name="equipItemID">강화될 아이템</param>
	/// <returns></returns>
	private int getStartCostPerItem(int equipItemID)
	{
		int starLevel = GlobalFunction.GetItemStarLevel(equipItemID);
		// A star level outside 1 to 6 yields cost 0.
		switch (starLevel)
		{
			case 1: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_BaseCost_ForEquip_1);
			case 2: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_BaseCost_ForEquip_2);
			case 3: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_BaseCost_ForEquip_3);
			case 4: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_BaseCost_ForEquip_4);
			case 5: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_BaseCost_ForEquip_5);
			case 6: return (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Upgrade_BaseCost_ForEquip_6);
		}

		return 0;
	}

	/// <summary>
	/// 재료 아이템 리스트 갱신
	/// </summary>
	/// <param name="item"></param>
	/// <param name="slotIndex"></param>
	private void delegateMaterialItemInfo(UIListItem item, int slotIndex)
	{
		// The row is hidden first, so any early return leaves recycled rows blank instead of
		// showing stale data.
		item.Target.SetActive(false);

		// index 범위 체크
		if (slotIndex < 0 || slotIndex >= _materialItemList.Count)
		{
			return;
		}

		UIGameItemCountSimpleInfo iconInfo = item.Target.GetComponent<UIGameItemCountSimpleInfo>();
		if (iconInfo == null)
		{
			return;
		}

		// 이미 선택된 아이템인지 확인 (강화창에서 선택되어 있는 항목들을 구분하기 위함)
		// 강화 창에서 사용할 수 있는 재료 숫자가 최대 6개인 점을 감안하면 성능상 문제는 없음
		int markFlag = 0;
		// markFlag counts how many slots hold this item's index, so a stackable material chosen
		// several times shows its count.
		for (int i = 0; i < _allocMaterialItem.Length; ++i)
		{
			if (_allocMaterialItem[i] == _materialItemList[slotIndex].ItemIdx)
			{
				++markFlag;
			}
		}

		if (!iconInfo.Init(gameObject, _materialItemList[slotIndex], markFlag))
		{
			return;
		}

		item.Target.SetActive(true);
	}
	
	/// <summary>
	/// 강화 목록 정렬 재설정
	/// </summary>
	/// <param name="sortType"></param>
	private void changeSortTypeEnhance(SORT_TYPE sortType)
	{
		if (_isIngEnhancement)
		{
			return;
		}

		// 현재 상태를 기록해둔다
		_curSortType = sortType;

		switch (sortType)
		{
		case SORT_TYPE.StarGrade_Ascending:
		{
			// In every mode, non-equipment materials sort before equipment materials. Only within
			// each group is the chosen key applied.
			_materialItemList.Sort((a, b) =>
			{
				if (a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment)
				{
					return 1;
				}
				else if (a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment)
				{
					return -1;
				}

				return a.StarLevel.CompareTo(b.StarLevel);
			});
		}
		break;

		case SORT_TYPE.StarGrade_Descending:
		{
			_materialItemList.Sort((a, b) =>
			{
				if (a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment)
				{
					return 1;
				}
				else if (a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment)
				{
					return -1;
				}

				return b.StarLevel.CompareTo(a.StarLevel);
			});
		}
		break;

		case SORT_TYPE.ItemLevel_Ascending:
		{
			_materialItemList.Sort((a, b) =>
			{
				if (a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment)
				{
					return 1;
				}
				else if (a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment)
				{
					return -1;
				}

				return a.EnhanceLevel.CompareTo(b.EnhanceLevel);
			});
		}
		break;

		case SORT_TYPE.ItemLevel_Descending:
		{
			_materialItemList.Sort((a, b) =>
			{
				if (a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment)
				{
					return 1;
				}
				else if (a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment)
				{
					return -1;
				}

				return b.EnhanceLevel.CompareTo(a.EnhanceLevel);
			});
		}
		break;

		case SORT_TYPE.MetaInfo_Ascending:
		{
			_materialItemList.Sort((a, b) =>
			{
				if (a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment)
				{
					return 1;
				}
				else if (a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment)
				{
					return -1;
				}

				return a.CP.CompareTo(b.CP);
			});
		}
		break;

		case SORT_TYPE.MetaInfo_Descending:
		{
			_materialItemList.Sort((a, b) =>
			{
				if (a.ItemType == ItemType.Equipment && b.ItemType != ItemType.Equipment)
				{
					return 1;
				}
				else if (a.ItemType != ItemType.Equipment && b.ItemType == ItemType.Equipment)
				{
					return -1;
				}

				return b.CP.CompareTo(a.CP);
			});
		}
		break;
		}

		// 갱신
		_dragpanelMaterialItems.Init(_materialItemList.Count, delegateMaterialItemInfo);
	}

	public void OnClick_MaterialItem1()
	{
		removeMaterialItem(0);
	}

	public void OnClick_MaterialItem2()
	{
		removeMaterialItem(1);
	}

	public void OnClick_MaterialItem3()
	{
		removeMaterialItem(2);
	}

	public void OnClick_MaterialItem4()
	{
		removeMaterialItem(3);
	}

	public void OnClick_MaterialItem5()
	{
		removeMaterialItem(4);
	}

	public void OnClick_MaterialItem6()
	{
		removeMaterialItem(5);
	}

	/// <summary>
	/// 재료 아이템 제거
	/// </summary>
	/// <param name="index"></param>
	private void removeMaterialItem(int index)
	{
		// Slot index 0 to 5 comes from the fixed button handlers above.
		if(_isIngEnhancement)
		{
			return;
		}

		if (_allocMaterialItem == null)
		{
			return;
		}

		// 빈 재료 슬롯이라면 제거하지 않도록 조건 추가
		if (_allocMaterialItem[index] == 0)
		{
			return;
		}

		_allocMaterialItem[index] = 0;
		_materialItemIconInfos[index].InitEmpty(null);
		_allocMaterialItemRate[index] = 0.0f;

		refreshSuccessRate();
		refreshEnhanceCost();

		_dragpanelMaterialItems.Refresh();
	}
	
	public void OnClick_Enhancement()
	{
		if (_isIngEnhancement)
		{
			return;
		}
		// The flag is set before any check. Every early return below must clear it, or the popup
		// would stay locked.
		_isIngEnhancement = true;

		// 최종 강화의 경우 반환
		if (_isMaxLevel)
		{
			_isIngEnhancement = false;
			return;
		}

		// _cost reflects the currently filled slots, because refreshEnhanceCost runs on every add
		// or remove.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < _cost)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isIngEnhancement = false;
			return;
		}

		if (_argMaterialItem == null)
		{
			_argMaterialItem = new List<long>();
		}
		_argMaterialItem.Clear();

		// 재료가 아무것도 없는 경우 메시지 띄우기
		for(int i=0; i<_allocMaterialItem.Length; ++i)
		{
			if(_allocMaterialItem[i]!=0)
			{
				_argMaterialItem.Add(_allocMaterialItem[i]);
			}
		}
		if (_argMaterialItem.Count <= 0)
		{
			_isIngEnhancement = false; // send 전이므로, 차단플래그 해제

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(12077, MODAL_TYPE.OK, null, false);
			return;
		}

		// 로비 상단 메뉴 강제 닫기 및 비활성화
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityTopMenu, "disableMenu", null);

		// 메시지 보내기
		_resItemIntensity = NetModule.Item_Intensify_Equip(_equipItemClient.ItemIdx, _argMaterialItem);

		if (_resItemIntensity == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			_isIngEnhancement = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityTopMenu, "enableMenu", null);
			return;
		}

		// 서버에서 요청 실패
		if (_resItemIntensity.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_resItemIntensity.mResult);
			_isIngEnhancement = false;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityTopMenu, "enableMenu", null);
			return;
		}

		// 재료 아이템 이펙트
		for (int i = 0; i < _materialEffs.Length; ++i)
		{
			// Effects play only on slots that were filled. This has to run before the slots are
			// cleared below.
			if (_allocMaterialItem[i] != 0)
			{
				_materialEffs[i].Play();
			}
		}

		if (_enhanceResultStartEff != null)
		{
			// The result is handled only in this effect's callback. If _enhanceResultStartEff were
			// null, onResultEnhance would never run and _isIngEnhancement would stay true.
			_enhanceResultStartEff.Play(onResultEnhanceEffect);
		}

		// 재료아이템 셋팅 초기화
		for (int i = 0; i < _materialItemIconInfos.Length; ++i)
		{
			// The slots are cleared right after a successful send. The materials are consumed on
			// the server whether the enhancement succeeds or fails.
			_materialItemIconInfos[i].InitEmpty(null);	// 빈 상태의 UI 생성
			_allocMaterialItem[i] = 0;					// 강화에 할당된 재료 아이템 초기화
			_allocMaterialItemRate[i] = 0.0f;			// 강화에 할당된 재료 배율 초기화
		}
		_successRate = 0.0f;							// 확률 초기화
	}

	/// <summary>
	/// 강화 결과 이펙트
	/// </summary>
	private void onResultEnhanceEffect()
	{
		// mIsSuccess 0 means failure. Any other value counts as success.
		if (_resItemIntensity.mIsSuccess == 0)
		{
			if (_enhanceResultFailEff != null)
			{
				_enhanceResultFailEff.Play(onResultEnhance);
			}
		}
		else
		{
			if (_enhanceResultSuccessEff != null)
			{
				_enhanceResultSuccessEff.Play(onResultEnhance);
			}
		}
	}

	/// <summary>
	/// 강화 결과
	/// 서버에서 보내준 응답을 토대로 정보를 갱신시킨다
	/// </summary>
	private void onResultEnhance()
	{
		if (_resItemIntensity.mIsSuccess == 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(108052));		// 강화에 실패했습니다.
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(108051));		// 강화에 성공했습니다.
		}

		// 갱신
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _resItemIntensity.mGameMoney;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = _resItemIntensity.mItemVersion;
		for (int i = 0; i < _resItemIntensity.mMeterialInfo.Count; ++i)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_resItemIntensity.mMeterialInfo[i].mItemIdx, _resItemIntensity.mMeterialInfo[i].mCnt);
		}

		// 보너스 확률
		if (_resItemIntensity.mIsSuccess == 0)
		{
			// On failure, only the bonus chance carried by the item changes. On success, the bonus
			// is reset to 0.
			_equipItemClient.ItemInfo.mForceBonus = _resItemIntensity.mItemBonus;
		}
		// 성공한 경우에만 정보 업데이트
		else
		{
			// -1 presumably marks the CP as needing to be recomputed. The item ID and data move to
			// the new level before the UI is rebuilt.
			_equipItemClient.CP = -1;
			_equipItemClient.ItemID = _resItemIntensity.mItemID;
			_equipItemClient.ItemData = Singleton<DataMgr>.Inst.GetEquipItemData(_resItemIntensity.mItemID);
			_equipItemClient.ItemInfo.mForceBonus = 0;
			updateEquipItemInfo();
			updateAbilityInfo();
		}

		// The lock is released before OnClick_Exit, which would otherwise return early and keep
		// the popup open.
		_isIngEnhancement = false;

		// 로비 상단 메뉴 다시 활성화
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityTopMenu, "enableMenu", null);

		// 최대 레벨이 되었다면 pop-up 종료
		if (_equipItemClient.EnhanceLevel >= _equipItemClient.EnhanceMaxLevel)
		{
			OnClick_Exit();
		}
		// 최대 레벨이 아니라면 다시 업데이트
		else
		{
			_materialItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaterialItemList(_equipItemClient.ItemData.MaskIndex,
																														GlobalFunction.GetItemStarLevel(_equipItemClient.ItemData.Index),
																														_equipItemClient.ItemIdx);
			// The list is re-fetched because materials were used up. It is re-sorted with the last
			// chosen order.
			changeSortTypeEnhance(_curSortType);		// 정렬도 새로 진행
			refreshSuccessRate();
			refreshEnhanceCost();
		}
	}
	#endregion enhancement

	#region enhancement - transcendence
	/// <summary>
	/// 권능 강화 장비 아이템 정보 업데이트
	/// </summary>
	private void updateEquipItemInfoOver()
	{
		if (_allocMaterialItem == null)
		{
			_allocMaterialItem = new long[6];
		}

		if (_allocMaterialItemRate == null)
		{
			_allocMaterialItemRate = new float[6];
		}

		// 진화 아이템만 초기화
		if (_allocMaterialItem != null && _allocMaterialItem.Length > 0)
		{
			// Only slot 0 is used in this mode. The other slots are left as they are.
			_allocMaterialItem[0] = 0;
		}

		_equipItemIconInfo2.InitByIID(gameObject, _equipItemClient.ItemIdx, false);
		string textColorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_equipItemClient.ItemType, _equipItemClient.StarLevel);
		_equipItemName2.text = Text.Str(textColorHex, _equipItemClient.Name, "[-]");	// 진화 장비 아이템 이름

		// As in enhancement mode, the next row is ItemID + 1. A null result means no further
		// transcendence, and the upgrade button does nothing.
		int nextItemID = _equipItemClient.ItemID + 1;
		_equipItemDataNext = Singleton<DataMgr>.Inst.GetEquipItemData(nextItemID);
		_overMaterialItemIconInfo.InitEmpty(null);
		_overMaterialItemName.text = string.Empty;

		// 현재 강화 레벨이 강화 최대 레벨 수치와 같으면 
		if (_equipItemClient.EnhanceLevel == _equipItemClient.EnhanceMaxLevel)
		{
			// 진화레벨 업데이트
			_curLv.text = Text.Str(_equipItemClient.EnhanceLevel, "/", _equipItemClient.EnhanceMaxLevel);
			// Here the level is the last three digits of the ID, unlike % 100 in enhancement mode.
			// For example, ID 30411 gives 411.
			_nextLv.text = (null != _equipItemDataNext) ? Text.Str("[AAAAAA]", nextItemID % 1000, "/", _equipItemClient.OverEnhanceMaxLevel, "[-]") : string.Empty;
		}
		else
		{
			// 진화 레벨 업데이트
			_curLv.text = Text.Str("[AAAAAA]", _equipItemClient.EnhanceLevel, "/", _equipItemClient.OverEnhanceMaxLevel, "[-]");
			_nextLv.text = (null != _equipItemDataNext) ? Text.Str("[AAAAAA]", nextItemID % 1000, "/", _equipItemClient.OverEnhanceMaxLevel, "[-]") : string.Empty;
		}

		_probabilityGroup.gameObject.SetActive(false);
	}

	/// <summary>
	/// 권능 강화 장비 아이템 능력치 정보 업데이트
	/// </summary>
	private void updateAbilityInfoOver()
	{
		// 특수 능력 일때
		if (_equipItemDataNext != null)
		{
			_specialAbility.gameObject.SetActive(true);
			// The type comes from the next row but the value comes from the current one, so the
			// label shows the current value under the next row's ability type.
			_specialAbility.InitSpecial(_equipItemDataNext.StructSpecialAbilityGroup.SpecialAbility_Type, _equipItemClient.ItemData.StructSpecialAbilityGroup.SpecialAbility_Value);

			// 진화 후 능력치 표기
			_specialNextAbilValue.text = GlobalFunction.ChangeAbilityToString(_equipItemDataNext.StructSpecialAbilityGroup.SpecialAbility_Type, _equipItemDataNext.StructSpecialAbilityGroup.SpecialAbility_Value);
		}
		else
		{
			_specialAbility.gameObject.SetActive(false);
		}

		// 권능 강화 - 주 능력치 현재 레벨 및 다음 레벨 표기
		for (int i = 0; i < _equipItemClient.ItemData.StructMainAbilityGroup.Length; ++i)
		{
			if (_equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Type == ABILITY.NONE)
			{
				_mainAbility[i].gameObject.SetActive(false);
			}
			else
			{
				_mainAbility[i].gameObject.SetActive(true);
				_mainAbility[i].Init(_equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Type, _equipItemClient.ItemData.StarGrade, _equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Value, false);
				_mainNextAbilValue[i].text = (_equipItemDataNext != null) ? GlobalFunction.ChangeAbilityToString(_equipItemClient.ItemData.StructMainAbilityGroup[i].MainAbility_Type, _equipItemDataNext.StructMainAbilityGroup[i].MainAbility_Value) : string.Empty;
			}
		}

		_gridList.Reposition();
	}

	/// <summary>
	/// 권능 강화 비용 갱신
	/// </summary>
	private void refreshOverEnhanceCost()
	{
		if (_equipItemDataNext != null)
		{
			// The cost grows linearly with the levels past the enhancement cap. For example, a
			// base of 1000, a rate of 0.5 and 2 levels over the cap give 1000 + 2 × 500 = 2,000.
			// At the cap, the cost is just the base.
			_cost2 = (int)Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Ultimateup_BaseCost_Eq);

			// 기본 초월 강화 비용 + (현재 아이템 초월 강화 레벨 - 최대 강화 레벨) * (기본 초월 강화 비용 * 초월 아이템 1개당 상승하는 강화 비용)
			_cost2 = _cost2              + (int)((_equipItemClient.EnhanceLevel - _equipItemClient.EnhanceMaxLevel) * (_cost2 * Singleton<DataMgr>.Inst.GetFormulaValue(Formula.Ultimateup_costIncreasedRate_Eq)));
			_costValue2.text = _cost2.ToString("#,0");
		}
		else
		{
			_costValue2.text = string.Empty;
		}
	}

	/// <summary>
	/// 권능 강화 재료 장비 아이템 리스틀 갱신
	/// </summary>
	/// <param name="item"></param>
	/// <param name="slotIndex"></param>
	private void delegateEquipItemInfo(UIListItem item, int slotIndex)
	{
		item.Target.SetActive(false);

		// index 범위 체크
		if (slotIndex < 0 || slotIndex >= _materialEquipItemList.Count)
		{
			return;
		}

		UIGameItemCountSimpleInfo iconInfo = item.Target.GetComponent<UIGameItemCountSimpleInfo>();
		if (iconInfo == null)
		{
			return;
		}

		// 이미 선택된 아이템인지 확인
		int markFlag = 0;
		// Only one slot can hold a material, so the mark is either 0 or 1.
		if (_allocMaterialItem[0] == _materialEquipItemList[slotIndex].ItemIdx)
		{
			++markFlag;
		}

		if (!iconInfo.Init(gameObject, _materialEquipItemList[slotIndex], markFlag))
		{
			return;
		}

		item.Target.SetActive(true);
	}
	
	/// <summary>
	/// 권능 강화 재료 장비 아이템 정렬 재설정
	/// </summary>
	/// <param name="sortType"></param>
	private void changeSortTypeTranscendence(SORT_TYPE sortType)
	{
		if (_isIngEnhancement)
		{
			return;
		}

		// 현재 상태를 기록해둔다
		_curSortType = sortType;

		sortEquipItemList(sortType);

		// 갱신
		_dragpanelMaterialItems.Init(_materialEquipItemList.Count, delegateEquipItemInfo);
		// After every re-sort, the list scrolls back to the top.
		_dragpanelMaterialItems.ViewItemByIndex(0);
	}

	/// <summary>
	/// 권능 강화 재료 장비 아이템 정렬
	/// </summary>
	/// <param name="sortType"></param>
	private void sortEquipItemList(SORT_TYPE sortType)
	{
		_materialEquipItemList.Sort((a, b) =>
		{
			// 우선 순위 분류
			if (a.ItemType == ItemType.PowerUpMaterial && b.ItemType != ItemType.PowerUpMaterial)
			{
				return -1;
			}
			else if(a.ItemType != ItemType.PowerUpMaterial && b.ItemType == ItemType.PowerUpMaterial)
			{
				return 1;
			}

			// 별 등급, 아이템 레벨, 메타 정보에 대한 정렬
			switch (sortType)
			{
				case SORT_TYPE.StarGrade_Ascending:
				{
					int result = a.StarLevel.CompareTo(b.StarLevel);
					if (result == 0)			// 값이 동일하다면 전투력 순으로 정렬
					{
						result = b.CP.CompareTo(a.CP);
					}

					return result;
				}

				case SORT_TYPE.StarGrade_Descending:
				{
					int result = b.StarLevel.CompareTo(a.StarLevel);
					if (result == 0)			// 값이 동일하다면 전투력 순으로 정렬
					{
						result = b.CP.CompareTo(a.CP);
					}

					return result;
				}

				case SORT_TYPE.ItemLevel_Ascending:
				{
					int result = a.EnhanceLevel.CompareTo(b.EnhanceLevel);
					if (result == 0)			// 값이 동일하다면 전투력 순으로 정렬
					{
						result = b.CP.CompareTo(a.CP);
					}

					return result;
				}

				case SORT_TYPE.ItemLevel_Descending:
				{
					int result = b.EnhanceLevel.CompareTo(a.EnhanceLevel);
					if (result == 0)			// 값이 동일하다면 전투력 순으로 정렬
					{
						result = b.CP.CompareTo(a.CP);
					}

					return result;
				}

				case SORT_TYPE.MetaInfo_Ascending:
				{
					int result = a.CP.CompareTo(b.CP);
					if (result == 0)
					{
						result = b.CP.CompareTo(a.CP);
					}

					return result;
				}

				case SORT_TYPE.MetaInfo_Descending:
				{
					return b.CP.CompareTo(a.CP);
				}
			}

			return 0;
		});
	}

	public void OnClick_OverMaterialItem()
	{
		if (_isIngEnhancement)
		{
			return;
		}

		// Slot 0 equal to 0 means no material is selected, so there is nothing to remove.
		if (_allocMaterialItem[0] == 0)
		{
			return;
		}

		_allocMaterialItem[0] = 0;
		_overMaterialItemIconInfo.InitEmpty(null);

		// Refresh
		_dragpanelMaterialItems.Refresh();
	}

	public void OnClick_OverEnhancement()
	{
		if (_isIngEnhancement)
		{
			return;
		}
		_isIngEnhancement = true;

		// 최종 진화의 경우 반환
		if (_equipItemDataNext == null)
		{
			_isIngEnhancement = false;
			return;
		}

		// _cost2 is computed in refreshOverEnhanceCost at Init and after each result. It does not
		// depend on which material is selected.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < _cost2)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
			_isIngEnhancement = false;
			return;
		}

		// 메시지 보내기
		_res_Item_Transcendence = NetModule.Item_Transcendence(_equipItemClient.ItemIdx, _allocMaterialItem[0]);

		if (_res_Item_Transcendence == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			_isIngEnhancement = false;
			return;
		}

		// 서버에서 요청 실패
		if (_res_Item_Transcendence.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_res_Item_Transcendence.mResult);
			_isIngEnhancement = false;
			return;
		}

		// 재료 아이템 이펙트
		_overMaterialEffs.Play();
		// The client state is updated only when this effect finishes. Until then _isIngEnhancement
		// keeps input locked.
		_overEnhanceResultEff.Play(onResultOverEnhance);
		_overMaterialItemIconInfo.InitEmpty(null);
	}

	/// <summary>
	/// 권능 강화 결과
	/// 서버에서 보내준 응답을 토대로 정보를 갱신시킨다
	/// </summary>
	private void onResultOverEnhance()
	{
		_equipItemDataNext = Singleton<DataMgr>.Inst.GetEquipItemData(_res_Item_Transcendence.mItemID);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(Singleton<DataMgr>.Inst.GetStringNameData(108051));									// 강화에 성공했습니다.

		// 갱신
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = _res_Item_Transcendence.mGameMoney;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = _res_Item_Transcendence.mItemVersion;
		// The removed material is identified by removeItemIdx, passed with count 0.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(_res_Item_Transcendence.removeItemIdx, 0);	

		// 정보 업데이트
		_equipItemClient.CP = -1;
		// The server can give the upgraded equipment a new item index. It is stored here so later
		// requests use that index.
		_equipItemClient.ItemIdx = _res_Item_Transcendence.mItemIdx;
		_equipItemClient.ItemID = _res_Item_Transcendence.mItemID;
		_equipItemClient.ItemData = _equipItemDataNext;
		_equipItemClient.ItemInfo.mForceBonus = 0;

		updateEquipItemInfoOver();
		updateAbilityInfoOver();
		refreshOverEnhanceCost();

		// The lock is cleared before the list is rebuilt, because changeSortTypeTranscendence
		// returns early while it is set.
		_isIngEnhancement = false;

		// UI 다시 셋팅해 주어야 할 필요가 있음
		_materialEquipItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemListByMaskAndStarGrade(_equipItemClient.ItemData.MaskIndex,
																																		_equipItemClient.StarLevel,
																																		_equipItemClient.ItemIdx);
		changeSortTypeTranscendence(_curSortType);

		// 최대 레벨이 되었다면 pop-up 종료
		if (_equipItemClient.EnhanceLevel >= _equipItemClient.OverEnhanceMaxLevel)
		{
			OnClick_Exit();
		}
	}
	#endregion enhancement - transcendence

	/// <summary>
	/// 재료 아이템 선택
	/// </summary>
	/// <param name="arg"></param>
	private void onSelectItemCountSimpleInfo(GameItemCountSimpleInfoArg arg)
	{
		if (_isIngEnhancement)
		{
			return;
		}

		// 다음 강화/초월 타겟이 없는경우, 즉 강화가 불가능
		if (_equipItemDataNext == null)
		{
			// A null _equipItemDataNext means the item cannot be upgraded further, so selection is
			// ignored in both modes.
			return;
		}

		// 강화
		if (!_overEnhancement)
		{			
			// The material goes into the first empty slot. If all six are full, nothing is
			// assigned and only the list refreshes.
			for (int i = 0; i < _allocMaterialItem.Length; ++i)
			{
				// 첫 번째 비어 있는 슬롯에 할당
				if (_allocMaterialItem[i] == 0)
				{
					// 확률이 이미 100퍼센트라면 할당할 이유가 없다
					// 성공 확률 기반으로 수정
					if (_successRate >= 1.0f)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(108091, MODAL_TYPE.OK, null, false);	//100% 확률입니다.
						return;
					}

					_allocMaterialItem[i] = arg.ItemIdx;
					_materialItemIconInfos[i].InitByIID(gameObject, arg.ItemIdx, false);	// 할당된 재료 아이템 UI 생성
					_allocMaterialItemRate[i] = getEnhanceRatePerItem(_equipItemClient.ItemID, arg.ItemDataID);

					refreshSuccessRate();
					refreshEnhanceCost();

					_materialEffsSel[i].Play();
					break;
				}
			}

			// Refresh
			_dragpanelMaterialItems.Refresh();
		}
		// 진화
		else
		{
			// Choosing again replaces the material in slot 0. There is no 100 % check, because
			// this mode shows no success chance.
			_allocMaterialItem[0] = arg.ItemIdx;
			_overMaterialItemIconInfo.InitByIID(gameObject, arg.ItemIdx, false);

			_overMaterialEffsSel.Play();

			// Refresh
			_dragpanelMaterialItems.Refresh();
		}
	}
	#endregion
}
