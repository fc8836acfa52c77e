using UnityEngine;

/// <summary>
/// List row of a shop product: the product row of UIShopItemLargeDetailInfo (its name, picture and
/// price, and its buying for game currency, through the store and of random boxes), with the
/// discount and how many can still be bought; OnClick_Item opens the product's detail popup, which
/// tells the shop about a purchase (updateBuyCanCount).
/// </summary>
public class UIShopAwesomeItemInfo : UIShopItemLargeDetailInfo
{
	[SerializeField] private UILabel _lblDCRate = null;
	[SerializeField] private UILabel _lblBuyCount = null;

	private GameObject _parentUI = null;
	private ShopItem_Client _shopItemClient = null;

	public bool Init(GameObject parentUI, ShopItem_Client shopItemClient)
	{
		if (shopItemClient == null || shopItemClient.Data == null)
			return false;
		// The shop's tabs are SHOPCATEGORY; the row keeps no category of its own.
		if (!Init(parentUI, shopItemClient, ShopCategory.None))
			return false;

		_parentUI = parentUI;
		_shopItemClient = shopItemClient;

		_lblDCRate.gameObject.SetActive(!string.IsNullOrEmpty(_shopItemClient.Data.DiscountRate));
		_lblDCRate.text = _shopItemClient.Data.DiscountRate;

		// A product without a purchase limit has no count.
		_lblBuyCount.gameObject.SetActive(_shopItemClient.mMaxStockCnt > 0);
		_lblBuyCount.text = Text.Str(_shopItemClient.mBuyCanCnt, "/", _shopItemClient.mMaxStockCnt);
		return true;
	}

	public void OnClick_Item()
	{
		if (_shopItemClient == null)
			return;

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ShopAwesomeItemDetailInfo, _parentUI, _shopItemClient);
	}
}
