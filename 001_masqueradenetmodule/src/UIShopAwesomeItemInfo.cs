using UnityEngine;

/// <summary>
/// List row of a shop product: its name, picture, price, discount and how many can still be
/// bought; a click opens the product's detail popup, which tells the shop about a purchase
/// (updateBuyCanCount).
/// </summary>
public class UIShopAwesomeItemInfo : UIScrollListBase
{
	[SerializeField] private UILabel _lblProductName = null;
	[SerializeField] private UISprite _sprProductBackImg = null;
	[SerializeField] private UISprite _sprProductImg = null;
	[SerializeField] private UISprite _sprPriceType = null;
	[SerializeField] private UILabel _lblPrice = null;
	[SerializeField] private UILabel _lblDCRate = null;
	[SerializeField] private UILabel _lblBuyCount = null;

	private GameObject _parentUI = null;
	private ShopItem_Client _shopItemClient = null;

	public bool Init(GameObject parentUI, ShopItem_Client shopItemClient)
	{
		if (shopItemClient == null || shopItemClient.Data == null)
			return false;

		_parentUI = parentUI;
		_shopItemClient = shopItemClient;

		_lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopItemClient.Data.StringIndex);
		_sprProductBackImg.spriteName = _shopItemClient.Data.BackImg;
		_sprProductImg.spriteName = productImage();

		switch (_shopItemClient.Data.Currency)
		{
			case CURRENCY.CASH:
				_sprPriceType.spriteName = string.Empty;
				_lblPrice.text = Singleton<DataMgr>.Inst.GetCashData(_shopItemClient.Data.PriceValue);
				break;
			case CURRENCY.RUBY:
				_sprPriceType.spriteName = "icon_ruby";
				_lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
				break;
			case CURRENCY.GOLD:
				_sprPriceType.spriteName = "icon_gold";
				_lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
				break;
			case CURRENCY.FRIENDSHIPPOINT:
				_sprPriceType.spriteName = "icon_fp";
				_lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
				break;
			default:
				_sprPriceType.spriteName = string.Empty;
				_lblPrice.text = _shopItemClient.RealPrice.ToString("#,0");
				break;
		}

		_lblDCRate.gameObject.SetActive(!string.IsNullOrEmpty(_shopItemClient.Data.DiscountRate));
		_lblDCRate.text = _shopItemClient.Data.DiscountRate;

		// A product without a purchase limit has no count.
		_lblBuyCount.gameObject.SetActive(_shopItemClient.mMaxStockCnt > 0);
		_lblBuyCount.text = Text.Str(_shopItemClient.mBuyCanCnt, "/", _shopItemClient.mMaxStockCnt);
		return true;
	}

	private string productImage()
	{
		switch (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass)
		{
			case CharacterClass.Phaedra:
				return _shopItemClient.Data.Product_Resource_Pdra;
			case CharacterClass.Reaper:
				return _shopItemClient.Data.Product_Resource_Rper;
			default:
				return _shopItemClient.Data.Product_Resource_Lbst;
		}
	}

	public void OnClick_Item()
	{
		if (_shopItemClient == null)
			return;

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.ShopAwesomeItemDetailInfo, _parentUI, _shopItemClient);
	}
}
