using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// A piece of equipment: the server's ItemInfo_Equip joined with its EquipItemData row (one row per
/// enhance level). It is worn while the active mask holds it in one of its slots.
/// </summary>
public class EquipItem_Client : BaseItem_Client
{
	public ItemInfo_Equip ItemInfo;
	public EquipItemData ItemData;

	public override int MaxStarGrade { get { return ItemData.StarGrade_Max; } }

	/// <summary>
	/// The table's cap, raised by every reinforcement the item has had.
	/// </summary>
	public override int EnhanceMaxLevel { get { return ItemData.UpgradeLevel_Max + ItemInfo.mAddReinforce; } }

	/// <summary>
	/// The cap of transcendence, the enhancement past EnhanceMaxLevel: UltimateUpgradeLevel_Max
	/// levels more (10 + 5 gives 15, as UIItemAbilityList counts it).
	/// </summary>
	public int OverEnhanceMaxLevel { get { return EnhanceMaxLevel + ItemData.UltimateUpgradeLevel_Max; } }

	public override byte IsLock
	{
		get { return ItemInfo.mLock; }
		set { ItemInfo.mLock = value; }
	}

	public override bool IsSell { get { return ItemData.IsSell; } }

	public override int ItemID
	{
		get { return ItemData.Index; }
		set { ItemInfo.mID = value; }
	}

	public override long ItemIdx
	{
		get { return ItemInfo.mIdx; }
		set { ItemInfo.mIdx = value; }
	}

	public override ItemType ItemType { get { return (ItemType)ItemData.ItemType; } }

	public override short ItemCnt
	{
		get { return ItemInfo.mCnt; }
		set { ItemInfo.mCnt = value; }
	}

	public override int SellingPrice { get { return ItemData.SellingGold; } }

	public override string ResourceName { get { return ItemData.ResourceName; } }

	public override string Name { get { return Singleton<DataMgr>.Inst.GetStringNameData(ItemData.StringIndex); } }

	public override int BaseCP { get { return ItemData.EquipCP; } }

	/// <summary>
	/// The item's own CP plus the CP of the jewels set in its sockets.
	/// </summary>
	public override int CP
	{
		get
		{
			if (_cp == -1)
			{
				_cp = BaseCP;
				ItemMgr itemMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();
				for (int i = 0; i < ItemInfo.mlistSocketIdx.Count; i++)
				{
					JewelItem_Client jewel = itemMgr.GetJewelItemByItemIdx(ItemInfo.mlistSocketIdx[i]);
					if (jewel != null)
					{
						_cp += jewel.CP;
					}
				}
			}
			return _cp;
		}
		set { _cp = value; }
	}

	/// <summary>
	/// The mask the equipment is made for.
	/// </summary>
	public override int MaskID { get { return ItemData.MaskIndex; } }

	public ABILITY MainAbilityType { get { return ItemData.MainAbility_Type; } }

	/// <summary>
	/// The main ability at this enhance level, before any reforge growth is added.
	/// </summary>
	public float MainAbilityValueWithoutReforge { get { return ItemData.StructMainAbilityGroup[0].MainAbility_Value; } }

	/// <summary>
	/// True when the main ability reaches the top of the range the table allows for it.
	/// </summary>
	public bool IsGoodMainAbility { get { return MainAbilityValueWithoutReforge >= ItemData.MainAbility_Value_Max; } }

	public bool IsEquipped
	{
		get { return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquippedItemClientBy(ItemData.MinorParts) == this; }
	}
}
