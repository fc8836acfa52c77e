/*
 * Fills a jewel socket row with the jewel's icon, colored name, enhance level, element and main
 * ability, or shows an empty-slot or locked state. One Init path reads static jewel data by ID and
 * the other reads an owned jewel by its instance index. The getters expose the item ID, instance
 * index and maximum upgrade level set by the last Init call. Only the owned-jewel path keeps a
 * JewelItem_Client, so only that state opens a detail popup on click.
 */
using UnityEngine;

public class UIGameJewelHoleSimpleInfo : UIScrollListBase
{
    [SerializeField] private UIGameJewelItemIconInfo    _itemIcon       = null;
    [SerializeField] private UISprite                   _sprAdd			= null;
    [SerializeField] private GameObject                 _goLock         = null;
    [SerializeField] private UILabel                    _lblInfo        = null;
    [SerializeField] private UILabel                    _lblEnhanceLv   = null;
    [SerializeField] private UISprite                   _sprElement     = null;
    [SerializeField] private UISprite                   _sprMeta        = null;
    [SerializeField] private UILabel                    _lblMeta        = null;

    /// <summary>
    /// True only after InitLock; every other Init resets it.
    /// </summary>
    private bool            _isLock             = false;
    private int             _itemID             = 0;
    private long            _itemIdx            = 0;
    private int             _upgradeMaxLv       = 0;
    /// <summary>
    /// Set only by InitByIID and cleared by the other Init methods, so the click handler knows
    /// whether an owned jewel is shown.
    /// </summary>
    private JewelItem_Client _jewelItemClient   = null;

    public bool IsLock                          { get { return _isLock; } }

    public int  GetItemID()                     { return _itemID; }
    public long GetItemIdx()                    { return _itemIdx; }
    public int  GetUpgradeMaxLv()               { return _upgradeMaxLv; }

    public void InitByDataID(GameObject parentUI, int holeIndex, int jewelID)
    {
        _isLock = false;
        _jewelItemClient = null;

        // The data lookup result is used without a null check, so jewelID must exist in the jewel
        // table.
        JewelItemData iData         = Singleton<DataMgr>.Inst.GetJewelItemData(jewelID);
        _itemID                     = iData.Index;
        // A data-only jewel has no instance, so the index is zero.
        _itemIdx                    = 0L;
        _upgradeMaxLv               = iData.UpgradeLevel_Max;

        _itemIcon.gameObject.SetActive(true);
        _itemIcon.InitByDataID(parentUI, jewelID);

        string color                = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(iData.ItemType, iData.StarLevel);
        // The name is wrapped in a color chosen by item type and star level and closed with the
        // "[-]" tag.
        _lblInfo.text               = Text.Str(color, Singleton<DataMgr>.Inst.GetStringNameData(iData.StringIndex), "[-]");

        // _sprAdd and _goLock are null-checked, so a prefab may leave them unassigned; the other
        // references are used directly.
        if (null != _sprAdd)	{ _sprAdd.gameObject.SetActive(false); }
        if (null != _goLock)    { _goLock.SetActive(false); }

        int enhancevel = GlobalFunction.GetItemEnhanceLevel(jewelID);
        _lblEnhanceLv.gameObject.SetActive(true);
        // The label stays active but shows nothing at enhance level zero, and "+N" otherwise.
        _lblEnhanceLv.text      = enhancevel > 0 ? Text.Str("+", enhancevel) : string.Empty;

        _sprElement.gameObject.SetActive(true);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByElementType(iData.Element_Type, ref _sprElement);

        GameUIMgr.SetAbilityValue(iData.StructMainAbilityGroup.MainAbility_Type, iData.StructMainAbilityGroup.MainAbility_Value
                                  , ref _sprMeta, ref _lblMeta);
    }

    public void InitByIID(GameObject parentUI, int holeIndex, long jewelIdx)
    {
        _isLock = false;

        // The owned jewel comes from the user's item manager by instance index and is used without
        // a null check.
        _jewelItemClient            = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx(jewelIdx);
        _itemID                     = _jewelItemClient.ItemID;
        _itemIdx                    = jewelIdx;
        _upgradeMaxLv               = _jewelItemClient.ItemData.UpgradeLevel_Max;

        _itemIcon.gameObject.SetActive(true);
        _itemIcon.InitByIID(parentUI, jewelIdx);

        string color                = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_jewelItemClient.ItemType, _jewelItemClient.StarLevel);
        // The name comes from the owned item's Name rather than a string-table lookup.
        _lblInfo.text               = Text.Str(color, _jewelItemClient.Name, "[-]");

        if (null != _sprAdd)	{ _sprAdd.gameObject.SetActive(false); }
        if (null != _goLock)    { _goLock.SetActive(false); }

        _lblEnhanceLv.gameObject.SetActive(true);
        // The enhance level here comes from the owned item itself, not from the jewel ID.
        _lblEnhanceLv.text           = _jewelItemClient.EnhanceLevel > 0 ? Text.Str("+", _jewelItemClient.EnhanceLevel) : string.Empty;

        _sprElement.gameObject.SetActive(true);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByElementType(_jewelItemClient.ItemData.Element_Type, ref _sprElement);

        GameUIMgr.SetAbilityValue(_jewelItemClient.ItemData.StructMainAbilityGroup.MainAbility_Type, _jewelItemClient.ItemData.StructMainAbilityGroup.MainAbility_Value
                                  , ref _sprMeta, ref _lblMeta);
    }

    public void InitEmpty(GameObject parentUI, int holeIndex)
    {
        _isLock             = false;
        _jewelItemClient    = null;

        // The empty state hides the icon and shows the add sprite, with a string-table label in
        // place of the item name.
        _itemIcon.gameObject.SetActive(false);

        if (null != _sprAdd)    { _sprAdd.gameObject.SetActive(true); }
        if (null != _goLock)    { _goLock.SetActive(false); }

        // The enhance label is hidden here; both Init paths turn it back on.
        _lblEnhanceLv.gameObject.SetActive(false);

        _sprElement.gameObject.SetActive(false);

        _lblInfo.text = Singleton<DataMgr>.Inst.GetStringNameData(108061);
    }

    public void InitLock(GameObject parentUI, int holeIndex)
    {
        _isLock             = true;
        _jewelItemClient    = null;

        _itemIcon.gameObject.SetActive(false);

        if (null != _sprAdd)	{ _sprAdd.gameObject.SetActive(false); }
        if (null != _goLock)    { _goLock.SetActive(true); }

        _lblEnhanceLv.gameObject.SetActive(false);

        _sprElement.gameObject.SetActive(false);

        // The locked state shows the lock object and another string-table label, hiding the icon,
        // add sprite, enhance label and element.
        _lblInfo.text = Singleton<DataMgr>.Inst.GetStringNameData(108041);
    }

    public void OnClick_JewelHole()
    {
        // Nothing opens unless the row was last built by InitByIID.
        if (null != _jewelItemClient)
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopupAlign(BASE_POPUP.ItemDetailInfo, -1, false, _jewelItemClient, false);
    }
}
