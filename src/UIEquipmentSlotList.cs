/*
 * Drives eight UIEquipmentSlot children, one for each MINORPARTS value from WEAPON up to END, plus
 * a character body sprite. Init fills the slots from a caller-supplied list in part order and
 * marks them as not the user's own. InitByInven asks the user's item manager for the item equipped
 * in each part and marks those items as owned. Both methods then call UpdateSetBadge and set the
 * body sprite for the class. UpdateSetBadge groups slots by set index and badges qualifying set
 * pieces with one color per group. getEquipmentSlotByParts maps each part to its slot field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 리스트 슬롯의 집합, 착용 장비 및 인벤확장 연출용 리스트
/// </summary>
public class UIEquipmentSlotList : MonoBehaviour
{
	[SerializeField] private UISprite _sprCharBody;
	[SerializeField] private UIEquipmentSlot _slotWeapon;
	[SerializeField] private UIEquipmentSlot _slotHead;
	[SerializeField] private UIEquipmentSlot _slotChest;
	[SerializeField] private UIEquipmentSlot _slotLeg;
	[SerializeField] private UIEquipmentSlot _slotFoot;
	[SerializeField] private UIEquipmentSlot _slotRing;
	[SerializeField] private UIEquipmentSlot _slotEarring;
	[SerializeField] private UIEquipmentSlot _slotNecklace;
	/// <summary>
	/// Badge colors are handed out one per set group in dictionary enumeration order. Groups past
	/// the end of the list reuse the last color.
	/// </summary>
	[SerializeField] private List<Color> _listSetColor;


	void OnDestroy()
	{
		_sprCharBody = null;
		_slotWeapon = null;
		_slotHead = null;
		_slotChest = null;
		_slotLeg = null;
		_slotFoot = null;
		_slotRing = null;
		_slotEarring = null;
		_slotNecklace = null;
		_listSetColor = null;
	}


	public void Init(List<EquipItem_Client> equips, CharacterClass charClass = CharacterClass.Lambast, UIEquipmentSlot.EquipSlotClickDelegate dele = null)
	{
		UIEquipmentSlot uiSlot = null;

		// Every slot is reset to empty first, so parts with no entry in equips keep their
		// placeholder icon.
		for (int i = 0; i < (int) MINORPARTS.END; i++)
		{
			uiSlot = getEquipmentSlotByParts((MINORPARTS) i);
			uiSlot.InitAsEmpty((MINORPARTS) i, dele);
		}

		// equips[i] goes to the part whose enum value is i, so the list must be ordered by part. A
		// null entry shows the weapon placeholder.
		for (int i = 0; i < equips.Count; i++)
		{
			uiSlot = getEquipmentSlotByParts((MINORPARTS) i);
			uiSlot.Init(equips[i], false, dele);
		}

		UpdateSetBadge();

		SetCharBodyImage(charClass);
	}


	public void InitByInven(CharacterClass charClass = CharacterClass.Lambast, UIEquipmentSlot.EquipSlotClickDelegate dele = null)
	{
		EquipItem_Client itemClient = null;
		UIEquipmentSlot uiSlot = null;

		for (MINORPARTS parts = MINORPARTS.WEAPON; parts < MINORPARTS.END; parts++)
		{
			uiSlot = getEquipmentSlotByParts(parts);
			// Parts without an assigned slot are skipped.
			if (uiSlot == null)
				continue;

			itemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(parts);
			if (itemClient == null)
				uiSlot.InitAsEmpty(parts, dele);
			else
				uiSlot.Init(itemClient, true, dele);
		}

		UpdateSetBadge();

		SetCharBodyImage(charClass);
	}


	/// <summary>
	/// Returns null for END or for any value without a slot field.
	/// </summary>
	private UIEquipmentSlot getEquipmentSlotByParts(MINORPARTS parts)
	{
		switch (parts)
		{
			case MINORPARTS.WEAPON:
				return _slotWeapon;
			case MINORPARTS.HEAD:
				return _slotHead;
			case MINORPARTS.CHEST:
				return _slotChest;
			case MINORPARTS.LEG:
				return _slotLeg;
			case MINORPARTS.FOOT:
				return _slotFoot;
			case MINORPARTS.RING:
				return _slotRing;
			case MINORPARTS.EARRING:
				return _slotEarring;
			case MINORPARTS.NECKLACE:
				return _slotNecklace;
			default:
				return null;
		}
	}


	public void SetCharBodyImage(CharacterClass charClass)
	{
		if (_sprCharBody == null)
		{
			return;
		}

		// Classes other than these three leave the current sprite unchanged.
		switch (charClass)
		{
			case CharacterClass.Lambast:
				_sprCharBody.spriteName = "inven_man";
				break;
			case CharacterClass.Phaedra:
			case CharacterClass.Reaper:
				_sprCharBody.spriteName = "inven_woman";
				break;
		}
	}


	/// <summary>
	/// 착용하고 있는 장비의 점탑 색상을 갱신한다.
	/// </summary>
	public void UpdateSetBadge()
	{
		// With no colors configured, every badge stays as the slot's init left it, which is
		// hidden.
		if (_listSetColor.Count <= 0)
			return;

		// 팔구의 SetIndex로 Slot 리스트를 만들어둔다.
		Dictionary<int, List<UIEquipmentSlot>> dicSets = new Dictionary<int, List<UIEquipmentSlot>>();

		// Empty slots all share key -1, so that group's count grows with the number of empty
		// parts.
		UIEquipmentSlot equipSlot = null;
		for (MINORPARTS parts = MINORPARTS.WEAPON; parts < MINORPARTS.END; parts++)
		{
			equipSlot = getEquipmentSlotByParts(parts);
			if (equipSlot == null)
				continue;

			if (dicSets.ContainsKey(equipSlot.EquipSetIndex) == false)
				dicSets.Add(equipSlot.EquipSetIndex, new List<UIEquipmentSlot>());

			dicSets[equipSlot.EquipSetIndex].Add(equipSlot);
		}

		// 점탑 색상 셋팅
		int index = 0;
		Color badgeColor = Color.white;
		SetData setData = null;
		foreach (KeyValuePair<int, List<UIEquipmentSlot>> set in dicSets)
		{
			// SetData가 있고 셋트 옵션이 있는 경우 점탑의 색상을 변경해준다.
			setData = Singleton<DataMgr>.Inst.GetSetData(set.Key);
			// A slot is badged only when its set has data with at least one ability, its own star
			// grade is above 1, and the group count reaches the first ability's EquipAmount. For
			// example, with EquipAmount 3 and three slots sharing set 5, each of those slots at
			// grade 2 or higher is badged.
			for (int i = 0; i < set.Value.Count; i++)
			{
				equipSlot = set.Value[i];

				// 별단계가 2이상의 셋트 아이템인 경우 점탑 표시
				if (setData == null || setData.StructSETABILITY.Length <= 0 || equipSlot.StarGrade <= 1)
				{
					equipSlot.ShowSetItemBadge(false, badgeColor);
					continue;
				}

				// 각 셋트 아이템이 모두 장착된 경우 점탑 표시
				if (dicSets.ContainsKey(setData.Index) == false)
				{
					equipSlot.ShowSetItemBadge(false, badgeColor);
					continue;
				}
				if (dicSets[setData.Index].Count < setData.StructSETABILITY[0].EquipAmount)
				{
					equipSlot.ShowSetItemBadge(false, badgeColor);
					continue;
				}

				// With three colors, the first two groups get colors 0 and 1, and every later
				// group gets color 2.
				if (index < _listSetColor.Count - 1)
				{
					badgeColor = _listSetColor[index];
				}
				else
				{
					badgeColor = _listSetColor[_listSetColor.Count - 1];
				}

				equipSlot.ShowSetItemBadge(true, badgeColor);
			}

			// The index advances once per group, whether or not any slot in it was badged, so the
			// -1 group of empty slots also uses up a color position.
			index++;
		}
	}


	public void PlayEquipEffect(MINORPARTS minorParts)
	{
		// Parts without a slot are ignored.
		UIEquipmentSlot equipSlot = getEquipmentSlotByParts(minorParts);
		if (equipSlot != null)
			equipSlot.PlayEquipEffect();
	}
}
