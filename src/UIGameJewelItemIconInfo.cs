/*
 * Draws a single jewel icon with star grade, item sprite, lock marker, enhance-level label and
 * new-item badge. It can be built from static jewel data by ID or from an owned jewel by instance
 * index. Either path falls back to the empty state when its lookup fails. Every child reference is
 * null-checked, so prefabs may omit any of them.
 */
using UnityEngine;

public class UIGameJewelItemIconInfo : UIScrollListBase
{
	[SerializeField] private UISprite		_sprStarGrade	= null;
    [SerializeField] private UISprite       _sprItemIcon    = null;
    [SerializeField] private GameObject		_goLock			= null;
    [SerializeField] private UILabel		_itemEnhanceLv	= null;
    [SerializeField] private GameObject		_goBadge		= null;

    private GameObject		_parentUI   = null;
	/// <summary>
	/// Set true only by InitEmpty, including the fallback from a failed lookup.
	/// </summary>
	private bool			_empty		= false;

	public bool IsEmpty { get { return _empty; } }

	public void InitEmpty(GameObject parentUI = null)
	{
		_parentUI	= parentUI;

		_empty		= true;

        if (null != _sprStarGrade)
        {
            // Star grade 0 is passed for the blank state, and the sprite name is cleared.
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetJewelImageStarGrade(0, ref _sprStarGrade);
        }

        if (null != _sprItemIcon)
        {
            _sprItemIcon.spriteName = string.Empty;
        }

		if (null != _goLock)
        {
			_goLock.SetActive(false);
        }

		if (null != _itemEnhanceLv)
		{
			_itemEnhanceLv.gameObject.SetActive(false);
		}

		if (null != _goBadge)
		{
			_goBadge.SetActive(false);
		}
	}

	public void InitByDataID(GameObject parentUI, int jewelItemID)
	{
		_parentUI	= parentUI;

		_empty		= false;

		JewelItemData iData	= Singleton<DataMgr>.Inst.GetJewelItemData(jewelItemID);        
		if (null == iData)
		{
			// A missing jewel falls back to empty, and the null argument also clears _parentUI, so
			// clicks on this icon do nothing.
			InitEmpty(null);
			return;
		}

        if (null != _sprStarGrade)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetJewelImageStarGrade(GlobalFunction.GetItemStarLevel(jewelItemID), ref _sprStarGrade);
        }

        if (null != _sprItemIcon)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(iData.ResourceName, ref _sprItemIcon);
        }

        if (null != _goLock)
		{
			_goLock.SetActive(false);
        }

        if (null != _itemEnhanceLv)
        {
            // The label is hidden at enhance level zero and shown for any higher level.
            _itemEnhanceLv.gameObject.SetActive(iData.EnhanceLevel > 0);

			if ( iData.EnhanceLevel > 0 )
			{
                // 장비 강화 수치
                _itemEnhanceLv.text = Text.Str("+", jewelItemID % 100);
				// Whichever branch runs replaces the text just set. Below the maximum upgrade
				// level one color tag is used, and at or above it another is used; for example,
				// level 3 of max 5 takes the first tag.
				if ( iData.EnhanceLevel < iData.UpgradeLevel_Max )
				{
					_itemEnhanceLv.text = Text.Str("[FFC32BFF]", "+", iData.EnhanceLevel, "[-]");
				}
				else
				{
					_itemEnhanceLv.text = Text.Str("[4CFF2BFF]", "+", iData.EnhanceLevel, "[-]");
				}
			}            
        }

        if (null != _goBadge)
		{
			_goBadge.SetActive(false);
		}
	}

    public void InitByIID(GameObject parentUI, long jewelItemIdx)
    {
        _parentUI	= parentUI;

        _empty = false;

		JewelItem_Client itemClient	= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetJewelItemByItemIdx(jewelItemIdx);

        if (null == itemClient)
		{
			InitEmpty(null);
            return;
        }

        if (null != _sprStarGrade)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetJewelImageStarGrade(itemClient.StarLevel, ref _sprStarGrade);
        }

        if (null != _sprItemIcon)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemClient.ResourceName, ref _sprItemIcon);
        }

        if (null != _goLock)
		{
            // The lock marker shows only when the owned item's IsLock equals 1.
            _goLock.SetActive(1 == itemClient.IsLock);
        }

        if (null != _itemEnhanceLv)
        {
            _itemEnhanceLv.gameObject.SetActive(itemClient.EnhanceLevel > 0);

			if ( itemClient.EnhanceLevel > 0 )
			{
                // 장비 강화 수치
                _itemEnhanceLv.text = Text.Str("+", itemClient.EnhanceLevel);
				// For owned items the comparison uses EnhanceMaxLevel rather than the data table's
				// upgrade maximum.
				if ( itemClient.EnhanceLevel < itemClient.EnhanceMaxLevel )
				{
					_itemEnhanceLv.text = Text.Str("[FFC32BFF]", "+", itemClient.EnhanceLevel, "[-]");
				}
				else
				{
					_itemEnhanceLv.text = Text.Str("[4CFF2BFF]", "+", itemClient.EnhanceLevel, "[-]");
				}
			}            
        }

        if (null != _goBadge)
        {
            // The badge shows when the badge manager reports this item's index as new.
            _goBadge.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemClient.ItemIdx));
        }
    }

    public void OnClick_JewelItem()
	{
		if (null == _parentUI)
			return;

		// Reports the list row index, not a socket index, to the parent.
		_parentUI.SendMessage("onClickJewelItemIcon", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}
}
