/*
 * Renders one scroll-list row for a jewel, either from the jewel data table by ID or from an owned
 * inventory item by index, and forwards a click to the parent UI. Both init paths resolve a
 * JewelItemData and hand it to commonfunc, which fills the colored name, upgrade suffix, main
 * stat, element icon and highlight; a failed lookup falls back to InitEmpty. After each init at
 * most one of _jewelItemClient and _jewelItemData is set, and OnClick_JewelItem relies on that to
 * tell owned, table-only and empty rows apart. Every serialized widget is null-checked, so a
 * prefab may leave any of them unassigned.
 */
using UnityEngine;

/// <summary>
/// Selectable jewel row that shows name, level, main stat and element and reports the choice to the
/// parent.
/// </summary>
public class UIGameJewelItemSimpleInfo : UIScrollListBase
{
    [SerializeField] private UIGameJewelItemIconInfo    _jewelItemIconInfo  = null;
    [SerializeField] private UILabel                    _jewelItemName      = null;
    [SerializeField] private UILabel                    _jewelItemLevel     = null;
    [SerializeField] private UISprite                   _sprMeta            = null;
    [SerializeField] private UILabel                    _lblMeta            = null;
    [SerializeField] private UISprite                   _sprElement         = null;
    [SerializeField] private UISprite                   _selectImage        = null;

    /// <summary>
    /// Set only by InitByIID; null for table-based and empty rows.
    /// </summary>
    private JewelItem_Client        _jewelItemClient    = null;
    /// <summary>
    /// Set only by InitByDataID; InitByIID leaves it null even though the owned item carries its
    /// own ItemData.
    /// </summary>
    private JewelItemData           _jewelItemData      = null;
    /// <summary>
    /// A single instance is reused for every click, and its fields are overwritten before each
    /// SendMessage.
    /// </summary>
    private GameJewelItemSimpleInfoArg _arg             = new GameJewelItemSimpleInfoArg();

    /// <summary>
    /// Receiver of the selection message, captured on every init, including empty ones.
    /// </summary>
    private GameObject              _parentUI           = null;

    /// <summary>
    /// Clears texts and sprite names instead of deactivating objects, and drops both data
    /// references so later clicks are ignored.
    /// </summary>
    public void InitEmpty(GameObject parentUI)
    {
        _parentUI = parentUI;

        _jewelItemClient = null;
        _jewelItemData = null;

        if (null != _jewelItemIconInfo)
            _jewelItemIconInfo.InitEmpty();

        if (null != _jewelItemName)
            _jewelItemName.text = string.Empty;

        if (null != _jewelItemLevel)
            _jewelItemLevel.text = string.Empty;

        if (null != _sprMeta)
            _sprMeta.spriteName = string.Empty;

        if (null != _lblMeta)
            _lblMeta.text = string.Empty;

        if (null != _sprElement)
            _sprElement.spriteName = string.Empty;

        if (null != _selectImage)
            _selectImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// The select flag only drives the highlight image; clicking the row does not change it.
    /// </summary>
    public void InitByDataID(GameObject parentUI, int jewelItemID, bool select = false)
    {
        _parentUI = parentUI;

        // Cleared first so a reused row keeps no earlier owned item, which would otherwise still
        // open a detail popup on click.
        _jewelItemClient = null;
        _jewelItemData = Singleton<DataMgr>.Inst.GetJewelItemData(jewelItemID);
        if(null == _jewelItemData)
        {
            // An unknown jewel clears the row instead of leaving stale data.
            InitEmpty(parentUI);
            return;
        }

        if (null != _jewelItemIconInfo)
            _jewelItemIconInfo.InitByDataID(parentUI, jewelItemID);

        commonfunc(parentUI, _jewelItemData, select);
    }

    public void InitByIID(GameObject parentUI, long jewelItemIdx, bool select = false)
    {
        _parentUI = parentUI;        

        // Cleared first so a reused row keeps no earlier table entry, which would win the ID
        // choice in OnClick_JewelItem.
        _jewelItemData = null;
        _jewelItemClient = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx(jewelItemIdx);
        if (null == _jewelItemClient)
        {
            InitEmpty(parentUI);
            return;
        }

        if (null != _jewelItemIconInfo)
            _jewelItemIconInfo.InitByIID(parentUI, jewelItemIdx);

        commonfunc(parentUI, _jewelItemClient.ItemData, select);
    }

    private void commonfunc(GameObject parentUI, JewelItemData jewelItemData, bool select)
    {
        if (null != _jewelItemName)
        {
            string color        = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(jewelItemData.ItemType, jewelItemData.StarLevel);
            _jewelItemName.text = Text.Str(color, Singleton<DataMgr>.Inst.GetStringNameData(jewelItemData.StringIndex), "[-]");
        }
            
        // The upgrade level is read from the last two digits of the item index, e.g. index 12305
        // shows "+5".
        int upgradeLevel = jewelItemData.Index % 100;
        if (null != _jewelItemLevel)
            _jewelItemLevel.text = upgradeLevel > 0 ? Text.Str("+", upgradeLevel) : string.Empty;

        // The stat needs both sprite and label; if either is missing, whichever exists is cleared.
        if(null == _sprMeta || null == _lblMeta)
        {
            if (null != _sprMeta) _sprMeta.spriteName   = string.Empty;
            if (null != _lblMeta) _lblMeta.text         = string.Empty;
        }
        else
        {
            GameUIMgr.SetAbilityValue(jewelItemData.StructMainAbilityGroup.MainAbility_Type, jewelItemData.StructMainAbilityGroup.MainAbility_Value,
                                      ref _sprMeta, ref _lblMeta);
        }

        if(null != _sprElement)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByElementType(jewelItemData.Element_Type, ref _sprElement);
        }

        // The highlight is set only here, to the caller's flag.
        if (null != _selectImage)
            _selectImage.gameObject.SetActive(select);
    }

    public void OnClick_JewelItem()
    {
        // Rows last set by InitEmpty, or by a failed lookup, stop here.
        if (null == _jewelItemClient && null == _jewelItemData)
            return;

        // Owned jewels also open the inventory detail popup before the selection is sent.
        if(null != _jewelItemClient)
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAlign(BASE_POPUP.InvenItemDetailInfo, 1, true, _jewelItemClient, true);

        _arg.Index          = ListItem.Index;
        // Table data takes priority for the ID; the item index stays 0 when the jewel is not
        // owned.
        _arg.ItemDataID     = (null != _jewelItemData ? _jewelItemData.Index : _jewelItemClient.ItemID);
        _arg.ItemIdx        = (null != _jewelItemClient ? _jewelItemClient.ItemIdx : 0);

        // DontRequireReceiver keeps a parent without an onSelectJewelItemSimpleInfo handler from
        // raising an error.
        if (null != _parentUI)
            _parentUI.SendMessage("onSelectJewelItemSimpleInfo", _arg, SendMessageOptions.DontRequireReceiver);
    }
}
