using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The player's items as the server reported them: equipment, jewels, the other stacks
/// (materials, goods, junk, skins, spirits) and the masks. Counts the server sends are totals, so
/// an added stack replaces the count of the stack with the same idx. The worn equipment is what
/// the active mask holds in its slots.
/// </summary>
public class ItemMgr
{
	private List<EquipItem_Client> _equipItems = new List<EquipItem_Client>();
	private List<JewelItem_Client> _jewelItems = new List<JewelItem_Client>();
	private List<BaseItem_Client> _items = new List<BaseItem_Client>();
	private List<MaskInfo> _maskInfos = new List<MaskInfo>();
	private List<MaskItem_Client> _maskItems = new List<MaskItem_Client>();

	public long ItemVersion;

	/// <summary>
	/// The mask the active character wears.
	/// </summary>
	public int ActiveMaskID;

	/// <summary>
	/// What the player picked up in the running stage, sent with its end.
	/// </summary>
	public List<DropItemInfo> DropItemList = new List<DropItemInfo>();

	#region Loading
	public void Clear()
	{
		_equipItems.Clear();
		_jewelItems.Clear();
		_items.Clear();
		_maskInfos.Clear();
		_maskItems.Clear();
		DropItemList.Clear();
	}

	public void SetMaskList(List<MaskInfo> maskList)
	{
		_maskInfos = new List<MaskInfo>(maskList);
		RefreshMaskInfos();
	}

	public void AddListItem(long itemVersion, List<ItemInfo_Equip> listEquip, List<ItemInfo_Jewel> listJewel, List<ItemInfo> listItem)
	{
		ItemVersion = itemVersion;
		addEquipItems(listEquip);
		addJewelItems(listJewel);
		addItems(listItem);
		RefreshMaskInfos();
	}

	/// <summary>
	/// As the other form, for the answers that bring new masks instead of jewels.
	/// </summary>
	public void AddListItem(long itemVersion, List<ItemInfo_Equip> listEquip, List<ItemInfo> listItem, List<int> listNewMask)
	{
		ItemVersion = itemVersion;
		addEquipItems(listEquip);
		addItems(listItem);
		for (int i = 0; listNewMask != null && i < listNewMask.Count; i++)
		{
			if (_maskInfos.Find(info => info.mMaskID == listNewMask[i]) == null)
			{
				MaskInfo info = new MaskInfo();
				info.mMaskID = listNewMask[i];
				_maskInfos.Add(info);
			}
		}
		RefreshMaskInfos();
	}

	private void addEquipItems(List<ItemInfo_Equip> list)
	{
		for (int i = 0; list != null && i < list.Count; i++)
		{
			EquipItemData data = Singleton<DataMgr>.Inst.GetEquipItemData(list[i].mID);
			if (data == null)
			{
				continue;
			}
			_equipItems.RemoveAll(item => item.ItemIdx == list[i].mIdx);
			_equipItems.Add(new EquipItem_Client { ItemInfo = list[i], ItemData = data });
		}
	}

	private void addJewelItems(List<ItemInfo_Jewel> list)
	{
		for (int i = 0; list != null && i < list.Count; i++)
		{
			JewelItemData data = Singleton<DataMgr>.Inst.GetJewelItemData(list[i].mID);
			if (data == null)
			{
				continue;
			}
			_jewelItems.RemoveAll(item => item.ItemIdx == list[i].mIdx);
			_jewelItems.Add(new JewelItem_Client { ItemInfo = list[i], ItemData = data });
		}
	}

	private void addItems(List<ItemInfo> list)
	{
		for (int i = 0; list != null && i < list.Count; i++)
		{
			BaseItem_Client owned = _items.Find(item => item.ItemIdx == list[i].mIdx);
			if (owned != null)
			{
				if (list[i].mCnt <= 0)
				{
					_items.Remove(owned);
				}
				else
				{
					owned.ItemCnt = list[i].mCnt;
				}
				continue;
			}
			BaseItem_Client added = createItem(list[i]);
			if (added != null && list[i].mCnt > 0)
			{
				_items.Add(added);
			}
		}
	}

	private static BaseItem_Client createItem(ItemInfo info)
	{
		ItemBaseData data = Singleton<DataMgr>.Inst.GetItemData(info.mID);
		if (data is MaterialItemData)
		{
			return new MaterialItem_Client { ItemInfo = info, ItemData = (MaterialItemData)data };
		}
		if (data is JunkItemData)
		{
			return new JunkItem_Client { ItemInfo = info, ItemData = (JunkItemData)data };
		}
		if (data is SkinItemData)
		{
			return new SkinItem_Client { ItemInfo = info, ItemData = (SkinItemData)data };
		}
		return (data != null) ? new BaseItem_Client(info, data) : null;
	}

	/// <summary>
	/// Builds the mask list again: the owned masks, then locked ones for the masks that owned pieces
	/// unlock. A mask keeps its object, so a screen holding it sees the change.
	/// </summary>
	public void RefreshMaskInfos()
	{
		List<MaskItem_Client> list = new List<MaskItem_Client>();
		for (int i = 0; i < _maskInfos.Count; i++)
		{
			MaskInfo info = _maskInfos[i];
			MaskItem_Client mask = _maskItems.Find(item => item.Info == info);
			if (mask == null)
			{
				mask = new MaskItem_Client();
				mask.Info = info;
			}
			if (setMaskData(mask, info.mMaskID))
			{
				list.Add(mask);
			}
		}

		for (int i = 0; i < _items.Count; i++)
		{
			MaterialItem_Client piece = _items[i] as MaterialItem_Client;
			if (piece == null || piece.ItemData.StructUNLOCKMASK == null)
			{
				continue;
			}
			for (int j = 0; j < piece.ItemData.StructUNLOCKMASK.Length; j++)
			{
				int maskID = piece.ItemData.StructUNLOCKMASK[j].UnlockMaskIndex;
				if (maskID == 0 || list.Find(item => item.Data != null && item.Data.Index == baseMaskID(maskID)) != null)
				{
					continue;
				}
				MaskItem_Client mask = _maskItems.Find(item => item.Info == null && item.ItemID == maskID);
				if (mask == null)
				{
					mask = new MaskItem_Client();
				}
				if (setMaskData(mask, maskID))
				{
					list.Add(mask);
				}
			}
		}
		_maskItems = list;
	}

	private bool setMaskData(MaskItem_Client mask, int maskID)
	{
		mask.ItemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if (mask.ItemData == null)
		{
			return false;
		}
		mask.Data = Singleton<DataMgr>.Inst.GetMaskData(baseMaskID(maskID));
		mask.MaskPieceCount = GetItemCount(ITEMTYPE.MASKPIECE, mask.ItemData.MaterialIndex);
		mask.CP = -1;
		return true;
	}

	// The album row of a mask is that of its first upgrade grade (enhance digits 000).
	private static int baseMaskID(int maskID)
	{
		return maskID - maskID % 1000;
	}
	#endregion

	#region Masks
	/// <summary>
	/// The owned mask with this id, by its current id or by its album id; null when not owned.
	/// </summary>
	public MaskItem_Client GetMaskItemByID(int maskID)
	{
		return _maskItems.Find(item => item.IsLock == false && (item.MaskID == maskID || (item.Data != null && item.Data.Index == maskID)));
	}

	public List<MaskItem_Client> GetMaskItemList()
	{
		return new List<MaskItem_Client>(_maskItems);
	}
	#endregion

	#region Equipment and jewels
	public EquipItem_Client GetEquipItemByItemIdx(long itemIdx)
	{
		return _equipItems.Find(item => item.ItemIdx == itemIdx);
	}

	/// <summary>
	/// The equipment the active mask holds in that slot, or null.
	/// </summary>
	public EquipItem_Client GetEquippedItemClientBy(MINORPARTS parts)
	{
		MaskItem_Client mask = GetMaskItemByID(ActiveMaskID);
		if (mask == null || (int)parts >= mask.Info.mEquipIdx.Length || mask.Info.mEquipIdx[(int)parts] == 0)
		{
			return null;
		}
		return GetEquipItemByItemIdx(mask.Info.mEquipIdx[(int)parts]);
	}

	private List<EquipItem_Client> getEquippedItems()
	{
		List<EquipItem_Client> list = new List<EquipItem_Client>();
		for (MINORPARTS parts = MINORPARTS.WEAPON; parts < MINORPARTS.END; parts++)
		{
			EquipItem_Client item = GetEquippedItemClientBy(parts);
			if (item != null)
			{
				list.Add(item);
			}
		}
		return list;
	}

	private bool isEquipped(EquipItem_Client item)
	{
		return _maskItems.Exists(mask => mask.Info != null && System.Array.IndexOf(mask.Info.mEquipIdx, item.ItemIdx) >= 0);
	}

	/// <summary>
	/// The equipment of one kind of parts, with grade and star in the given ranges; maskID 0 takes
	/// the equipment of every mask.
	/// </summary>
	public List<EquipItem_Client> GetEquipItemList(PartsType parts, bool includeEquipped, long exceptItemIdx, int minGrade, int maxGrade, int minStar, int maxStar, int maskID)
	{
		return _equipItems.FindAll(item => item.ItemData.MajorParts == parts
			&& (includeEquipped || isEquipped(item) == false)
			&& item.ItemIdx != exceptItemIdx
			&& (int)item.ItemData.ItemGrade >= minGrade && (int)item.ItemData.ItemGrade <= maxGrade
			&& item.StarLevel >= minStar && item.StarLevel <= maxStar
			&& (maskID == 0 || item.ItemData.MaskIndex == maskID));
	}

	/// <summary>
	/// The unworn, unlocked equipment of a mask at exactly this star level.
	/// </summary>
	public List<EquipItem_Client> GetEquipItemListByMaskAndStarGrade(int maskID, int starGrade, long exceptItemIdx)
	{
		return _equipItems.FindAll(item => isSpare(item, exceptItemIdx) && item.ItemData.MaskIndex == maskID && item.StarLevel == starGrade);
	}

	/// <summary>
	/// The unworn, unlocked equipment at this star level or below; maskID -1 takes every mask.
	/// </summary>
	public List<EquipItem_Client> GetEquipItemListByMaskAndBelow(int maskID, int starGrade, long exceptItemIdx)
	{
		return _equipItems.FindAll(item => isSpare(item, exceptItemIdx) && (maskID == -1 || item.ItemData.MaskIndex == maskID) && item.StarLevel <= starGrade);
	}

	private bool isSpare(EquipItem_Client item, long exceptItemIdx)
	{
		return item.ItemIdx != exceptItemIdx && item.IsLock == 0 && isEquipped(item) == false;
	}

	/// <summary>
	/// The equipment linked to an upgraded mask follows it to its new id, as the server links it.
	/// </summary>
	public void ChangeEquipMaskID(int oldMaskID, int newMaskID)
	{
		_equipItems.ForEach(item => { if (item.ItemInfo.mMaskID == oldMaskID) item.ItemInfo.mMaskID = newMaskID; });
	}

	public JewelItem_Client GetJewelItemByItemIdx(long itemIdx)
	{
		return _jewelItems.Find(item => item.ItemIdx == itemIdx);
	}

	/// <summary>
	/// The jewels of an element that sit in no socket.
	/// </summary>
	public List<JewelItem_Client> GetJewelItemList(ElementType element)
	{
		return _jewelItems.FindAll(item => item.ItemData.Element_Type == element && item.ItemInfo.mInstallEquipIdx == 0);
	}

	/// <summary>
	/// The loose jewels of an element at this star level, other than exceptItemIdx; exceptLocked
	/// leaves the locked ones out.
	/// </summary>
	public List<JewelItem_Client> GetJewelItemListBy(ElementType element, int starGrade, bool exceptLocked, long exceptItemIdx)
	{
		return _jewelItems.FindAll(item => item.ItemData.Element_Type == element && item.StarLevel == starGrade
			&& item.ItemInfo.mInstallEquipIdx == 0 && item.ItemIdx != exceptItemIdx && (exceptLocked == false || item.IsLock == 0));
	}

	/// <summary>
	/// The loose, unlocked jewels at this star level or below, other than exceptItemIdx.
	/// </summary>
	public List<JewelItem_Client> GetJewelItemListByBelow(int starGrade, long exceptItemIdx)
	{
		return _jewelItems.FindAll(item => item.StarLevel <= starGrade && item.ItemInfo.mInstallEquipIdx == 0 && item.ItemIdx != exceptItemIdx && item.IsLock == 0);
	}
	#endregion

	#region Other items
	public BaseItem_Client GetBaseItemClientByItemIdx(long itemIdx)
	{
		BaseItem_Client item = GetEquipItemByItemIdx(itemIdx);
		if (item == null)
		{
			item = GetJewelItemByItemIdx(itemIdx);
		}
		if (item == null)
		{
			item = _items.Find(stack => stack.ItemIdx == itemIdx);
		}
		return item;
	}

	public List<BaseItem_Client> GetConsumableItemList()
	{
		return new List<BaseItem_Client>(_items);
	}

	/// <summary>
	/// The material stacks of a kind with a star grade from minStar to maxStar.
	/// </summary>
	public List<MaterialItem_Client> GetMaterialItemList(ITEMTYPE itemType, int minStar, int maxStar)
	{
		List<MaterialItem_Client> list = new List<MaterialItem_Client>();
		for (int i = 0; i < _items.Count; i++)
		{
			MaterialItem_Client item = _items[i] as MaterialItem_Client;
			if (item != null && item.ItemData.ItemType == itemType && item.ItemData.StarGrade >= minStar && item.ItemData.StarGrade <= maxStar)
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// What can be fed to a piece of equipment of this mask and star level: the spare equipment of
	/// the mask at that star level or below, and the power-up materials.
	/// </summary>
	public List<BaseItem_Client> GetMaterialItemList(int maskID, int starGrade, long exceptItemIdx)
	{
		List<BaseItem_Client> list = new List<BaseItem_Client>(GetEquipItemListByMaskAndBelow(maskID, starGrade, exceptItemIdx));
		list.AddRange(GetMaterialItemList(ITEMTYPE.POWERUPMATERIAL, 0, GlobalConst.MaxStarGrade));
		return list;
	}

	/// <summary>
	/// The count of the stack with this idx; 0 when there is none.
	/// </summary>
	public short GetItemCount(long itemIdx)
	{
		BaseItem_Client item = GetBaseItemClientByItemIdx(itemIdx);
		return (item != null) ? item.ItemCnt : (short)0;
	}

	/// <summary>
	/// How many items with this id the player holds, over all stacks.
	/// </summary>
	public int GetItemCount(ITEMTYPE itemType, int itemID)
	{
		int count = 0;
		List<BaseItem_Client> items = new List<BaseItem_Client>(_items);
		if (itemType == ITEMTYPE.EQUIPMENT)
		{
			items = new List<BaseItem_Client>(_equipItems);
		}
		else if (itemType == ITEMTYPE.JEWEL)
		{
			items = new List<BaseItem_Client>(_jewelItems);
		}
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].ItemID == itemID)
			{
				count += items[i].ItemCnt;
			}
		}
		return count;
	}

	/// <summary>
	/// The count of the material stack with this id; itemIdx gets the stack's idx.
	/// </summary>
	public int GetMaterialItemCountBy(ITEMTYPE itemType, int itemID, ref long itemIdx)
	{
		BaseItem_Client item = _items.Find(stack => stack is MaterialItem_Client && stack.ItemID == itemID);
		if (item == null)
		{
			return 0;
		}
		itemIdx = item.ItemIdx;
		return item.ItemCnt;
	}

	public int GetMaterialItemCountBy(ItemType itemType, int itemID, ref long itemIdx)
	{
		return GetMaterialItemCountBy((ITEMTYPE)itemType, itemID, ref itemIdx);
	}

	/// <summary>
	/// The server's totals for the stacks it added, turned into what was gained: each count less
	/// the count held now. Stacks that gained nothing are left out. Call it before AddListItem.
	/// </summary>
	public List<ItemInfo> GetItemInfoListByDeductMyInven(List<ItemInfo> listItem)
	{
		List<ItemInfo> list = new List<ItemInfo>();
		for (int i = 0; listItem != null && i < listItem.Count; i++)
		{
			ItemInfo gained = new ItemInfo();
			gained.mIdx = listItem[i].mIdx;
			gained.mID = listItem[i].mID;
			gained.mCnt = (short)(listItem[i].mCnt - GetItemCount(listItem[i].mIdx));
			if (gained.mCnt > 0)
			{
				list.Add(gained);
			}
		}
		return list;
	}

	/// <summary>
	/// Sets the stack's count to what the server says is left; a stack with nothing left (and any
	/// equipment or jewel used up) is removed. refreshMaskInfos builds the mask list again, for the
	/// piece counts.
	/// </summary>
	public void ConsumeMaterial(long itemIdx, int remainCount, bool refreshMaskInfos = false)
	{
		BaseItem_Client item = GetBaseItemClientByItemIdx(itemIdx);
		if (item != null)
		{
			if (remainCount > 0)
			{
				item.ItemCnt = (short)remainCount;
			}
			else
			{
				_equipItems.Remove(item as EquipItem_Client);
				_jewelItems.Remove(item as JewelItem_Client);
				_items.Remove(item);
			}
		}
		if (refreshMaskInfos)
		{
			RefreshMaskInfos();
		}
	}

	public int GetInventoryItemCount()
	{
		return _equipItems.Count + _jewelItems.Count + _items.Count;
	}

	public int GetPickupItemCount()
	{
		return DropItemList.Count;
	}

	/// <summary>
	/// True when the inventory holds its DISPLAYINVENTORY_MAX items.
	/// </summary>
	public bool CheckInventoryFull()
	{
		return GetInventoryItemCount() >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX);
	}

	/// <summary>
	/// True when count more items would not fit in the inventory.
	/// </summary>
	public bool CheckInventoryFullByAddCount(int count)
	{
		return GetInventoryItemCount() + count > (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.DISPLAYINVENTORY_MAX);
	}
	#endregion

	#region Character stats
	/// <summary>
	/// Sets a character's abilities from what it wears: mask, costume, equipment (with jewels) and
	/// passive skills. The defaults (null, -1) take the active character and what it wears now, and
	/// of its support skills those of the preset chosen before a stage, once one has chosen.
	/// </summary>
	public static void ApplyEquippedItemsToCharProp(CharacterProperty charProp = null, int maskID = -1, int costumeID = -1, List<EquipItem_Client> equipList = null, List<SkillInfo> skillList = null)
	{
		// Another player's character comes with everything given: the player's own data is not read.
		bool isMine = equipList == null;
		UserInfo userInfo = (isMine || charProp == null || maskID == -1 || costumeID == -1 || skillList == null) ? ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo : null;
		ItemMgr itemMgr = (userInfo != null) ? userInfo.GetItemMgr() : null;
		if (charProp == null)
		{
			if (userInfo.ActiveCharacterSlot == null)
			{
				return;
			}
			charProp = userInfo.ActiveCharacterSlot.CharProp;
		}
		if (maskID == -1)
		{
			maskID = itemMgr.ActiveMaskID;
		}
		if (costumeID == -1)
		{
			costumeID = userInfo.UsingPresetInfo.mCostumeID;
		}
		if (equipList == null)
		{
			equipList = itemMgr.getEquippedItems();
		}

		AbilityMgr abilityMgr = charProp.GetAbilityMgr();
		abilityMgr.ResetAbilityList();
		MaskItem_Client mask = isMine ? itemMgr.GetMaskItemByID(maskID) : null;
		abilityMgr.AddMaskAbility((mask != null) ? mask.ItemID : maskID, true);
		abilityMgr.AddCostumeAbility(costumeID, true);
		for (int i = 0; i < equipList.Count; i++)
		{
			abilityMgr.AddEquipItem(equipList[i], isMine ? itemMgr : null);
		}
		if (skillList == null)
		{
			for (int i = 0; i < userInfo.GetPassiveSkillCount(); i++)
			{
				abilityMgr.AddPassiveSkill(userInfo.GetPassiveSkillByIndex(i).Data.Index);
			}
			List<int> supportSkills = userInfo.GetSelectedSupportSkill() ?? userInfo.GetSupportSkill().ConvertAll(skill => skill.Data.Index);
			for (int i = 0; i < supportSkills.Count; i++)
			{
				abilityMgr.AddPassiveSkill(supportSkills[i]);
			}
		}
		else
		{
			for (int i = 0; i < skillList.Count; i++)
			{
				abilityMgr.AddPassiveSkill(skillList[i].mSkillID);
			}
		}
	}

	/// <summary>
	/// The stats of another player's character as its preset shows them.
	/// </summary>
	public static CharacterProperty GetOtherUserCharProp(OtherUserPresetInfo presetInfo)
	{
		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(presetInfo.mCharID);
		if (pcData == null)
		{
			return null;
		}
		CharacterProperty charProp = new CharacterProperty(pcData, presetInfo.mLevel);
		List<EquipItem_Client> equipList = new List<EquipItem_Client>();
		for (int i = 0; i < presetInfo.mListEquip.Count; i++)
		{
			EquipItemData data = Singleton<DataMgr>.Inst.GetEquipItemData(presetInfo.mListEquip[i].mID);
			if (data != null)
			{
				equipList.Add(new EquipItem_Client { ItemInfo = presetInfo.mListEquip[i], ItemData = data });
			}
		}
		ApplyEquippedItemsToCharProp(charProp, presetInfo.mMaskID, presetInfo.mCostumeID, equipList, presetInfo.mListSkill);
		return charProp;
	}

	/// <summary>
	/// Asks the server for the player's preset; null when it cannot be had.
	/// </summary>
	public static CharacterProperty GetOtherUserCharProp(long userIdx)
	{
		Res_General_GetOtherUserInfo res = NetModule.General_GetOtherUserInfo(userIdx);
		if (res == null || res.mResult != 0 || res.mOtherUserInfo == null)
		{
			return null;
		}
		return GetOtherUserCharProp(res.mOtherUserInfo);
	}
	#endregion
}
