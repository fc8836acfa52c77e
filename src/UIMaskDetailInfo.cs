/*
 * Shows a mask's details: its icon, star-grade frame, skin preview, name, the equipment in each of
 * its slots and the passive skill unlocked at its grade. One Init takes an owned mask item and
 * uses that item's grade and CP. The other takes a mask table ID, derives the grade from the
 * lowest star grade among the given equipment and totals the CP from the slot equipment. Both fill
 * the slot icons through setEquipItems, which remembers each slot's equipment ID so that slot
 * clicks can report it to the optional selection callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMaskDetailInfo : MonoBehaviour
{
	[SerializeField]
	private ManneguinChar _skinPreviewChar;
	[SerializeField]
	private UISprite _maskStarGrade;
	[SerializeField]
	private UISprite _maskImage;
	[SerializeField]
	private UILabel _maskName;
	[SerializeField]
	private UILabel _maskMetaInfo;
	[SerializeField]
	private UIGameItemIconInfo[] _equipItemsPerMask;

	[SerializeField]
	private bool _showPassiveSkills = false;
	[SerializeField]
	private UISprite _maskPassiveSkillIcon;
	[SerializeField]
	private UILabel _maskPassiveSkillName;

	/// <summary>
	/// Equipment ID shown in each active slot, in slot order. setEquipItems rebuilds it and
	/// setSelectedItem reads it.
	/// </summary>
	private List<int> _equipIdListInSlot;

	private DelegateSelectEquipment _delegateSelectEquipment;

	public void Init(MaskItem_Client maskItemClient, List<int> equipItemIdList, DelegateSelectEquipment delegateSelectEquipment = null)
	{
		_delegateSelectEquipment = delegateSelectEquipment;

		// Without mask data the details are hidden, the frame falls back to the plain background
		// and the CP shows 0.
		if (maskItemClient.Data == null)
		{
			showInfo(false);
			_maskStarGrade.spriteName = "icon_bg";
			_maskMetaInfo.text = "0";
			return;
		}

		showInfo(true);
		GameUIMgr.Inst.SetItemIcon(maskItemClient.Data.IconName, ref _maskImage);
		// Grade 0 uses the plain background; otherwise the grade is appended, so grade 3 gives
		// icon_bg_3.
		_maskStarGrade.spriteName = maskItemClient.StarGrade == 0 ? "icon_bg" : "icon_bg" + "_" + maskItemClient.StarGrade;
		_skinPreviewChar.InitData(maskItemClient.Data.Limit_CharacterClass, maskItemClient.Data.Index, maskItemClient.StarGrade);
		_skinPreviewChar.Show(true);

		setEquipItems(maskItemClient.Data, equipItemIdList);

		_maskName.text = Singleton<DataMgr>.Inst.GetStringNameData(maskItemClient.Data.StringIndex);
		// This overload shows the item's own CP, while the ID overload shows the slot equipment
		// total.
		_maskMetaInfo.text = maskItemClient.CP.ToString();

		showMaskSkillInfo(maskItemClient.Data, maskItemClient.StarGrade);
	}

	public void Init(int maskId, List<int> equipItemIdList, DelegateSelectEquipment delegateSelectEquipment = null)
	{
		_delegateSelectEquipment = delegateSelectEquipment;

		MaskData maskData = Singleton<DataMgr>.Inst.GetMaskData(maskId);
		if (maskData == null)
		{
			showInfo(false);
			_maskStarGrade.spriteName = "icon_bg";
			_maskMetaInfo.text = "0";
			return;
		}

		showInfo(true);

		// Starting above any grade lets the loop keep the lowest, so grades 4, 2 and 5 give 2. An
		// empty list for a mask with zero slots leaves 99.
		int gradeStar = 99;
		EquipItemData eqData = null;

		// 장착 가능한 슬롯 개수보다 장리할 장비의 개수가 적을 경우
		if (equipItemIdList.Count < maskData.NoofSlot)
		{
			gradeStar = 0;
		}
		else
		{
			for (int i = 0; i < equipItemIdList.Count; i++)
			{
				eqData = Singleton<DataMgr>.Inst.GetEquipItemData(equipItemIdList[i]);
				
				// 장착되지 않은 슬롯이 있을 경우
				if (eqData == null)
				{
					gradeStar = 0;
					break;
				}
				
				if (gradeStar > eqData.StarGrade)
				{
					gradeStar = eqData.StarGrade;
				}
			}
		}

		GameUIMgr.Inst.SetItemIcon(maskData.IconName, ref _maskImage);
		_maskStarGrade.spriteName = gradeStar == 0 ? "icon_bg" : "icon_bg" + "_" + gradeStar;
		_skinPreviewChar.InitData(maskData.Limit_CharacterClass, maskData.Index, gradeStar);
		_skinPreviewChar.Show(true);

		int equipItemsCP = setEquipItems(maskData, equipItemIdList);

		_maskName.text = Singleton<DataMgr>.Inst.GetStringNameData(maskData.StringIndex);
		_maskMetaInfo.text = equipItemsCP.ToString();

		showMaskSkillInfo(maskData, gradeStar);
	}

	private int setEquipItems(MaskData maskData, List<int> equipItemIdList)
	{
		EquipItemData eqData = null;
		int cp = 0;
		
		// The list is reused and cleared, so it reflects only the latest Init.
		if (_equipIdListInSlot == null)
		{
			_equipIdListInSlot = new List<int>();
		}
		else
		{
			_equipIdListInSlot.Clear();
		}
		
		// _equipItemsPerMask must have at least NoofSlot entries; the extra entries are hidden
		// after this loop.
		for (int i = 0; i < maskData.NoofSlot; i++)
		{
			_equipItemsPerMask[i].gameObject.SetActive(true);
			
			int equipItemId = 0;
			// Slots without a fixed equipment index keep ID 0.
			if (maskData.StructSlotGroup[i].Slot_EquipmentIndex > 0)
			{
				// 장착할 장비 종류는 정해져 있으나 Idx의 뒷부분(별등급, 레벨)은 선택적이므로
				// 앞부분 5자리(타입(2), 장비idx(2), 슬롯idx(1))을 비교한다.
				equipItemId = equipItemIdList.Find(item => {
					// For example, 123456789 / 10000 is 12345, so any ID sharing those leading
					// digits matches. List.Find returns 0 when nothing matches.
					return item / 10000 == maskData.StructSlotGroup[i].Slot_EquipmentIndex / 10000;
				});

				// 장비를 착용하지 않는 경우 idx는 0이다.
				if (equipItemId <= 0)
				{
					// An unmatched slot shows the slot's own equipment, and that equipment's CP is
					// added to the total.
					equipItemId = maskData.StructSlotGroup[i].Slot_EquipmentIndex;
				}
			}
			_equipIdListInSlot.Add(equipItemId);
			_equipItemsPerMask[i].InitByDataID(gameObject, equipItemId, true, true);
			
			eqData = Singleton<DataMgr>.Inst.GetEquipItemData(equipItemId);
			if (eqData != null)
			{
				cp += eqData.EquipCP;
			}
		}

		for (int i = maskData.NoofSlot; i < _equipItemsPerMask.Length; i++)
		{
			_equipItemsPerMask[i].gameObject.SetActive(false);				
		}

		return cp;
	}

	private void showInfo(bool show)
	{
		// Only the main visuals are toggled; the star frame and skin preview are left as they are.
		NGUITools.SetActive(_maskImage.gameObject, show);
		NGUITools.SetActive(_maskName.gameObject, show);
		
		for (int i = 0; i < _equipItemsPerMask.Length; i++)
		{
			_equipItemsPerMask[i].gameObject.SetActive(show);
		}

		if (_maskPassiveSkillIcon != null)
		{
			NGUITools.SetActive(_maskPassiveSkillIcon.gameObject, show);
		}
		
		if (_maskPassiveSkillName != null)
		{
			NGUITools.SetActive(_maskPassiveSkillName.gameObject, show);
		}
	}

	private void showMaskSkillInfo(MaskData maskData, int starGrade)
	{
		PassiveSkillData psData = null;
		// Grade n reads Reward_UnlockSkill_Index[n-1]. Grade 0, or any grade past the array such
		// as 99, shows no skill.
		if (starGrade > 0 && starGrade <= maskData.Reward_UnlockSkill_Index.Length)
		{
			psData = Singleton<DataMgr>.Inst.GetPassiveSkillData(maskData.Reward_UnlockSkill_Index[starGrade - 1]);
		}

		if (_maskPassiveSkillIcon != null)
		{
			NGUITools.SetActive(_maskPassiveSkillIcon.gameObject, psData != null);
		}
		
		if (_maskPassiveSkillName != null)
		{
			NGUITools.SetActive(_maskPassiveSkillName.gameObject, psData != null);
		}
		
		if (psData != null)
		{
			if (_maskPassiveSkillIcon != null)
			{
				_maskPassiveSkillIcon.spriteName = psData.ResourceName;
			}
			
			if (_maskPassiveSkillName != null)
			{
				_maskPassiveSkillName.text = Singleton<DataMgr>.Inst.GetStringNameData(psData.StringIndex);
			}
		}
	}

	#region Slot Selected
	public void OnClick_EquipSlot_0()
	{
		setSelectedItem(0);
	}
	
	public void OnClick_EquipSlot_1()
	{
		setSelectedItem(1);
	}
	
	public void OnClick_EquipSlot_2()
	{
		setSelectedItem(2);
	}
	
	public void OnClick_EquipSlot_3()
	{
		setSelectedItem(3);
	}
	
	public void OnClick_EquipSlot_4()
	{
		setSelectedItem(4);
	}
	
	public void OnClick_EquipSlot_5()
	{
		setSelectedItem(5);
	}
	
	public void OnClick_EquipSlot_6()
	{
		setSelectedItem(6);
	}

	public void OnClick_EquipSlot_7()
	{
		setSelectedItem(7);
	}

	private void setSelectedItem(int index)
	{
		// Only the NoofSlot active slots have an entry in _equipIdListInSlot to report.
		if (index < 0 || index >= _equipItemsPerMask.Length)
			return;

		if (_delegateSelectEquipment != null)
		{
			_delegateSelectEquipment(_equipIdListInSlot[index]);
		}
		
		for (int i = 0; i < _equipItemsPerMask.Length; i++)
		{
			if (_equipItemsPerMask[i] != null)
			{
				// Highlights the clicked slot and clears the others.
				_equipItemsPerMask[i].SetItemSelected(i == index);
			}
		}
	}
	#endregion // Slot Selected
	
	/// <summary>
	/// Receives the equipment ID remembered for the clicked slot.
	/// </summary>
	public delegate void DelegateSelectEquipment(int equipItemId);	
}
