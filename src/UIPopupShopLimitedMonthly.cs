/*
 * Shows a limited monthly cash package. Init works out this month's shop ID, checks the city's
 * shop list for it, shows the popup at most once per clock hour, and fills the labels from the
 * shop and package data. Buying goes through the in-app purchase manager. Its callback sends the
 * receipt to the server, reports the purchase, updates the post badge and finishes the
 * transaction. Closing after a purchase waits one second, then may open the first-purchase popup.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIPopupShopLimitedMonthly : BasePopup
{
	/// <summary>
	/// Base shop ID. The current month number is added to it to get the shop shown.
	/// </summary>
	[SerializeField]
	private int			_shopIDMonthly;  //오픈 숌 id

	[SerializeField] private UILabel 	_lblProductName;
	[SerializeField] private UILabel 	_lblNoticeMsg1;
	[SerializeField] private UILabel 	_lblNoticeMsg2;
	[SerializeField] private UILabel[]  _lblNames; 
	[SerializeField] private GameObject _goWarning;	// "결제 취소에 관한 안내" 문구

	private ShopData 		_shopData;
	private ShopPackageData _shopPackageData;
	private int				_shopID;

	bool					_isProcessingPurchase = false;	// 결제 여부
	byte 					_firstInAppPurchase = 0;		// 최초 인앱 결제 여부

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		_isFakePage = false;
		_isShowBackImage = false;

		// "MM" gives a two-digit month, so March parses to 3, and a base of 5000 gives shop ID
		// 5003.
		int month = int.Parse( System.DateTime.Now.ToString("MM"));

		if( month == 10 )
			month = 11;

		_shopID = _shopIDMonthly + month;
		if( LobbyInfo.General_CityInfo.mListShopID.FindIndex(dataid => dataid == _shopID) == -1 )
		{
			return false;
		}

		string donotseeagain = "UIPopupShopLimitedMonthly";

		// Only the hour is stored. If the current hour equals the saved one, the popup is not
		// shown, whatever the day.
		int hour = PlayerPrefs.GetInt( donotseeagain, 0);
		if( System.DateTime.Now.Hour == hour )
		{
			return false;
		}

		// The hour is saved before the data lookups, so it counts as shown even if a later check
		// returns false.
		PlayerPrefs.SetInt( donotseeagain, System.DateTime.Now.Hour );

		_shopData = Singleton<DataMgr>.Inst.GetShopData(_shopID);
		if(_shopData == null)
		{
			return false;
		}

		// The package contents come from the shop entry's Index_Min.
		_shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopData.Index_Min);
		if(_shopPackageData == null)
		{
			return false;
		}

		_lblProductName.text	= Singleton<DataMgr>.Inst.GetStringNameData( _shopData.Index );
		
		// The notice template is filled with the cash data looked up from PriceValue.
		_lblNoticeMsg1.text		= string.Format( Singleton<DataMgr>.Inst.GetStringNameData( _shopData.NoticeStringIndex ), Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue) );
		_lblNoticeMsg2.text		= Singleton<DataMgr>.Inst.GetStringDescData( _shopData.NoticeStringIndex );

		// Label i matches product group i. None entries keep their existing label text.
		for(int i = 0; i < _shopPackageData.StructPRODUCTGROUP.Length; ++i)
		{
			if(_shopPackageData.StructPRODUCTGROUP[i].ProductType == ProductType.None)
				continue;

			switch(_shopPackageData.StructPRODUCTGROUP[i].ProductType)
			{
				case ProductType.Ruby:
					_lblNames[i].text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 102348 ), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString( "#,0" ) );
					break;
				case ProductType.Gold:
					_lblNames[i].text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 102347 ), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString( "#,0" ) );
					break;
				case ProductType.ActionPoint:
					_lblNames[i].text = string.Format( Singleton<DataMgr>.Inst.GetStringNameData( 102346 ), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString( "#,0" ) );
					break;
				default:
					_lblNames[i].text = Singleton<DataMgr>.Inst.GetStringNameData( _shopPackageData.StructPRODUCTGROUP[i].Index ) + " x" + _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString( "#,0" );
					break;
			}
		}

		//. 한국어의 경우 결제 사항에 대한 경고 문구
		if( Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean )
		{
			// Shown only when the localized language is Korean.
			_goWarning.SetActive(true);
		}
		else
		{
			_goWarning.SetActive(false);
		}

		return true;
	}

	public override void OnClick_Exit()
	{
		// Exit asks for confirmation first. Only a YES answer in onConfirm closes the popup.
		GameUIMgr.Inst.ShowMessageBox( 102404, MODAL_TYPE.YESNO, onConfirm, false);
	}

	private void onConfirm(MSGBOX_RESULT result)
	{
		if( result == MSGBOX_RESULT.YES )
			base.OnClick_Exit();	
	}

	/// <summary>
	/// Opens the URL stored as description text 102318.
	/// </summary>
	public void OnClick_Link()
	{
		// 버튼 누르면 URL 이동
		Application.OpenURL( Singleton<DataMgr>.Inst.GetStringDescData( 102318 ) );
	}

	public void OnClick_BuyItem()
	{
		// The flag blocks a second purchase while one is in progress. Only shop data priced in
		// CASH starts a purchase.
		if(_isProcessingPurchase)
			return;

		_isProcessingPurchase = true;

		if( GameMgr.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			_isProcessingPurchase = false;
			return;
		}

		if( _shopData.Currency == CURRENCY.CASH)
		{
			string productID = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
			if(string.IsNullOrEmpty(productID))
			{
				_isProcessingPurchase = false;
				return;
			}

			Singleton<UIThrobber>.Inst.ShowThrobber(string.Empty);
			HiveMgr.Inst.Inapp_Purchase(productID, 1, onInappPurchaseCallback);
		}
	}

	private void onInappPurchaseCallback(VelraRia.Parameter arg, VelraRia.Error err)
	{
		// On a purchase error the throbber is hidden, the transaction is finished as failed and
		// the button is unlocked.
		if( (err != null && err.code != VelraRia.Error.Code.NONE) )
		{
			Singleton<UIThrobber>.Inst.HideThrobber();

			HiveMgr.Inst.Inapp_Finish( false );
			_isProcessingPurchase = false;
			return;
		}

		if(arg != null && arg.ContainsKey("pid"))
		{
			InAppProductList.Proudctreceipt.PID 		= arg["pid"] as string;
			InAppProductList.Proudctreceipt.Quantity 	= 1;

			Dictionary<string, object> receiptDic = arg["receipt"] as Dictionary<string, object>;
			// The receipt and signature are read from the nested "receipt" dictionary and kept on
			// InAppProductList.Proudctreceipt for the server call.
			InAppProductList.Proudctreceipt.ReceiptData	= (string)receiptDic[ "GOOGLEPLAY_RECEIPT" ];
			InAppProductList.Proudctreceipt.Signature	= (string)receiptDic[ "GOOGLEPLAY_SIGNATURE" ];

			string	isocurrencycode = string.Empty;
			float	localizedprice	= 0f;
			InAppProductList.GetPriceInfo( InAppProductList.Proudctreceipt.PID, ref isocurrencycode, ref localizedprice );

			// The server gets the shop ID, receipt, signature, currency code and localized price.
			// A null response or a non-zero mResult hides the throbber and returns without
			// finishing the transaction.
			Res_Shop_BuyPackageItem_Money res = NetModule.Shop_BuyPackageItem_Money(	_shopID, 
																						InAppProductList.Proudctreceipt,
																						InAppProductList.Proudctreceipt.Signature,
																						isocurrencycode,
																						(float)localizedprice	);
			if(res == null)
			{
				Singleton<UIThrobber>.Inst.HideThrobber();
				GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			if (res.mResult != 0)
			{
				Singleton<UIThrobber>.Inst.HideThrobber();
				GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}

			// Kept so that delayedCloseWindow can decide whether to show the first-purchase popup.
			_firstInAppPurchase = res.mFirstInAppPurchase;
			GameUIMgr.Inst.ShowMessageBox(	string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(_shopID)),	
				MODAL_TYPE.OK, onConfirmMsgBox, false);

			// New mail from the purchase is added to the unread count, and the top menu's badge is
			// updated with the new total.
			LobbyInfo.General_CityInfo.mNonReadPostCnt += res.mAddPostCount;
			LobbyMgr.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

			Singleton<UIThrobber>.Inst.HideThrobber();

			// Finished as successful only after the server has accepted the receipt.
			HiveMgr.Inst.Inapp_Finish( true );
		}
	}

	private void onConfirmMsgBox(MSGBOX_RESULT result)
	{
		// Invoke looks the method up by name, so the string must match delayedCloseWindow. The
		// close happens one second after the message box is answered.
		Invoke("delayedCloseWindow", 1f);
	}

	private void delayedCloseWindow()
	{
		base.OnClick_Exit();

		// A value of 1 from the server means this was the first in-app purchase.
		if( _firstInAppPurchase == 1 )
		{
			LobbyMgr.Inst.ShowFirstInAppPurchase();
		}
	}
}
