/*
 * Presents a special cash-shop offer built from shop data and runs its in-app purchase. Init fills
 * in the name, price, optional discount and two background textures, and fails when the index is 0
 * or unknown. A buy tap starts the store purchase, and the callback copies the receipt into
 * InAppProductList.Proudctreceipt and hands it to onConfirmBuyItemMoney. That method has the
 * server verify the receipt, finishes the store transaction as success or failure, updates the
 * unread-post badge and closes the popup a second later. The exit button asks for confirmation
 * before closing.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class UIPopupShopSpecialPopup : BasePopup
{
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UILabel _lblDesc = null;
	[SerializeField] private UILabel _lblConfirm = null;
	[SerializeField] private UILabel _lblNotice = null;
	[SerializeField] private UILabel _lblCashPrice = null;
	[SerializeField] private UILabel _lblDCRate = null;
	[SerializeField] private GameObject _goWarning = null;
	[SerializeField] private UITexture _imgBack1 = null;
	[SerializeField] private UITexture _imgBack2 = null;
	[SerializeField] private GameObject _goBlock = null;

	private ShopData _shopData;
	/// <summary>
	/// Set while the store purchase is pending, from the buy tap until its callback runs.
	/// </summary>
	private bool isProcessingPurchase = false;
	/// <summary>
	/// Guards server verification; on success it stays set until the delayed close, so a second
	/// verification cannot start.
	/// </summary>
	private bool _isConfirmBuyItemMoney = false;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);

		_isFakePage = false;

		//----- ShopData Index
		int shopIndex = (int)paramList[0];
		if (shopIndex == 0)
		{
			return false;
		}

		_shopData = Singleton<DataMgr>.Inst.GetShopData(shopIndex);
		if (_shopData == null)
		{
			return false;
		}

		_lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.Index);
		_lblDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(_shopData.Index);
		_lblNotice.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.NoticeStringIndex);
		// The warning is shown only when the localization language is Korean.
		_goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);
		_lblCashPrice.text = Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue);

		// An empty discount text hides the discount label.
		if (string.IsNullOrEmpty(_shopData.DiscountRate))
		{
			_lblDCRate.gameObject.SetActive(false);
		}
		else
		{
			_lblDCRate.gameObject.SetActive(true);
			_lblDCRate.text = _shopData.DiscountRate;
		}

		// Both background images are loaded by the product resource name, with the suffixes _1 and
		// _2.
		_imgBack1.mainTexture = AssetBundleMgr.LoadAsset<Texture2D>("ui/texture/shop", Text.Str("UI/texture/shop/", _shopData.Product_Resource_Lbst, "_1"), ".png", true);
		_imgBack2.mainTexture = AssetBundleMgr.LoadAsset<Texture2D>("ui/texture/shop", Text.Str("UI/texture/shop/", _shopData.Product_Resource_Lbst, "_2"), ".png", true);

		_lblConfirm.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102297), _lblName.text);

		_goBlock.SetActive(false);

		return true;
	}

	/// <summary>
	/// Exit asks for confirmation, and only a YES result in onConfirmClose actually closes.
	/// </summary>
	public override void OnClick_Exit()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(
		"If you close the window, you won't be able to Purchase this item again for a while.\nClose the window?"
		, MODAL_TYPE.OKCANCEL, onConfirmClose);
	}

	void onConfirmClose(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			base.OnClick_Exit();
		}
	}

	public void OnClick_BuyItem()
	{
		Debug.Log("##[info] UIPopupShopSpecialPopup - OnClick_BuyItem");

		if (isProcessingPurchase)
		{
			return;
		}

		//-----가방이 가득 찼을 경우
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)
		{
			return;
		}

		// Only cash-priced items start a purchase; other currencies do nothing here.
		if (_shopData.Currency == CURRENCY.CASH)
		{
			// A product id is required; without one no purchase starts and the pending flag stays
			// clear.
			string productID = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
			if (string.IsNullOrEmpty(productID))
			{
				Debug.LogWarning(Text.Str("##[Warning] GetProductID => System.String.IsNullOrEmpty(productID)"));
				return;
			}

			// hive 결제 모듈 호출
			isProcessingPurchase = true;
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productID, 1, onInappPurchaseCallback);
		}
	}

	void onInappPurchaseCallback(VelraRia.Parameter arg, VelraRia.Error err)
	{
		Debug.Log("##[info] Inapp.Purchase - callback");
		// The pending flag is cleared first, so the buy button works again whatever the outcome.
		isProcessingPurchase = false;

		// 예외사항
		if ((null != err) && (err.code != VelraRia.Error.Code.NO_ERROR))
		{
			// Any error code other than NO_ERROR finishes the store transaction as failed without
			// contacting the server.
			Debug.Log("##[info] Failed to purchase shop item !!! : errcode : " + err.code);
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
			return;
		}

		// 구입에 성공하면 서버에 구입처리
		if ((null != arg) && arg.ContainsKey("pid"))
		{
			// The receipt fields go into the shared InAppProductList.Proudctreceipt, which
			// onConfirmBuyItemMoney reads; a reply without pid finishes the transaction as failed.
			InAppProductList.Proudctreceipt.PID = arg["pid"] as string;
			InAppProductList.Proudctreceipt.Quantity = Convert.ToInt32(arg["quantity"] as string);

			Dictionary<string, object> receiptTable = arg["receipt"] as Dictionary<string, object>;
			InAppProductList.Proudctreceipt.ReceiptData = (string)receiptTable["GOOGLEPLAY_RECEIPT"];
			InAppProductList.Proudctreceipt.Signature = (string)receiptTable["GOOGLEPLAY_SIGNATURE"];

			Debug.Log("##[info] InAppProductList.Proudctreceipt.PID : " + InAppProductList.Proudctreceipt.PID);
			Debug.Log("##[info] InAppProductList.Proudctreceipt.Quantity : " + InAppProductList.Proudctreceipt.Quantity);

			// Verification is called directly with YES, with no message box in between.
			onConfirmBuyItemMoney(MSGBOX_RESULT.YES);
		}
		else
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
		}
	}

	void onConfirmBuyItemMoney(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.NO)
		{
			return;
		}

		if (_isConfirmBuyItemMoney == true)
		{
			return;
		}
		_isConfirmBuyItemMoney = true;

		// The price code and amount for this product are looked up and sent along with the receipt
		// and signature.
		string priceCode = string.Empty;
		float price = 0.0f;
		InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref priceCode, ref price);

		Res_Shop_BuyPackageItem_Money cRet = NetModule.Shop_BuyPackageItem_Money(
				_shopData.Index,
				InAppProductList.Proudctreceipt,
				InAppProductList.Proudctreceipt.Signature,
				priceCode,
				price);

		// On a disconnect or a server error, the store transaction is finished as failed and the
		// guard is cleared.
		if (cRet == null)
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			_isConfirmBuyItemMoney = false;
			return;
		}
		else if (cRet.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(cRet.mResult, null);
			_isConfirmBuyItemMoney = false;
			return;
		}

		// The store transaction is finished as successful only after the server accepts the
		// purchase.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), _lblName.text));

		// Granted goods raise the unread-post count, and the city top menu badge is updated with
		// the new total.
		LobbyInfo.General_CityInfo.mNonReadPostCnt += cRet.mAddPostCount;
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage(BASE_PAGE.CityTopMenu, "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

		StartCoroutine(processDelayedClose());
	}

	/// <summary>
	/// Waits one second after the success message, then clears the guard and closes.
	/// </summary>
	IEnumerator processDelayedClose()
	{
		yield return new WaitForSeconds(1.0f);

		_isConfirmBuyItemMoney = false;
		base.OnClick_Exit();
	}

	public void OnClick_Link()
	{
		// Opens the address held in a description string table entry.
		Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
	}
}
