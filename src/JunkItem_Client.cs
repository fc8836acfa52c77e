/*
 * Exposes a junk item through the common item interface. Instance values such as idx and count
 * live in ItemInfo. Sellability, price, resource and name come from ItemData, with the name looked
 * up in DataMgr by string index.
 */
using UnityEngine;
using masquerade_netmodule;

public class JunkItem_Client : BaseItem_Client
{
	public ItemInfo ItemInfo;
	public JunkItemData ItemData;

	public override bool IsSell { get { return ItemData.IsSell; } }
	
	public override int ItemID
	{
        get { return ItemData.Index; }
        // Setting ItemID writes ItemInfo.mID, but reading it returns ItemData.Index.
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
