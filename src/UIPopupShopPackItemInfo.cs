/*
 * Lists the contents of a shop package in a recycled drag panel. Init loads the package by the ID
 * in paramList[0], counts the entries whose ProductType is not None, and gives that count to the
 * panel. The panel calls delegateShopItemInfo for each row. Each row picks an atlas, a sprite and
 * a name text by product type and passes them to a UIShopItemSimpleInfo.
 */
using UnityEngine;
using System;

public class UIPopupShopPackItemInfo : BasePopup
{
    [SerializeField]
    UIDraggableRecyclePanel _dragPanelShopItemList;

    /// <summary>
    /// Number of non-None product entries; it sets the row count and is the upper bound for row
    /// indices.
    /// </summary>
    int _count;
    ShopPackageData _shopPackageData;

    public override bool Init(params object[] paramList)
    {
        // ret comes from the base Init and is returned unless the package lookup fails.
        bool ret = base.Init(paramList);

        // 패키지 ID
        int shopPackageIndex = (int)paramList[0];

        // 패키지 데이터 가져오기
        _shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(shopPackageIndex);
        if (_shopPackageData == null)
            return false;

        // 패키지 상품목록 가져오기
        _count = 0;
        // Entries with ProductType None are not counted, so Ruby, Gold and None give the panel 2
        // rows.
        for (int i = 0; i < _shopPackageData.StructPRODUCTGROUP.Length; ++i)
        {
            if (_shopPackageData.StructPRODUCTGROUP[i].ProductType == ProductType.None)
                continue;
            _count++;
        }

        // 드래그 목록 갱신하기
        _dragPanelShopItemList.Init(_count, delegateShopItemInfo);
        
        return ret;
    }

    /// <summary>
    /// Row callback for the drag panel; index is the row position and is checked against _count
    /// before the product array is read.
    /// </summary>
    void delegateShopItemInfo(UIListItem item, int index)
    {
        // Hidden first so that a recycled row stays hidden when the range check, the component
        // lookup or Init below fails.
        item.Target.SetActive(false);
        if (index < 0 || index >= _count)
            return;

        UIShopItemSimpleInfo itemInfoComp = item.Target.GetComponent<UIShopItemSimpleInfo>();
        if (itemInfoComp == null)
            return;

        switch (_shopPackageData.StructPRODUCTGROUP[index].ProductType)
        {
        case ProductType.Ruby:
            // The label is the type name text, a space, and the amount with thousands separators,
            // so an amount of 5000 ends in " 5,000".
            if (itemInfoComp.Init("icon", "icon_ruby", Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(102251), " ", _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))) == false)
                return;
            break;
        case ProductType.Gold:
            if (itemInfoComp.Init("icon", "icon_gold", Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(102252), " ", _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))) == false)
                return;
            break;
        case ProductType.ActionPoint:
            if (itemInfoComp.Init("icon", "icon_wing", Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(120002), " ", _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))) == false)
                return;
            break;
        case ProductType.Item:
            {
                // Item entries get their kind from the item index; GOODS and MATERIAL rows take
                // the atlas, sprite and name from their own item data.
                ITEMTYPE itemType = GlobalFunction.GetItemType(_shopPackageData.StructPRODUCTGROUP[index].Index);
                switch (itemType)
                {
                case ITEMTYPE.GOODS:
                    {
                        GoodsItemData data = Singleton<DataMgr>.Inst.GetGoodsItemData(_shopPackageData.StructPRODUCTGROUP[index].Index);
                        if (data != null)
                        {
                            if (itemInfoComp.Init(data.AtlasName, data.ResourceName, Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex), " ", _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))) == false)
                                return;
                        }
                        break;
                    }
                case ITEMTYPE.MATERIAL:
                    {
                        MaterialItemData data = Singleton<DataMgr>.Inst.GetMaterialItemData(_shopPackageData.StructPRODUCTGROUP[index].Index);
                        if (data != null)
                        {
                            if (itemInfoComp.Init(data.AtlasName, data.ResourceName, Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex), " ", _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))) == false)
                                return;
                        }
                        break;
                    }
                }
                break;
            }
        case ProductType.Gacha:
            {
                // Gacha entries are read as goods item data through the same index.
                GoodsItemData data = Singleton<DataMgr>.Inst.GetGoodsItemData(_shopPackageData.StructPRODUCTGROUP[index].Index);
                if (data != null)
                {
                    if (itemInfoComp.Init(data.AtlasName, data.ResourceName, Text.Str(Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex), " ", _shopPackageData.StructPRODUCTGROUP[index].Amount.ToString("#,0"))) == false)
                        return;
                }
                break;
            }
        }
        // Reached by every path that leaves the switch without returning.
        item.Target.SetActive(true);
    }
}
