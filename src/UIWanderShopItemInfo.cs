/*
 * One item slot in the merchant's list. Init picks the price display from the money type, and
 * updateItemInfo draws the icon, name, count and sold mark. A click checks inventory space and the
 * currency, then opens a buy confirmation. onConfirmBuyItem checks the balance, sends the
 * purchase, applies the returned balance and items, and decrements the local count so the slot
 * redraws.
 */
using UnityEngine;

public class UIWanderShopItemInfo : UIScrollListBase
{
	public UIGameItemIconInfo GameIcon;
	public UILabel ItemCount;
	public UILabel ItemName;
	public GameObject GrpGold;
	public UILabel CostGold;
	public GameObject GrpRuby;
	public UILabel CostRuby;
	public UISprite SoldImage;

	GameObject _parent;
	masquerade_netmodule.ShopItem _shopItem;
	Currency _currency;
	bool _isBuyingProcess;

	void OnDestroy()
	{
		GameIcon = null;
		ItemCount = null;
		ItemName = null;
		GrpGold = null;
		CostGold = null;
		GrpRuby = null;
		CostRuby = null;
		SoldImage = null;
		_parent = null;
		_shopItem = null;
	}

	public void Init( GameObject parent, masquerade_netmodule.ShopItem shopItem )
	{
		_parent = parent;
		_shopItem = shopItem;

		// Type 1 shows the ruby price and type 2 the gold price; any other type, including 3,
		// which OnClick_Item accepts as friendship points, hides both price groups.
		if ( _shopItem.mMoneyType == 1 )
		{
			GrpGold.SetActive( false );
			GrpRuby.SetActive( true );
			CostRuby.text = _shopItem.mPrice.ToString();
		}
		else if ( _shopItem.mMoneyType == 2 )
		{
			GrpGold.SetActive( true );
			GrpRuby.SetActive( false );
			CostGold.text = _shopItem.mPrice.ToString();
		}
		else
		{
			GrpGold.SetActive( false );
			GrpRuby.SetActive( false );
		}

		updateItemInfo();
	}

	void updateItemInfo()
	{
		GameIcon.InitByDataID( gameObject, _shopItem.mItemID );
		ItemName.text = Singleton<DataMgr>.Inst.GetItemName( _shopItem.mItemID );

		// The count label is shown only for counts above 1.
		NGUITools.SetActive( ItemCount.gameObject, _shopItem.mItemCount > 1 );
		ItemCount.text = _shopItem.mItemCount.ToString();

		SoldImage.gameObject.SetActive( !isPurchase() );
	}

	bool isPurchase()
	{
		// An item is buyable only when both its count and price are positive, so the sold mark
		// appears once the count drops to 0.
		return _shopItem.mItemCount > 0 && _shopItem.mPrice > 0;
	}

	#region UI Event

	public void OnClick_Item()
	{
		// Clicks are ignored, in this order, when the inventory is full, a purchase is running, or
		// the item is not buyable.
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() )
            return;

		if ( _isBuyingProcess )
			return;

		if ( !isPurchase() )
			return;

		// _currency is reset on each click and kept for onConfirmBuyItem, which reads it after the
		// box closes.
		_currency = Currency.None;

		switch ( _shopItem.mMoneyType )
		{
			case 1:
				_currency = Currency.Ruby;
				break;
			case 2:
				_currency = Currency.Gold;
				break;
			case 3:
				_currency = Currency.FriendShipPoint;
				break;
		}

		if ( _currency == Currency.None )
		{
			UnityEngine.Debug.LogWarning( "##[Warning]## Currency is none in wandershop!!" );
			return;
		}

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem( _currency, Singleton<DataMgr>.Inst.GetItemName( _shopItem.mItemID ), _shopItem.mPrice, onConfirmBuyItem );
	}

    void onConfirmBuyItem( MSGBOX_RESULT result )
	{
		// Only NO cancels; any other result goes on with the purchase.
		if ( result == MSGBOX_RESULT.NO )
			return;

		// A local balance check runs only for ruby and gold; friendship points go straight to the
		// server.
		switch ( _currency )
		{
			case Currency.Ruby:
				if( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < _shopItem.mPrice )
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
					return;
				}
				break;
			case Currency.Gold:
				if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < _shopItem.mPrice )
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
					return;
				}
				break;

			default:
				break;
		}

		_isBuyingProcess = true;
		var resBuyItem = NetModule.WanderShop_BuyItem( _shopItem.mSlotID );

		if ( resBuyItem == null )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			_isBuyingProcess = false;
			return;
		}

		if ( resBuyItem.mResult != 0 )
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( resBuyItem.mResult );
			_isBuyingProcess = false;
			return;
		}

		// The balance to update is chosen from the reply's money type, not from _currency.
		switch ( resBuyItem.mMoneyType )
		{
			case 1:
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resBuyItem.mRemainMoney;
				break;
			case 2:
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = resBuyItem.mRemainMoney;
				break;
			case 3:
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint = resBuyItem.mRemainMoney;
				break;
		}

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = resBuyItem.mItemVersion;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem( resBuyItem.mItemVersion, resBuyItem.mListAddItem_Equip, resBuyItem.mListAddItem_Jewel, resBuyItem.mListAddItem );

		// Each purchase takes one unit off the local count, and updateItemInfo then redraws the
		// count and sold mark.
		_shopItem.mItemCount--;

		updateItemInfo();

		_isBuyingProcess = false;
	}
	#endregion
}
