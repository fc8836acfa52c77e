/*
 * Fills a reward row for a gamble result with an item icon, name, count, rare effect and a checked
 * or unchecked marker. Clicks on the check or on the item forward the row's list index to the
 * parent UI.
 */
using UnityEngine;

public class UIGameRewardGambleItemSimpleInfo : UIScrollListBase
{
    [SerializeField] UIGameItemIconInfo _itemIconInfo   = null;
    [SerializeField] UILabel            _itemName       = null;
    [SerializeField] UILabel            _itemCount      = null;
    [SerializeField] GameObject         _goRareEff      = null;
    [SerializeField] GameObject         _goCheckOn      = null;
    [SerializeField] GameObject         _goCheckOff     = null;

    GameObject _parentUI;

    public bool InitByIID(GameObject parentUI, long itemIdx, int count, bool isCheckOn, bool isRare = false)
    {
        _parentUI = parentUI;
        // The name is read back from the icon component after it has been filled by instance
        // index.
        _itemIconInfo.InitByIID(parentUI, itemIdx);
        _itemName.text = _itemIconInfo.GetItemName();
        // A count of one or less shows no count text; for example, 3 shows "x3".
        _itemCount.text = count > 1 ? Text.Str("x", count) : string.Empty;
        if (null != _goCheckOn)    _goCheckOn.SetActive(isCheckOn);
        if (null != _goCheckOff)   _goCheckOff.SetActive(!isCheckOn);

        // InitByIID always returns true.
        _goRareEff.SetActive(isRare);
        return true;
    }

    public void OnClick_Chack()
    {
        // Both click handlers send the list index, and _parentUI must be set by InitByIID first.
        _parentUI.SendMessage("onClickCheck", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    public void OnClick_ItemInfo()
    {
        _parentUI.SendMessage("onClickItemInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
}
