using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// A stack of material (power stones, drilling tools, mask pieces, meteor powder): the count and
/// idx come from ItemInfo, the rest from MaterialItemData.
/// </summary>
public class MaterialItem_Client : BaseItem_Client
{
	public ItemInfo ItemInfo;
	public MaterialItemData ItemData;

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
}
