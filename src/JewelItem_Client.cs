/*
 * Presents a jewel through the common item interface. It combines per-instance state held in
 * ItemInfo (lock, id, idx, count) with table data in ItemData (limits, price, resource, name and
 * power).
 */
using UnityEngine;
using masquerade_netmodule;

public class JewelItem_Client : BaseItem_Client
{
	public ItemInfo_Jewel ItemInfo;
	public JewelItemData ItemData;

	/// <summary>
	/// The star grade cap is fixed at 6 rather than read from the table.
	/// </summary>
	public override int MaxStarGrade { get { return 6; } }

	public override int EnhanceMaxLevel { get { return ItemData.UpgradeLevel_Max; } }
		
	public override byte IsLock
	{
		get { return ItemInfo.mLock; }
		set { ItemInfo.mLock = value; } 
	}

	public override bool IsSell { get { return ItemData.IsSell; } }

	public override int ItemID
    {
        get { return  ItemData.Index; }
        // The getter reports the table index, while the setter writes ItemInfo.mID, so a value set
        // here is not read back by the getter.
        set { ItemInfo.mID = value; }
    }

    public override long ItemIdx
    {
        get { return ItemInfo.mIdx ; }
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

	public override int BaseCP { get { return ItemData.JewelCP; } }

	/// <summary>
	/// Both BaseCP and CP return the table's JewelCP with no adjustment.
	/// </summary>
	public override int CP { get { return ItemData.JewelCP;} }
}
