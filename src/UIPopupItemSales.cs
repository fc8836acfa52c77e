/*
 * Shows a sell popup for one inventory item and sends the sale to the server. Init takes the item
 * from paramList[0] and, by its ItemType, fills one of three layouts: a single equipment item, a
 * single jewel, or a counted stack whose quantity the user edits. The input and toggle handlers
 * keep two cost parts, _costNormal and _costBelowStar, and show their sum. The below-star toggle
 * also stores the list of extra items it picked. OnClick_Sell turns the base item plus those
 * stored lists into SellItem entries and calls NetModule.Item_Sell. On success it applies gold,
 * item version and material changes from the reply, refreshes the inventory popup and closes this
 * popup and the detail popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour/NGUI/UIPopupSystem/UIPopupItemSales
/// UIPopupItemSales
/// </summary>
public class UIPopupItemSales : BasePopup
{
    [SerializeField]
    GameObject			_goEquipJewelItem;      // 장비.보석 아이템 그룹 
    [SerializeField]
    GameObject			_grpEquipInfo;         	// 장착 아이템의 부가 정보
    [SerializeField]
    GameObject			_grpJewelInfo;          // 보석 아이템의 무가 정보
    [SerializeField]
    UIGameItemIconInfo	_equipjewelItemIconInfo;// 장비.보석 아이템 아이콘
    [SerializeField]
    UILabel 			_equipItemName; 	    // 장퀀 아이템 이름
    [SerializeField]
    UISprite 			_sprMask;		        // 가면
    [SerializeField]
    UILabel 			_lblMetaInfo;	        // 장비의 경우 CP 보석의 경우 MT    
    [SerializeField]
    UILabel 			_jewelItemName;      	// 보석 아이템 이름
    [SerializeField]
    GameObject			_grpBelowStar;     	    // 이하성급 선택
    [SerializeField]
    UIToggle			_chkBelowStar;          // 이하성급 선택 체크    
    [SerializeField]
    UILabel 			_lblBelowStar;          // 이하성급 선택 설명
    [SerializeField]
    GameObject			_grpApplyOtherMask;     // 가면 선택  
    [SerializeField]
    UIToggle			_chkApplyOtherMask;     // 가면 선택 체크 
    [SerializeField]
    UILabel 			_lblApplyOtherMask;     // 가면 선택 설명   

    [SerializeField]
    GameObject			_goItem;                // 아이템 그룹 
    [SerializeField]
    UIGameItemIconInfo	_itemIconInfo;          // 아이템 아이콘
    [SerializeField]
    UILabel 			_itemName;              // 아이템 이름
										        
    [SerializeField]
    UILabel 			_curCount;         	    // 현재 보유개 
    [SerializeField]
    UIInput 			_inputCount;     	    // 입력
										        
    [SerializeField]
    UILabel 			_costValue;        	    // 판매 코스트

    /// <summary>
    /// Price of the main item, or for counted items the sell count times the unit price. Only the
    /// show methods and OnChangeInputCount set it.
    /// </summary>
    int _costNormal = 0;                        // 일반
    /// <summary>
    /// Summed SellingPrice of the extra items picked by the below-star toggle. Each toggle handler
    /// resets it to 0 first, and it is only ever added to _costNormal in the displayed text.
    /// </summary>
    int _costBelowStar = 0;                     // 이하성급 선택 체크 

    BaseItem_Client		_baseItemClient;		// 정보 옵젝     
    /// <summary>
    /// Stays null unless the below-star toggle is checked. OnClick_Sell sells every entry in it and
    /// then sets it back to null.
    /// </summary>
    List<EquipItem_Client>	_listEquipItems = null; // 이하성급 장비 리스트
    List<JewelItem_Client>	_listJewelItems = null; // 이하성급 보석 리스트


    /// <summary>
    /// Reused across clicks: created on first sale and cleared before each new request.
    /// </summary>
    List<masquerade_netmodule.SellItem> _selitemList = null;        // 판매 리스트

    /// <summary>
    /// Set while a sale request is being built and sent, so a repeated click returns at once
    /// instead of sending a second request.
    /// </summary>
    bool		_isOnClick_Sell;

    #region MonoBehaviour
    /// <summary>
    /// Drops every serialized reference and empties the stored item lists before setting them to
    /// null.
    /// </summary>
    void OnDestroy()
    {
        _goEquipJewelItem = null; 
        _grpEquipInfo = null;     
        _grpJewelInfo = null;     
        _equipjewelItemIconInfo = null; 
        _equipItemName = null;    
        _sprMask = null;          
        _lblMetaInfo = null;      
        _jewelItemName = null;    
        _grpBelowStar = null;    
        _chkBelowStar = null;     
        _lblBelowStar = null;    
        _grpApplyOtherMask = null;
        _chkApplyOtherMask = null;
        _lblApplyOtherMask = null;
        _goItem = null;
        _itemIconInfo = null;  
        _itemName = null;      
        _curCount = null;      
        _inputCount = null;    
        _costValue = null;

        _baseItemClient = null;

        if (_listEquipItems != null)
        {
            for (int i = 0; i < _listEquipItems.Count; i++)
                _listEquipItems[i] = null;
        }
        _listEquipItems = null;
        if (_listJewelItems != null)
        {
            for (int i = 0; i < _listJewelItems.Count; i++)
                _listJewelItems[i] = null;
        }
        _listJewelItems = null;

        if (_selitemList != null)
        {
            for (int i = 0; i < _selitemList.Count; i++)
                _selitemList[i] = null;
        }
        _selitemList = null;
    }
    #endregion

    #region implement BasePopup
    /// <summary>
    /// Returns false if anything throws after base.Init, such as an empty paramList or a first
    /// parameter that is not a BaseItem_Client. The exception is logged through
    /// CrashReportToolWrapper.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _isFakePage = false;

            _baseItemClient = (BaseItem_Client)paramList[0];

            // Equipment and Jewel use the single-item layout with the below-star option. Every
            // other type falls to the counted layout.
            switch(_baseItemClient.ItemType)
            {
            case ItemType.Equipment:
                showEquipItem();
                break;
            case ItemType.Jewel:
                showJewelItem();
                break;
            default:
                showItem();
                break;
            }

            return true;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    /// <summary>
    /// Pages the close. 팝업 닫히기 전 처리 
    /// </summary>
    public override void OnClosePopup()
    {
        // Unchecks both toggles before closing so the popup opens again with neither selected.
        _chkBelowStar.value = false;
        _chkApplyOtherMask.value = false;

        base.OnClosePopup();
    }
    #endregion

    #region ui

    /// <summary>
    /// Shows the equip item.
    /// </summary>
    void showEquipItem()
    {        
        _goEquipJewelItem.SetActive(true);
        _grpEquipInfo.SetActive(true);
        _grpJewelInfo.SetActive(false);        
        _goItem.SetActive(false);

        EquipItem_Client equipItem = (EquipItem_Client)_baseItemClient;

        // Looks up the mask the equipment belongs to by MaskIndex, and logs an error when no data
        // exists for that index.
        MaskData	maskData = Singleton<DataMgr>.Inst.GetMaskData(equipItem.ItemData.MaskIndex);
        if (maskData == null)
        {
            Debug.LogError("##[Error] 소속된 가면이 없다 : " + equipItem.ItemData.MaskIndex);
        }        
        _sprMask.gameObject.SetActive(true);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _sprMask);

        string textColorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_baseItemClient.ItemType, _baseItemClient.StarLevel);
        // Colors the name by item type and star level and closes the color with "[-]". A positive
        // enhance level is appended, e.g. EnhanceLevel 3 yields "Name +3" inside the color tags;
        // level 0 shows only the name.
        _equipItemName.text = _baseItemClient.EnhanceLevel > 0 ? Text.Str(textColorHex, _baseItemClient.Name, " +", _baseItemClient.EnhanceLevel, @"[-]")
        : Text.Str(textColorHex, _baseItemClient.Name, "[-]");
        _equipjewelItemIconInfo.InitByIID(gameObject, equipItem.ItemIdx, false);
        // "#,0" groups thousands, e.g. 12345 is shown as "12,345". OnChangeInputCount and
        // OnClick_Sell strip those commas before parsing.
        _lblMetaInfo.text = equipItem.CP.ToString("#,0");

        // 이하성급 선택
        _grpBelowStar.SetActive(true);
        _chkBelowStar.value = false;
        // The label text is a format string fetched from the string table, with the item's
        // StarLevel filled in as its argument.
        _lblBelowStar.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109013), _baseItemClient.StarLevel);

        // 가면 선택
        _grpApplyOtherMask.SetActive(true);
        // The other-mask toggle starts disabled and grayed. Only checking the below-star toggle in
        // OnChangeBelowStar enables it.
        _chkApplyOtherMask.enabled = false;
        _chkApplyOtherMask.value = false;
        _lblApplyOtherMask.color = Color.gray;

        // Equipment is sold as one unit, so the base cost is just its SellingPrice.
        _costNormal = equipItem.SellingPrice;
        _costValue.text = equipItem.SellingPrice.ToString("#,0");        
    } // end showEquipItem()

    /// <summary>
    /// Shows the jewel item.
    /// </summary>
    void showJewelItem()
    {
        _goEquipJewelItem.SetActive(true);
        _grpEquipInfo.SetActive(false);
        _grpJewelInfo.SetActive(true);
        _goItem.SetActive(false);

        JewelItem_Client jewelItem = (JewelItem_Client)_baseItemClient;

        // Jewels have no mask, so the mask sprite is hidden. Unlike equipment, the name is not
        // colored, and a positive enhance level is appended as " + N".
        _sprMask.gameObject.SetActive(false);
        if (jewelItem.EnhanceLevel <= 0)
            _jewelItemName.text = jewelItem.Name;
        else
            _jewelItemName.text = Text.Str(jewelItem.Name, " + ", jewelItem.EnhanceLevel);
        _equipjewelItemIconInfo.InitByIID(gameObject, jewelItem.ItemIdx, false);

        // 이하성급 선택
        _grpBelowStar.SetActive(true);
        _chkBelowStar.value = false;
        _lblBelowStar.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109013), _baseItemClient.StarLevel);

        // 가면 선택
        _grpApplyOtherMask.SetActive(false);

        // Jewels also sell as one unit. Their other-mask group is hidden, so only the below-star
        // toggle can add cost.
        _costNormal = jewelItem.SellingPrice; ;
        _costValue.text = jewelItem.SellingPrice.ToString("#,0");
    } // end showJewelItem()

    /// <summary>
    /// Shows the item.
    /// </summary>
    void showItem()
    {
        // Counted layout: the below-star and other-mask groups are hidden, so the stored item
        // lists stay null for these items.
        _goEquipJewelItem.SetActive(false);
        _goItem.SetActive(true);
        _itemIconInfo.InitByIID(gameObject, _baseItemClient.ItemIdx, false);

        _itemName.text = _baseItemClient.Name;
        _grpBelowStar.SetActive(false);
        _grpApplyOtherMask.SetActive(false);

        _curCount.text = _baseItemClient.ItemCnt.ToString("#,0");
        // The input starts at the full owned count, so the default sale is the whole stack, e.g.
        // 25 units at 40 each shows a cost of 1,000.
        _inputCount.value = _baseItemClient.ItemCnt.ToString("#,0");

        _costNormal = _baseItemClient.ItemCnt * _baseItemClient.SellingPrice;
        _costValue.text = _costNormal.ToString("#,0");
    } // end showItem()

    /// <summary>
    /// Raises the change input count event.
    /// 판매코스트 치환
    /// </summary>
    public void OnChangeInputCount()
    {
        // Empty input counts as 0. Otherwise the group commas added by "#,0" are removed before
        // parsing.
        short sellCnt = 0;
        if (!string.IsNullOrEmpty(_inputCount.value))
        {
            string text = _inputCount.value.Replace(",", string.Empty);
            sellCnt = short.Parse(text);
        }

        // 판매 수량제한
        if (sellCnt > _baseItemClient.ItemCnt)
        {
            // Clamps the count to what is owned and writes it back to the input, e.g. owning 10
            // and typing 15 leaves 10 in the field.
            sellCnt = _baseItemClient.ItemCnt;
            _inputCount.value = sellCnt.ToString("#,0");
        }
        // The displayed cost is _costNormal alone, since counted items never get below-star cost.
        _costNormal = sellCnt * _baseItemClient.SellingPrice;

        _costValue.text = _costNormal.ToString("#,0");
    } // end OnChangeInputCount()

    /// <summary>
    /// Raises the change below star event.
    /// 이하성급 체크 참여 
    /// </summary>
    public void OnChangeBelowStar()
    {
        // Reset first so that checking, unchecking and checking again does not add the same prices
        // twice.
        _costBelowStar = 0;

        // 이하성급
        if (_chkBelowStar.value)
        {
            //장비
            if (_baseItemClient.ItemType == ItemType.Equipment)
            {                
                // Asks the item manager for equipment matching the item's MaskID at its StarLevel
                // or below, passing the item's own ItemIdx, and sums their prices.
                _listEquipItems = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemListByMaskAndBelow(_baseItemClient.MaskID, _baseItemClient.StarLevel, _baseItemClient.ItemIdx);
                for (int i = 0; i < _listEquipItems.Count; i++)
                    _costBelowStar += _listEquipItems[i].SellingPrice;
            }
            // 보석
            else if (_baseItemClient.ItemType == ItemType.Jewel)
            {
                _listJewelItems = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemListByBelow(_baseItemClient.StarLevel, _baseItemClient.ItemIdx);
                for (int i = 0; i < _listJewelItems.Count; i++)
                    _costBelowStar += _listJewelItems[i].SellingPrice;
            }

            // Checking enables the other-mask toggle and resets it to unchecked, so the list just
            // built is the same-mask one.
            _chkApplyOtherMask.enabled = true;            
            _chkApplyOtherMask.value = false;
            _lblApplyOtherMask.color = Color.white;
        }
        // 한번 선택 후 선택 해제 상호배타
        else
        {
            // Unchecking drops the lists, so OnClick_Sell then sells only the base item.
            _listEquipItems = null;
            _listJewelItems = null;

           _chkApplyOtherMask.enabled = false;
           _chkApplyOtherMask.value = false;
           _lblApplyOtherMask.color = Color.gray;
        }

        // 아이템 판매 처리 비용
        _costValue.text = (_costNormal + _costBelowStar).ToString("#,0");
    } // end OnChangeBelowStar()

    /// <summary>
    /// Rebuilds the below-star equipment list when the other-mask toggle changes. The mask index
    /// passed is the item's MaskID while unchecked and -1 while checked. Nothing is queried unless
    /// below-star is checked, so the cost falls back to _costNormal alone.
    /// </summary>
    public void OnChangeOtherMask()
    {
        // Reset so that switching the mask option replaces the previous extra cost instead of
        // adding to it.
        _costBelowStar = 0;

        if (_chkBelowStar.value)
        {           
            int maskIdx = -1;
            if (_chkApplyOtherMask.value == false) // 동일 하지 않다면 해당 마스크
                maskIdx = _baseItemClient.MaskID;

            _listEquipItems = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetEquipItemListByMaskAndBelow(maskIdx, _baseItemClient.StarLevel, _baseItemClient.ItemIdx);
            for (int i = 0; i < _listEquipItems.Count; i++)
                _costBelowStar += _listEquipItems[i].SellingPrice;
        }

        // 아이템 판매 처리 비용
        _costValue.text = (_costNormal + _costBelowStar).ToString("#,0");
    }
    #endregion

    #region OnClick
    public void OnClick_Sell() // 판매
    {
        // The flag is cleared when the input fails to parse and right after the server call
        // returns.
        if (_isOnClick_Sell)
            return;

        _isOnClick_Sell = true;

        // Created lazily and cleared so entries from an earlier failed sale are not sent again.
        if (_selitemList == null)
            _selitemList = new List<masquerade_netmodule.SellItem>();
        _selitemList.Clear();

        // 장착 아이템 
        if (_baseItemClient.ItemType == ItemType.Equipment)
        {
            // 이하선택 했을 시
            if (_listEquipItems != null)
            {
                // Each below-star equipment item goes in with count 1. The list is then nulled so
                // a later sale in the same popup does not include them again.
                for (int i = 0; i < _listEquipItems.Count; i++)
                {
                    _selitemList.Add(new masquerade_netmodule.SellItem()
                    {
                        mItemIdx = _listEquipItems[i].ItemIdx
                        , mCount = 1
                    });
                }
                _listEquipItems = null;
            }

            // The base equipment item is appended last, also with count 1.
            _selitemList.Add(new masquerade_netmodule.SellItem()
            {
                mItemIdx = _baseItemClient.ItemIdx
                , mCount = 1
            });
        }
        // 보석 아이템
        else if (_baseItemClient.ItemType == ItemType.Jewel)
        {
            // 이하선택 했을 시
            if (_listJewelItems != null)
            {
                for (int i = 0; i < _listJewelItems.Count; i++)
                {
                    _selitemList.Add(new masquerade_netmodule.SellItem()
                    {
                        mItemIdx = _listJewelItems[i].ItemIdx
                        , mCount = 1
                    });
                }
                _listJewelItems = null;
            }

            _selitemList.Add(new masquerade_netmodule.SellItem()
            {
                mItemIdx = _baseItemClient.ItemIdx
                , mCount = 1
            });
        }
        // 일반 아이템
        else
        {
            // Counted items use the typed quantity with commas removed. Text that does not parse
            // as a short cancels the sale without a request and clears the guard.
            string text = _inputCount.value.Replace(",", string.Empty);
            short sellCnt;
            if (!short.TryParse(text, out sellCnt))
            {
                _isOnClick_Sell = false;
                return;
            }
            _selitemList.Add(new masquerade_netmodule.SellItem()
                             {
                                 mItemIdx = _baseItemClient.ItemIdx
                                 , mCount = sellCnt
                             });
        }

        // A null reply is shown as a disconnect and a nonzero mResult as a server error. Both
        // return early and leave this popup open.
        masquerade_netmodule.Res_Item_Sell res = NetModule.Item_Sell(_selitemList);

        _isOnClick_Sell = false;

        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
            return;
        }
        else if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
            return;
        }

        //판매 결과보고 --------------------
        // 금화
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mGameMoney;

        // 아이템 버전
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = res.mItemVersion;

        // 재료 교환
        for (int i = 0; i < res.mListChangeItem.Count; i++)
        {
            // Applies each item change listed in the reply to the local item manager by index and
            // count.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(res.mListChangeItem[i].mItemIdx, res.mListChangeItem[i].mCount);
        }

        //-------------------------- ui 적용
        if (_baseItemClient.ItemType == ItemType.Equipment) // 장비    
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshNewItemListUI", null);
        else if (_baseItemClient.ItemType == ItemType.Jewel) // 보석
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshNewItemListUI", null);
        else // 일반
        {
            // Counted items refresh both inventory lists, while equipment and jewels refresh only
            // the main item list.
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshNewItemListUI", null);
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup(BASE_POPUP.Inventory, "refreshNewEtcItemListUI", null);
        }

        // 판매 결과팝업 닫기
        MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(this);

        // 상세보기 닫기
        if (_baseItemClient.ItemType == ItemType.Equipment)
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.InvenEquipItemDetailInfo);
        else
            MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup(BASE_POPUP.InvenItemDetailInfo);
    }
    #endregion
}
