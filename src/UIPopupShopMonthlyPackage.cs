/*
 * Shows the daily ruby amount of a subscription shop entry and claims the monthly reward from the
 * server when the player exits. Init reads the shop ID from the first parameter and finds the
 * subscription data through shopData.Index_Min. OnClick_Exit claims the reward and then either
 * closes the popup or shows the claimed amount.
 */
using UnityEngine;
using System;

public class UIPopupShopMonthlyPackage : BasePopup
{
    [SerializeField]
    UILabel _lblReceiveRuby;

    int _shopID;
    bool _isOnClick_Exit;

    void OnDestroy()
    {
        _lblReceiveRuby = null;
    }

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // paramList[0] must be a boxed int; a bad cast, a missing parameter or a missing label
            // throws, is caught below, and Init returns false.
            _shopID = (int)paramList[0];

            ShopData shopData = Singleton<DataMgr>.Inst.GetShopData(_shopID);
            if (shopData == null)
                return false;

            ShopSubscriptionData subscriptionData = Singleton<DataMgr>.Inst.GetShopSubscriptionData(shopData.Index_Min);
            if (subscriptionData == null)
                return false;
            // Format "#,0" groups thousands, so 1500 shows as "x1,500".
            _lblReceiveRuby.text = "x" + subscriptionData.daily_ruby.ToString("#,0");

            return true;
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }
    }

    public override void OnClick_Exit()
    {
        if (_isOnClick_Exit)
            return;
        // Guards against re-entry during the server call; every path below clears it again.
        _isOnClick_Exit = true;

        masquerade_netmodule.Res_Shop_RecvMonthlyItem res = NetModule.Shop_RecvMonthlyItem(_shopID);
        if (res == null)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _isOnClick_Exit = false;
            return;
        }
        else if (res.mResult != 0)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null);
            _isOnClick_Exit = false;
            return;
        }

        // From here the claim succeeded. A nonzero mRemainNextRecvTime adds the mail count and
        // closes the window, while zero leaves the popup open showing mAddRuby.
        _isOnClick_Exit = false;

        // 아직 받을 수있는 시간이 아니라면
        if (res.mRemainNextRecvTime != 0)
        {
            // 메일에 왔다
            LobbyInfo.General_CityInfo.mNonReadPostCnt += res.mAddPostCount;
            MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityTopMenu", "onSetPostBadge", LobbyInfo.General_CityInfo.mNonReadPostCnt);
            
            // 창을 닫는다
            base.OnClick_Exit();
            return;
        }

        // 보석수를 표시한다
        _lblReceiveRuby.text = "x" + res.mAddRuby.ToString("#,0");
    }
}
