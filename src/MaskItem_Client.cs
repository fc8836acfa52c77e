using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// A mask of the mask list: its MaskItemData row (one row per enhance level), its album row
/// (MaskData) and, when the player owns it, the server's MaskInfo with the equipment set in its
/// slots. A mask the player does not own has no Info and is locked.
/// </summary>
public class MaskItem_Client : BaseItem_Client
{
	public MaskItemData ItemData;
	public MaskData Data;
	public MaskInfo Info;

	/// <summary>
	/// The owned count of the piece this mask is upgraded with, kept here for the list cells; -1 for
	/// another player's mask.
	/// </summary>
	public int MaskPieceCount;

	/// <summary>
	/// The mask id the server knows, which changes with each upgrade.
	/// </summary>
	public override int MaskID
	{
		get { return (Info != null) ? Info.mMaskID : _maskID; }
		set
		{
			_maskID = value;
			if (Info != null)
			{
				Info.mMaskID = value;
			}
		}
	}

	/// <summary>
	/// The upgrade grade, which picks the skin the mask unlocks.
	/// </summary>
	public int StarGrade { get { return EnhanceLevel; } }

	public new bool IsLock { get { return Info == null; } }

	/// <summary>
	/// A preset takes only an owned mask that the active character's class can wear.
	/// </summary>
	public bool IsEnableRegistPreset
	{
		get
		{
			if (IsLock)
			{
				return false;
			}
			CharacterClass charClass = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass;
			return ItemData.Limit_CharacterClass == charClass || ItemData.Limit_CharacterClass == CharacterClass.Common;
		}
	}

	public override int EnhanceMaxLevel { get { return ItemData.EnhanceLV_Max; } }

	public override int ItemID
	{
		get { return ItemData.Index; }
		set { MaskID = value; }
	}

	public override ItemType ItemType { get { return ItemType.Mask; } }

	public override string ResourceName { get { return ItemData.ResourceName; } }

	public override string Name { get { return Singleton<DataMgr>.Inst.GetStringNameData(ItemData.StringIndex); } }

	/// <summary>
	/// The CP of the equipment set in the mask's slots.
	/// </summary>
	public override int CP
	{
		get
		{
			if (_cp == -1)
			{
				_cp = 0;
				if (Info != null)
				{
					ItemMgr itemMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr();
					for (int i = 0; i < Info.mEquipIdx.Length; i++)
					{
						EquipItem_Client equip = itemMgr.GetEquipItemByItemIdx(Info.mEquipIdx[i]);
						if (equip != null)
						{
							_cp += equip.CP;
						}
					}
				}
			}
			return _cp;
		}
		set { _cp = value; }
	}
}
