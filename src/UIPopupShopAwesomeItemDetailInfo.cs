/*
 * Shows a shop product's detail popup and runs a real-money purchase for it. Init takes the parent
 * UI object and the ShopItem_Client from its parameters, then fills in the name, texts, image and
 * cost. OnClick_BuyItem starts a store purchase for cash items. The store callback copies the
 * receipt into InAppProductList.Proudctreceipt and calls onConfirmBuyItemMoney. That method sends
 * the receipt to the server according to the selling type and finishes the store transaction as
 * success or failure. Unless the server request failed, it then closes the popup after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIPopupShopAwesomeItemDetailInfo : BasePopup
{
	[SerializeField] UITexture			_imgBack;
	[SerializeField] UISprite				_sprBack;
	[SerializeField] UITexture			_imgPoduct;
	[SerializeField] UISprite				_sprPoduct;
	[SerializeField] UILabel				_lblProductName;
	[SerializeField] UILabel				_lblProductDesc;
	[SerializeField] UILabel				_lblNoitce1;
	[SerializeField] UILabel				_lblNoitce2;
	[SerializeField] UISprite				_sprCurrencyType;
	[SerializeField] UILabel				_lblCostValue;
	[SerializeField] UILabel				_lblDCRate;
	[SerializeField] GameObject		_goWarning;

	GameObject			_parentUI;
	ShopItem_Client		_shopItemClient;
	/// <summary>
	/// Set just before the store call and cleared at the start of its callback, so repeated clicks
	/// are ignored while the store is handling a purchase.
	/// </summary>
	bool				isProcessingPurchase = false;
	/// <summary>
	/// Set when server confirmation starts and cleared on server failure or after the delayed
	/// close, so one receipt is never submitted twice.
	/// </summary>
	bool				_isConfirmBuyItemMoney = false;

	public override bool Init( params object[] paramList )
	{
		base.Init( paramList );

		_isFakePage = false;
		// Any exception while filling the popup, such as fewer than two parameters or a wrong
		// type, is logged and swallowed. Init still returns true, so the popup stays open with
		// whatever was filled before the exception.
		try
		{
			_parentUI = (GameObject)paramList[0];
			_shopItemClient = (ShopItem_Client)paramList[1];
			// The warning object is shown only when the localization language is Korean.
			_goWarning.SetActive( Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean );
			
			_lblProductName.text = Singleton<DataMgr>.Inst.GetStringNameData( _shopItemClient.Data.StringIndex );

			// 이미지 표시
			refreshProductImage();

			_lblProductDesc.text = Singleton<DataMgr>.Inst.GetStringNameData( _shopItemClient.Data.NoticeStringIndex );
			// Uses _lblProductName.text as the format argument, so the name label must already be
			// set above.
			_lblNoitce1.text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData(102297), _lblProductName.text );
			_lblNoitce2.text = Singleton<DataMgr>.Inst.GetStringDescData( _shopItemClient.Data.NoticeStringIndex );
			refreshProductCost();
		}
		catch ( Exception e )
		{
			CrashReportToolWrapper.LogHandledException(e);
		}

		return true;
	}

	void refreshProductImage()
	{
		// The Lbst resource is the default image; only the Reaper class switches to the Rper
		// resource, and every other class keeps the default.
		string productImg = _shopItemClient.Data.Product_Resource_Lbst;

		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Phaedra )
		{
			productImg = _shopItemClient.Data.Product_Resource_Lbst;
		}
		else if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Reaper )
		{
			productImg = _shopItemClient.Data.Product_Resource_Rper;
		}

		// A sprite takes precedence over a texture. Textures load from the shop bundle under
		// "UI/texture/shop/" plus the resource name. If both widgets are null, nothing is shown.
		if ( _sprPoduct != null )
		{
			_sprPoduct.spriteName = productImg;
		}
		else if ( _imgPoduct != null )
		{
			_imgPoduct.mainTexture = AssetBundleMgr.LoadAsset<Texture2D>("ui/texture/shop", "UI/texture/shop/" + productImg, ".png", true );
		}

		if ( _sprBack != null )
		{
			_sprBack.spriteName = _shopItemClient.Data.BackImg;
		}
		else if ( _imgBack != null )
		{
			_imgBack.mainTexture = AssetBundleMgr.LoadAsset<Texture2D>("ui/texture/shop", "UI/texture/shop/" + _shopItemClient.Data.BackImg, ".png", true );
		}
	}

#region display_product_info
	void refreshProductCost()
	{
		// 할인률 표시.
		if ( !string.IsNullOrEmpty( _shopItemClient.Data.DiscountRate ) )
		{
			_lblDCRate.gameObject.SetActive( true );
			_lblDCRate.text = _shopItemClient.Data.DiscountRate;
		}
		else
		{
			_lblDCRate.gameObject.SetActive( false );
		}

		// 가격정보
		switch ( (Currency)_shopItemClient.Data.Currency )
		{
		// Cash shows no currency icon and takes its text from GetCashData on PriceValue instead of
		// RealPrice. A currency not listed here leaves the icon and cost label unchanged.
		case Currency.Cash:
			{
				_sprCurrencyType.spriteName = string.Empty;
				_lblCostValue.text = Singleton<DataMgr>.Inst.GetCashData( _shopItemClient.Data.PriceValue );
			}break;

		case Currency.Ruby:
			{
				_sprCurrencyType.spriteName = "icon_ruby";
				// "#,0" adds group separators and drops decimals, e.g. 12500 becomes "12,500" with
				// the current culture's separator.
				_lblCostValue.text = _shopItemClient.RealPrice.ToString( "#,0" );
			}break;

		case Currency.Gold:
			{
				_sprCurrencyType.spriteName = "icon_gold";
				_lblCostValue.text = _shopItemClient.RealPrice.ToString( "#,0" );
			}break;

		case Currency.ArenaPoint:
			{
				_sprCurrencyType.spriteName = "icon_arena_point";
				_lblCostValue.text = _shopItemClient.RealPrice.ToString( "#,0" );
			}break;

		case Currency.GuildPoint:
			{
				_sprCurrencyType.spriteName = "icon_guild_point";
				_lblCostValue.text = _shopItemClient.RealPrice.ToString( "#,0" );
			}break;

		case Currency.FriendShipPoint:
			{
				_sprCurrencyType.spriteName = "icon_fp";
				_lblCostValue.text = _shopItemClient.RealPrice.ToString( "#,0" );
			}break;
		}
	}
#endregion

	public void OnClick_BuyItem()
	{
		if ( isProcessingPurchase )
			return;
		// With a full inventory the click does nothing.
		if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() )
			return;

		// Only cash items start a purchase here; other currencies fall through with no action.
		if ( _shopItemClient.Data.Currency == CURRENCY.CASH )
		{
			string product_ID = Singleton<DataMgr>.Inst.GetProductID(_shopItemClient.Data.PriceValue);
			// Returning here leaves isProcessingPurchase false, so the button stays usable.
			if ( string.IsNullOrEmpty( product_ID ) )
				return;

			isProcessingPurchase = true;

			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase( product_ID, 1, onInappPurchaseCallback );
		}
	}

	void onInappPurchaseCallback( VelraRia.Parameter arg, VelraRia.Error err )
	{
		Debug.Log( "##[info] Inapp.Purchase - callback" );
		isProcessingPurchase = false;

		// A null error counts as success and continues to the receipt check.
		if ( err != null && err.code != VelraRia.Error.Code.SUCCESS )
		{
			Debug.Log( "##[info] Failed to purchase shop item !!! : errcode : " + err.code.ToString() );

			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );

			return;
		}

		// Quantity arrives as a string and is parsed with Convert.ToInt32. The "receipt" entry
		// must be a dictionary holding the receipt and signature strings. A reply without "pid"
		// finishes the store transaction as failed.
		if ( arg != null && arg.ContainsKey( "pid" ) )
		{
			InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
			InAppProductList.Proudctreceipt.Quantity = Convert.ToInt32( arg["quantity"] as string );
			Dictionary<string, object> tempReceipt = arg["receipt"] as Dictionary<string, object>;
			InAppProductList.Proudctreceipt.ReceiptData = (string)tempReceipt["GOOGLEPLAY_RECEIPT"];
			InAppProductList.Proudctreceipt.Signature = (string)tempReceipt["GOOGLEPLAY_SIGNATURE"];

			Debug.Log( "##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID );
			Debug.Log( "##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity.ToString() );

			// YES is passed directly, so no message box appears between the store result and the
			// server request.
			onConfirmBuyItemMoney( MSGBOX_RESULT.YES );
		}
		else
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );
		}
	}

	IEnumerator processDelayedClose()
	{
		// The one-second wait keeps _isConfirmBuyItemMoney set, so the same receipt cannot be
		// resubmitted before the popup exits.
		yield return new WaitForSeconds( 1f );
		_isConfirmBuyItemMoney = false;

		OnClick_Exit();
	}

	void onConfirmBuyItemMoney( MSGBOX_RESULT result )
	{
		if ( MSGBOX_RESULT.NO == result )
			return;
		if (_isConfirmBuyItemMoney)
			return;

		_isConfirmBuyItemMoney = true;

		// Package, upgrade package and first-purchase monthly items share one server request. It
		// returns the new stock counts and a count of posts added.
		if ( _shopItemClient.Data.SellingType == SELLINGTYPE.PACKAGE || _shopItemClient.Data.SellingType == SELLINGTYPE.UPGRADEPACKAGE ||  _shopItemClient.Data.SellingType == SELLINGTYPE.FIRSTPURCHASEMONTHLY )
		{
			string productCurrency = string.Empty;
			float productPrice = 0;
			// The local price and currency for the receipt's PID are sent with the receipt.
			InAppProductList.GetPriceInfo( InAppProductList.Proudctreceipt.PID, ref productCurrency, ref productPrice );

			masquerade_netmodule.Res_Shop_BuyPackageItem_Money recvPkt;
			recvPkt = NetModule.Shop_BuyPackageItem_Money( _shopItemClient.Data.Index, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, productCurrency, productPrice );
			// A null reply is treated as a disconnect. The store transaction is finished as failed
			// and the flag is cleared so the user can try again.
			if ( recvPkt == null )
			{
				// 구매실패 반영
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );

				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox( false );
				_isConfirmBuyItemMoney = false;
				return;
			}

			if ( recvPkt.mResult != (int)masquerade_netmodule.GameMsg.ErrorCode.SUCCESS )
			{
				// 구매실패 반영
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );

				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( recvPkt.mResult );

				_isConfirmBuyItemMoney = false;
				return;
			}

			// Stock counts come from the server and are pushed to the parent. DontRequireReceiver
			// avoids an error if the parent has no such method.
			_shopItemClient.mMaxStockCnt = recvPkt.mMaxBuyCount;
			_shopItemClient.mBuyCanCnt = recvPkt.mBuyCanCount;

			if ( null != _parentUI ) {
				_parentUI.SendMessage( "updateBuyCanCount", _shopItemClient, SendMessageOptions.DontRequireReceiver);
			}

			// The store transaction is reported as successful only after the server has accepted
			// the receipt.
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( true );

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage( string.Format( Singleton<DataMgr>.Inst.GetStringNameData(102317), _lblProductName.text ) );

			// The badge count is increased by the server's post count and then sent to the city
			// top menu page.
			LobbyInfo.General_CityInfo.mNonReadPostCnt += recvPkt.mAddPostCount;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( BASE_PAGE.CityTopMenu, "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt );
		}
		else if ( _shopItemClient.Data.SellingType == SELLINGTYPE.DAILYRUBY )
		{
			string productCurrency = string.Empty;
			float productPrice = 0;
			InAppProductList.GetPriceInfo( InAppProductList.Proudctreceipt.PID, ref productCurrency, ref productPrice );

			// 월정액 재화상품 구매요청
			masquerade_netmodule.Res_Shop_BuyMonthlyItem recvPkt;
			// Uses the same failure handling as the package branch: a null reply means disconnect,
			// and a non-success code shows the server error.
			recvPkt = NetModule.Shop_BuyMonthlyItem( _shopItemClient.Data.Index, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, productCurrency, productPrice );
			if ( recvPkt == null )
			{
				// 구매실패 반영
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );

				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox( false );
				_isConfirmBuyItemMoney = false;
				return;
			}

			if ( recvPkt.mResult != (int)masquerade_netmodule.GameMsg.ErrorCode.SUCCESS )
			{
				// 구매실패 반영
				ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );

				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox( recvPkt.mResult );

				_isConfirmBuyItemMoney = false;
				return;
			}

			// The ruby balance is replaced by the server's remaining total, not added to.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = recvPkt.mRemainRuby;
			LobbyInfo.General_CityInfo.mMonthlyRemainTime = recvPkt.mRemainNextRecvTime;
			LobbyInfo.MonthlyRemainNextBuyTime = 864000;

			if ( _parentUI != null )
			{
				// Asks the parent to reload the hot event category so the bought item's state
				// updates.
				_parentUI.SendMessage( "refreshEventPackageShopItems", ShopCategory.hotevent, SendMessageOptions.DontRequireReceiver );
			}

			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( true );
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage( string.Format( Singleton<DataMgr>.Inst.GetStringNameData(102317), _lblProductName.text ) );

			LobbyInfo.General_CityInfo.mNonReadPostCnt += recvPkt.mAddPostCount;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( BASE_PAGE.CityTopMenu, "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt );
		}
		else
		{
			// 구매실패 반영
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish( false );
		}

		// Reached on success and for an unsupported selling type, which has already been finished
		// as failed. Both paths close the popup.
		StartCoroutine( processDelayedClose() );
	}

	public void OnClick_Link()
	{
		// Opens the URL stored in the string table's description data.
		Application.OpenURL( Singleton<DataMgr>.Inst.GetStringDescData(102318) );
	}
}
