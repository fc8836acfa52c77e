using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The abilities a character carries on top of its class stats: the sums, per ability, of what its
/// mask, costume, equipment (with the jewels in their sockets) and passive skills give. Abilities
/// are kept by their number, which ABILITY and Ability share where they mean the same.
/// </summary>
public class AbilityMgr
{
	private Dictionary<int, float> _abilities = new Dictionary<int, float>();

	public float INC_RESISTCC { get { return GetAbility((int)ABILITY.INC_RESISTCC); } }
	public float INC_PVPATTACK { get { return GetAbility((int)ABILITY.INC_PVPATTACK); } }
	public float INC_BOSSATTACK { get { return GetAbility((int)ABILITY.INC_BOSSATTACK); } }
	public float INC_CORPSATTACK { get { return GetAbility((int)ABILITY.INC_CORPSATTACK); } }

	/// <summary>
	/// The summed value of an ability; 0 when nothing gives it.
	/// </summary>
	public float GetAbility(int ability)
	{
		float value;
		return _abilities.TryGetValue(ability, out value) ? value : 0f;
	}

	public void AddAbility(int ability, float value)
	{
		if (ability == 0)
		{
			return;
		}
		_abilities[ability] = GetAbility(ability) + value;
	}

	public void ResetAbilityList()
	{
		_abilities.Clear();
	}

	/// <summary>
	/// Adds (or, with add false, takes away) the main and sub abilities of the mask with this id.
	/// </summary>
	public void AddMaskAbility(int maskID, bool add)
	{
		MaskItemData data = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if (data == null)
		{
			return;
		}
		float sign = add ? 1f : -1f;
		for (int i = 0; i < data.StructMAINABILITYGROUP.Length; i++)
		{
			AddAbility((int)data.StructMAINABILITYGROUP[i].MainAbility_Type, sign * data.StructMAINABILITYGROUP[i].MainAbility_Value);
		}
		AddAbility((int)data.StructSUBABILITYGROUP.SubAbility_Type, sign * data.StructSUBABILITYGROUP.SubAbility_Value);
	}

	/// <summary>
	/// Adds (or, with add false, takes away) the abilities of the costume with this id.
	/// </summary>
	public void AddCostumeAbility(int costumeID, bool add)
	{
		CostumeData data = Singleton<DataMgr>.Inst.GetCostumeData(costumeID);
		if (data == null)
		{
			return;
		}
		float sign = add ? 1f : -1f;
		for (int i = 0; i < data.StructMAINABILITYGROUP.Length; i++)
		{
			AddAbility((int)data.StructMAINABILITYGROUP[i].MainAbility_Type, sign * data.StructMAINABILITYGROUP[i].MainAbility_Value);
		}
		for (int i = 0; i < data.StructSUBABILITYGROUP.Length; i++)
		{
			AddAbility((int)data.StructSUBABILITYGROUP[i].SubAbility_Type, sign * data.StructSUBABILITYGROUP[i].SubAbility_Value);
		}
	}

	/// <summary>
	/// Adds the mask and the equipment set in its slots.
	/// </summary>
	public void ApplyMaskItem(MaskItem_Client mask)
	{
		AddMaskAbility(mask.ItemID, true);
		if (mask.Info == null)
		{
			return;
		}
		ItemMgr itemMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();
		for (int i = 0; i < mask.Info.mEquipIdx.Length; i++)
		{
			EquipItem_Client equip = itemMgr.GetEquipItemByItemIdx(mask.Info.mEquipIdx[i]);
			if (equip != null)
			{
				AddEquipItem(equip, itemMgr);
			}
		}
	}

	/// <summary>
	/// Adds a piece of equipment: its main abilities (the first grown by its reforge step), its
	/// special and sub abilities, and the main ability of each jewel set in it that itemMgr holds.
	/// </summary>
	public void AddEquipItem(EquipItem_Client equip, ItemMgr itemMgr)
	{
		EquipItemData data = equip.ItemData;
		ReforgeData reforge = Singleton<DataMgr>.Inst.GetReforgeData(equip.ItemInfo.mReforgeID);
		for (int i = 0; i < data.StructMainAbilityGroup.Length; i++)
		{
			float growth = (i == 0 && reforge != null) ? reforge.Reforge_Growth : 0f;
			AddAbility((int)data.StructMainAbilityGroup[i].MainAbility_Type, data.StructMainAbilityGroup[i].MainAbility_Value + growth);
		}
		AddAbility((int)data.StructSpecialAbilityGroup.SpecialAbility_Type, data.StructSpecialAbilityGroup.SpecialAbility_Value);
		for (int i = 0; i < equip.ItemInfo.mlistSubAbility.Count; i++)
		{
			SubAbilityData sub = Singleton<DataMgr>.Inst.GetSubAbilityData(equip.ItemInfo.mlistSubAbility[i].subAbilityID);
			if (sub != null)
			{
				AddAbility((int)sub.StructAbilityGroup.Ability_Type, equip.ItemInfo.mlistSubAbility[i].ability_value);
			}
		}
		for (int i = 0; itemMgr != null && i < equip.ItemInfo.mlistSocketIdx.Count; i++)
		{
			JewelItem_Client jewel = itemMgr.GetJewelItemByItemIdx(equip.ItemInfo.mlistSocketIdx[i]);
			if (jewel != null)
			{
				AddAbility((int)jewel.ItemData.StructMainAbilityGroup.MainAbility_Type, jewel.ItemData.StructMainAbilityGroup.MainAbility_Value);
			}
		}
	}

	/// <summary>
	/// Adds the abilities of a passive skill; an id that is no passive skill adds nothing.
	/// </summary>
	public void AddPassiveSkill(int skillID)
	{
		PassiveSkillData data = Singleton<DataMgr>.Inst.GetPassiveSkillData(skillID);
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < data.StructABILITYGROUP.Length; i++)
		{
			float[] args = data.StructABILITYGROUP[i].Ability_Arg;
			AddAbility((int)data.StructABILITYGROUP[i].Ability_Type, (args != null && args.Length > 0) ? args[0] : 0f);
		}
	}
}
