/*
 * Fills one mannequin slot of the costume popup. Setup points a preview camera at this slot's
 * render texture, and RefreshCostumeItem stores a Costume_Client and redraws the name, stats,
 * ownership or price badges and the mannequin. The equip handler sends a use request. On success
 * it moves costume abilities on the active character slot, writes the new costume ID to the preset
 * and the slot, and plays an effect whose end callback re-pages and refreshes the owning popup.
 * The buy handler shows a one- or two-currency confirmation, and on YES it checks funds, sends a
 * buy request and copies the remaining currency back into the user info. Every handler reads
 * _costumeClient, and the popup callbacks read _popupcostume, so Setup must run before any click.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade;
using masquerade_netmodule;
using EG;

/// <summary>
/// One mannequin slot that shows a costume's name, stats, ownership or price badges, and a
/// render-texture preview.
/// </summary>
public class Costum_Item : MonoBehaviour
{
	[SerializeField]
	UILabel _costumName = null;
	[SerializeField]
	ManneguinChar _costumMannequin = null;
	[SerializeField]
	GameObject _renderTextureCharDisplay = null;
	[SerializeField]
	RenderTexture _renderTexture = null;
	[SerializeField]
	UIGameAbilitySimpleInfo[] _costumAbility = null;
	[SerializeField]
	GameObject _goAblity = null;
	[SerializeField]
	UILabel _costumAtk = null;
	[SerializeField]
	UILabel _costumDef = null;
	[SerializeField]
	UILabel _costumHp = null;
	[SerializeField]
	GameObject _goCostByOne = null;
	[SerializeField]
	GameObject _goCostByTwo = null;

	[SerializeField]
	GameObject _goHaveCostume = null;
	[SerializeField]
	GameObject _goUsingCostume = null;
	[SerializeField]
	GameObject _goCompareButton = null;

	[SerializeField]
	GameObject _goRewardCostume = null;
	/// <summary>
	/// Turned on for every unowned costume, whether it is sold for one currency, two currencies or
	/// given as a reward.
	/// </summary>
	[SerializeField]
	GameObject _goNoneCostume = null;

	[SerializeField]
	UILabel _lbCostByOne = null;
	[SerializeField]
	UISprite _spriteCostByOne = null;

	/// <summary>
	/// Indexed in step with _arrSpriteCostByTwo and StructPRICEGROUP, using the sprite array's
	/// length as the bound.
	/// </summary>
	[SerializeField]
	UILabel[] _arrLbCostByTwo = null;
	[SerializeField]
	UISprite[] _arrSpriteCostByTwo = null;
	
	[SerializeField]
	UILabel _lbRewardPoint = null;

	[SerializeField]
	GameObject _effect = null;
	
	[SerializeField]
	GameObject _goAbilityBack = null;
	[SerializeField]
	GameObject _goNewBadge = null;
	[SerializeField]
	GameObject _goHotBadge = null;
	
	/// <summary>
	/// Set by Setup and used by the equip-effect callback and the buy callback to refresh the whole
	/// popup.
	/// </summary>
	UIPopUpCostume _popupcostume = null;
	GameObject _goCameraRenderTexture = null;
	Costume_Client _costumeClient = null;
	
	Vector3 _mannequinPos = Vector3.zero;
	/// <summary>
	/// Set only after a successful use response, and cleared in Delegate_EndEff.
	/// </summary>
	bool _isEquip = false;
	int _state = 0;
	
    /// <summary>
    /// Drops references to serialized widgets, the preview camera and the popup, while
    /// _costumeClient keeps its value.
    /// </summary>
    void OnDestroy()
    {
		_costumName = null;
		_costumMannequin = null;
		_renderTextureCharDisplay = null;
		_renderTexture = null;
		_costumAtk = null;
		_costumDef = null;
		_costumHp = null;
		_goCameraRenderTexture = null;
		_popupcostume = null;
    }
	/// <summary>
	/// The popup calls this for each visible slot with that slot's preview camera. The camera
	/// object must carry a Camera component.
	/// </summary>
	public void Setup(GameObject camera, Costume_Client client, UIPopUpCostume uipopupcostume)
	{
		_goCameraRenderTexture = camera;
		// The shared camera renders into this slot's own texture, so each slot needs a distinct
		// camera.
		_goCameraRenderTexture.GetComponent<Camera>().targetTexture = _renderTexture;

		_popupcostume = uipopupcostume;

		RefreshCostumeItem(client);
	}
	//costumeInfo
	public void RefreshCostumeItem(Costume_Client costumeClient)
	{
		// Stored before drawing because all three steps below and every click handler read it.
		// refreshMannequinChar reads its data directly, so a non-null client is expected here.
		_costumeClient = costumeClient;

		SetAblity();
		RefreshCostumeItemUI();
		refreshMannequinChar();
		
		// Stops any equip effect still playing on this slot when it is redrawn with new data.
		_effect.GetComponent<NSUIEffect>().Stop();
	}
	
    void SetAblity()
    {
		if(_costumeClient == null)
		{
			return;
		}
		
		// The display name comes from the string table through the costume's StringIndex.
		_costumName.text = Singleton<DataMgr>.Inst.GetStringNameData(_costumeClient.data.StringIndex);
		
        // The ATK/DEF/HP block hides only when all three main values are zero, and the labels then
        // keep older text.
        if( _costumeClient.data.StructMAINABILITYGROUP[0].MainAbility_Value == 0f &&
            _costumeClient.data.StructMAINABILITYGROUP[1].MainAbility_Value == 0f &&
            _costumeClient.data.StructMAINABILITYGROUP[2].MainAbility_Value == 0f)
        {
            if(_goAblity != null)
            {
                _goAblity.SetActive(false);
            }
        }
        else
        {
            if(_goAblity != null)
            {
                _goAblity.SetActive(true);
            }

            // The values are floats shown with ToString, so 12.5f appears as "12.5" and 30f as
            // "30".
            _costumAtk.text = _costumeClient.data.StructMAINABILITYGROUP[0].MainAbility_Value.ToString();
            _costumDef.text = _costumeClient.data.StructMAINABILITYGROUP[1].MainAbility_Value.ToString();
            _costumHp.text = _costumeClient.data.StructMAINABILITYGROUP[2].MainAbility_Value.ToString();
        }
        
        _goAbilityBack.SetActive(true);

        // Each widget takes the sub-ability entry at the same index, so widget 0 shows entry 0.
        for(int i = 0; i < _costumAbility.Length; i++)
        {
            _costumAbility[i].InitFixedSubAbil(_costumeClient.data.StructSUBABILITYGROUP[i].SubAbility_Type, _costumeClient.data.StructSUBABILITYGROUP[i].SubAbility_Value, true);
        }

        // The sub-ability background hides only when the first two sub types are both 0.
        if(_costumeClient.data.StructSUBABILITYGROUP[0].SubAbility_Type == 0 && _costumeClient.data.StructSUBABILITYGROUP[1].SubAbility_Type == 0)
        {
            _goAbilityBack.SetActive(false);
        }
    }

    /// <summary>
    /// Every state and badge object is switched off first, so a reused slot keeps nothing from the
    /// costume it showed before.
    /// </summary>
    void RefreshCostumeItemUI()
    {
		_goHaveCostume.SetActive(false);
		_goUsingCostume.SetActive(false);
		_goCostByOne.SetActive(false);
		_goCostByTwo.SetActive(false);
        _goRewardCostume.SetActive(false);
        _goNoneCostume.SetActive(false);

        _goHotBadge.SetActive(false);
        _goNewBadge.SetActive(false);

        // The compare button needs an equipped costume to compare against, and it is hidden again
        // for the one already in use.
        if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCostumeID == 0)
        {
            _goCompareButton.SetActive(false);
        }
        else
        {
            _goCompareButton.SetActive(true);
        }

		if(_costumeClient != null)
		{
			// A non-null info means the server lists the costume as owned. An mUse of 1 marks the
			// one worn now, and any other value shows the owned badge.
			if(_costumeClient.info != null)
			{
				if(_costumeClient.info.mUse == 1)
				{
					_goUsingCostume.SetActive(true);
					_goCompareButton.SetActive(false);
				}
				else
				{
					_goHaveCostume.SetActive(true);
				}
			}
			else //COST OR REWARD
			{
                // Shop badges apply only to unowned costumes, and badge values other than HOT and
                // NEW show neither.
                switch(_costumeClient.data.ShopBadge)
                {
                    case masquerade.SHOPBADGE.HOT:
                        _goHotBadge.SetActive(true);
                    break;
                    case masquerade.SHOPBADGE.NEW:
                        _goNewBadge.SetActive(true);
                    break;
                }
				
				// A second currency of NONE means a single price. A first currency of NONE then
				// means a reward costume that shows description text in place of a price.
				if(_costumeClient.data.StructPRICEGROUP[1].Currency == CURRENCY.NONE)
				{
                    _goNoneCostume.SetActive(true);
					_goCostByOne.SetActive(true);
					
                    // The price text is written before the currency is known. In the NONE case
                    // below, the whole price group is hidden again.
                    _lbCostByOne.text = Text.Str(_costumeClient.data.StructPRICEGROUP[0].PriceValue);

                    switch(_costumeClient.data.StructPRICEGROUP[0].Currency)
                    {
                        case CURRENCY.GOLD:
                            _spriteCostByOne.spriteName = "icon_gold";
                        break;
                        case CURRENCY.RUBY:
                            _spriteCostByOne.spriteName = "icon_ruby";
                        break;
                        case CURRENCY.TOPAZ:
                            _spriteCostByOne.spriteName = "icon_topaz";
                        break;
                        case CURRENCY.NONE:
                            _goNoneCostume.SetActive(true);
                            _goCostByOne.SetActive(false);
                            _goRewardCostume.SetActive(true);
                            _lbRewardPoint.text = Singleton<DataMgr>.Inst.GetStringDescData(_costumeClient.data.StringIndex);
                        break;
                    }
				}
				else
				{
					_goNoneCostume.SetActive(true);
					_goCostByTwo.SetActive(true);
					// A currency outside gold, ruby and topaz leaves that sprite with its previous
					// name.
					for(int i=0; i < _arrSpriteCostByTwo.Length; i++)
					{
						_arrLbCostByTwo[i].text = Text.Str(_costumeClient.data.StructPRICEGROUP[i].PriceValue);

						switch(_costumeClient.data.StructPRICEGROUP[i].Currency)
						{
							case CURRENCY.GOLD:
								_arrSpriteCostByTwo[i].spriteName = "icon_gold";
							break;
							case CURRENCY.RUBY:
								_arrSpriteCostByTwo[i].spriteName = "icon_ruby";
							break;
							case CURRENCY.TOPAZ:
								_arrSpriteCostByTwo[i].spriteName = "icon_topaz";
							break;
						}
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Dresses the mannequin as the active character's class in this costume, renders it through
	/// this slot's camera, then shows it idling.
	/// </summary>
	public void refreshMannequinChar()
	{
		_costumMannequin.SetupCostum(_goCameraRenderTexture ,ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass, _costumeClient.data, string.Empty);
		_costumMannequin.Show(true);
		_costumMannequin.PlayIdleAnim();
	}
//=================================
// event
//=================================
	public void OnClick_Equip()
	{
		// This blocks repeat equip requests until the equip effect finishes and Delegate_EndEff
		// clears the flag.
		if(_isEquip == true)
			return;
		
		// Uses info.mCostumeID, and info is set only for owned costumes. A null response means no
		// reply came back, and any other result code shows a server error.
		Res_Costume_Use res = NetModule.General_Costume_Use(_costumeClient.info.mCostumeID, 1);

		if(res == null)
		{
			// result 값이 없으면 네트워크 연결이 비정상입니다!
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		else if(res.mResult != (int)ResultCode.SUCCESS)
		{
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
			return;
		}
		
		// The flag and the effect start only after the server has accepted the change.
		_isEquip = true;
		_effect.GetComponent<NSUIEffect>().Play(Delegate_EndEff);
		
        CharacterSlot charmainslot = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot;
        // The old costume's ability comes off before the ID changes, and the new one goes on
        // after, so stats are never counted twice.
        charmainslot.CharProp.GetAbilityMgr().AddCostumeAbility(charmainslot.Info.mCostumeID, false);

        charmainslot.Info.mCostumeID = res.mUseCostumeID;

        charmainslot.CharProp.GetAbilityMgr().AddCostumeAbility(charmainslot.Info.mCostumeID, true);

        // The server's ID and visibility flag are written both to the preset in use and to the
        // active slot's info.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID = res.mUseCostumeID;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeVisable = res.mCostumeVisable;

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCostumeID = res.mUseCostumeID;
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mCostumeVisable = res.mCostumeVisable;
        
		// Marks only this local record as worn. The previously worn entry loses its mark when the
		// popup rebuilds its lists from the server in onRefreshUI.
		_costumeClient.info.mUse = 1;
	}
	
	/// <summary>
	/// Passed to the effect's Play call, so it runs when the equip effect ends.
	/// </summary>
	private void Delegate_EndEff()
	{
		_effect.GetComponent<NSUIEffect>().Stop();
		
		_isEquip = false;

		// Once the effect ends, the list re-sorts and jumps to page 0, where the newly equipped
		// costume now sits first.
		_popupcostume.SetSelectPage(0);
		// onRefreshUI fetches the list again and re-sorts it, so page 0 is drawn from fresh server
		// data.
		_popupcostume.onRefreshUI(_costumeClient.data.Type);
	}
	
	public void OnClick_Buy()
	{
		CostumeData data = _costumeClient.data;
		
		if(data == null)
    	{
        	return;
    	}
		
        //가면 코스튬은 팔지 않음
        if(data.Type == COSTUMETYPE.MASK)
            return;

        // A second currency other than NONE opens the two-price box, and otherwise the
        // single-price box uses entry 0. Both boxes reply through the same callback.
        if(data.StructPRICEGROUP[1].Currency != CURRENCY.NONE)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItemDouble(Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex),
            data.StructPRICEGROUP[0].Currency, data.StructPRICEGROUP[0].PriceValue,
            data.StructPRICEGROUP[1].Currency, data.StructPRICEGROUP[1].PriceValue,
            MessageBoxDelegateForBuy);
		}
		else 
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxBuyItem(data.StructPRICEGROUP[0].Currency, Singleton<DataMgr>.Inst.GetStringNameData(data.StringIndex),
            data.StructPRICEGROUP[0].PriceValue, MessageBoxDelegateForBuy);
		}
	}
	
	private void MessageBoxDelegateForBuy(MSGBOX_RESULT result)
	{
		// Any answer other than YES leaves everything unchanged.
		if (result == MSGBOX_RESULT.YES)
		{
			// Each price entry is checked before any request is sent, and the first shortfall
			// cancels the buy.
			for(int i = 0; i< _costumeClient.data.StructPRICEGROUP.Length; i++)
			{
				if(GlobalFunction.CheckGoodsInSufficient(_costumeClient.data.StructPRICEGROUP[i].Currency, _costumeClient.data.StructPRICEGROUP[i].PriceValue) == false)
				{
				    return;
				}
			}
			
			// One money entry is built for every price entry, including any whose currency is
			// NONE, with the currency sent as its int value.
			List<Costume_Buy_MoneyInfo> list = new List<Costume_Buy_MoneyInfo>();
			
			for(int i=0; i<_costumeClient.data.StructPRICEGROUP.Length; i++)
			{
				Costume_Buy_MoneyInfo info = new Costume_Buy_MoneyInfo();
				
				info.mMoneyType = (int)_costumeClient.data.StructPRICEGROUP[i].Currency;
				info.mUseMoney = _costumeClient.data.StructPRICEGROUP[i].PriceValue;
				
				list.Add(info);
			}
			
			Res_Costume_Buy res = NetModule.General_Costume_Buy(_costumeClient.data.Index, list);
			
			if(res == null)
			{
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                return;
			}
			else if(res.mResult != (int)ResultCode.SUCCESS)
			{
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
                return;
			}

			// The popup refreshes right after success and again once the wallet values below are
			// written.
			_popupcostume.onRefreshUI(_costumeClient.data.Type);
			
			// Wallet totals come from the server's remaining amounts, not from local subtraction.
			for(int i =0; i< res.mListMoney.Count; i++)
			{
				// Money types other than ruby, gold and topaz in the response are ignored.
				switch(res.mListMoney[i].mMoneyType)
				{
					case (int)CURRENCY.RUBY :
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mListMoney[i].mRemainMoney;
					break;
					case (int)CURRENCY.GOLD :
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mListMoney[i].mRemainMoney;
					break;
					case (int)CURRENCY.TOPAZ :
						ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz = res.mListMoney[i].mRemainMoney;
					break;
				}
			}
			
			_popupcostume.onRefreshUI(_costumeClient.data.Type);
		}
	}
	
	public void OnClick_Compare()
	{
        // Compares the costume in the preset now in use with this slot's costume. No popup opens
        // when that ID has no costume data.
        CostumeData costumeData = Singleton<DataMgr>.Inst.GetCostumeData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.UsingPresetInfo.mCostumeID);
        if(costumeData != null)
            MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupCostumeCompare", costumeData, _costumeClient.data);
	}
}
