/*
 * Shows one growth-pack offer for the configured _shopID and runs its cash purchase. Init fills
 * the name, the base reward and a reward for each of five levels from 10 to 30 using table data.
 * It fails if the ID is absent from the city shop list or its data is missing. A buy click starts
 * an in-app purchase, and the callback sends the receipt to the server and shows a confirmation.
 * Confirming that box closes the popup one second later, while closing by hand asks for
 * confirmation first.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UIPopupShopBeginner : BasePopup
{
	#region INSPECTOR
	/// <summary>
	/// Must appear in LobbyInfo.General_CityInfo.mListShopID, or Init returns false.
	/// </summary>
	[SerializeField] private int _shopID;
	[SerializeField] private UITexture[] _textures;
	[SerializeField] private UILabel _lblName;
	/// <summary>
	/// Slot 0 of _lblGetValue holds the base reward and slots 1 to 5 hold the five levels; _lblLv
	/// is written from slot 1, so both arrays need six entries.
	/// </summary>
	[SerializeField] private UILabel[] _lblLv;
	[SerializeField] private UILabel[] _lblGetValue;
	[SerializeField] private UILabel _lblCostCash;
	[SerializeField] private GameObject _goWarning;
	#endregion

	private ShopData _shopData;

	/// <summary>
	/// Blocks a second purchase while one is in flight; set on click and cleared on early exits and
	/// on a store error.
	/// </summary>
	private bool _isProcessingPurchase;
	/// <summary>
	/// Server flag stored on a successful purchase and read after the delayed close; value 1 opens
	/// the first-purchase screen.
	/// </summary>
	private byte _firstInAppPurchase;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		_isFakePage = false;
		_isShowBackImage = false;

		if (LobbyInfo.General_CityInfo.mListShopID.FindIndex(dataid => dataid == _shopID) == -1)
			return false;

		// There is no try/catch here, so an empty paramList or a non-bool first element throws.
		bool isPriceShop = (bool)paramList[0];

		_shopData = Singleton<DataMgr>.Inst.GetShopData(_shopID);
		if (_shopData == null)
			return false;
		// Package data is found by the shop row's Index_Min, and the Amount of its first product
		// group is shown as the base reward.
		ShopPackageData shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopData.Index_Min);
		if (shopPackageData == null)
			return false;

		// 상점 이름
		_lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(_shopData.Index);
		// 보상 다이아
		_lblGetValue[0].text = shopPackageData.StructPRODUCTGROUP[0].Amount.ToString("#,0");

		// 보상 Lv.10~Lv.30
		int[] level = new int[] { 10, 15, 20, 25, 30 };
		for (int i = 0; i < level.Length; i++)
		{
			_lblLv[i + 1].text = Text.Str("Lv." + level[i]);

			// Each level's reward comes from the GROWTHPACK formula; for example, level[0] = 10
			// fills _lblLv[1] and _lblGetValue[1]. "#,0" adds thousands separators and drops
			// decimals.
			float amount = (float)Singleton<DataMgr>.Inst.GetFormulaValueByLevel(FORMULA.GROWTHPACK, level[i]);
			_lblGetValue[i + 1].text = amount.ToString("#,0");
		}

		

		// The shop's description string is a format string whose placeholder receives the cash
		// price.
		_lblCostCash.text = string.Format(Singleton<DataMgr>.Inst.GetStringDescData(_shopData.Index), Singleton<DataMgr>.Inst.GetCashData(_shopData.PriceValue));

		_goWarning.SetActive(Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean);

		return true;
	}

	private void OnDestroy()
	{
		for (int i = 0; i < _textures.Length; i++)
			_textures[i] = null;
		_lblName = null;
		for (int i = 0; i < _lblLv.Length; i++)
			_lblLv[i] = null;
		for (int i = 0; i < _lblGetValue.Length; i++)
			_lblGetValue[i] = null;
		_lblCostCash = null;
		_goWarning = null;
	}

	// 닫기
	public override void OnClick_Exit()
	{
		// Closing asks first; only a YES reply closes the popup and notifies the field map page.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102404, MODAL_TYPE.YESNO, onConfirm);
	}
	private void onConfirm(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			base.OnClick_Exit();
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmPopupShopBeginner");
		}
	}

	// 결재
	public void OnClick_BuyItem()
	{
		if (_isProcessingPurchase)
			return;
		_isProcessingPurchase = true;

		// A full inventory stops the purchase before the store is contacted.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
		{
			_isProcessingPurchase = false;
			return;
		}

		if (_shopData.Currency == CURRENCY.CASH)
		{
			string productID = Singleton<DataMgr>.Inst.GetProductID(_shopData.PriceValue);
			if (string.IsNullOrEmpty(productID))
			{
				_isProcessingPurchase = false;
				return;
			}

			Singleton<UIThrobber>.Inst.ShowThrobber();
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Purchase(productID, 1, onInappPurchaseCallback);
		}
	}

	private void onInappPurchaseCallback(VelraRia.Parameter arg, VelraRia.Error err)
	{
		// A store error hides the throbber, finishes the transaction as failed and releases the
		// purchase guard.
		if (err != null && err.code != VelraRia.Error.Code.SUCCESS)
		{
			Singleton<UIThrobber>.Inst.HideThrobber();
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(false);
			_isProcessingPurchase = false;
			return;
		}

		if (arg != null && ((Dictionary<string, object>)arg).ContainsKey("pid"))
		{
			// The receipt goes into the shared InAppProductList.Proudctreceipt, and the price unit
			// and amount for that PID are then read back for the server call.
			InAppProductList.Proudctreceipt.PID = ((Dictionary<string, object>)arg)["pid"] as string;
			InAppProductList.Proudctreceipt.Quantity = 1;
			var receipt = ((Dictionary<string, object>)arg)["receipt"] as Dictionary<string, object>;
			InAppProductList.Proudctreceipt.ReceiptData = (string)receipt["GOOGLEPLAY_RECEIPT"];
			InAppProductList.Proudctreceipt.Signature = (string)receipt["GOOGLEPLAY_SIGNATURE"];

			string priceUnit = string.Empty;
			float realPrice = 0f;
			InAppProductList.GetPriceInfo(InAppProductList.Proudctreceipt.PID, ref priceUnit, ref realPrice);

			// A null response shows the disconnected box and a nonzero result shows the server
			// error; both return before Inapp_Finish is called.
			Res_Shop_BuyPackageItem_Money res_Shop_BuyPackageItem_Money = NetModule.Shop_BuyPackageItem_Money(_shopID, InAppProductList.Proudctreceipt, InAppProductList.Proudctreceipt.Signature, priceUnit, realPrice);
			if (res_Shop_BuyPackageItem_Money == null)
			{
				Singleton<UIThrobber>.Inst.HideThrobber();
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			if (res_Shop_BuyPackageItem_Money.mResult != 0)
			{
				Singleton<UIThrobber>.Inst.HideThrobber();
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Shop_BuyPackageItem_Money.mResult);
				return;
			}

			_firstInAppPurchase = res_Shop_BuyPackageItem_Money.mFirstInAppPurchase;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102317), Singleton<DataMgr>.Inst.GetStringNameData(_shopID)), MODAL_TYPE.OK, onConfirmMsgBox);

			// Adds the server's new mail count to the unread total and pushes it to the top menu
			// badge.
			LobbyInfo.General_CityInfo.mNonReadPostCnt += res_Shop_BuyPackageItem_Money.mAddPostCount;
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);

			Singleton<UIThrobber>.Inst.HideThrobber();
			// The store transaction is finished as successful only after the server has accepted
			// it.
			ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Inapp_Finish(true);
		}
	}
	private void onConfirmMsgBox(MSGBOX_RESULT result)
	{
		// Invoke by name runs delayedCloseWindow one second later, whatever the box result.
		base.Invoke("delayedCloseWindow", 1f);
	}
	private void delayedCloseWindow()
	{
		base.OnClick_Exit();

		if (_firstInAppPurchase == 1)
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFirstInAppPurchase();
	}

	public void OnClick_Link()
	{
		Application.OpenURL(Singleton<DataMgr>.Inst.GetStringDescData(102318));
	}
}
