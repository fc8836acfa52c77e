/*
 * Closes a mine plunder battle. Init switches the gold, ruby, win and lose visuals and the title
 * texts by outcome, then reports the result, plunder index and clear time to the server. It then
 * shows the gold and ruby gained and stores the server's balances locally. It returns false on a
 * null response, a server error code or a logged exception. OnButtonToOutgame hands off to the
 * in-game UI handler's field-map action.
 */
using System;
using UnityEngine;
using masquerade.data_result;
using masquerade_netmodule;

public class UIResultMinePlunder : MonoBehaviour
{
    [SerializeField]
    private UILabel _lblTitle;
    [SerializeField]
    private UISprite _sprGoldIcon;
    [SerializeField]
    private UILabel _lblGoldCount;
    [SerializeField]
    private UISprite _sprRubyIcon;
    [SerializeField]
    private UILabel _lblRubyCount;
    [SerializeField]
    private UILabel _lblResult;
    [SerializeField]
    private UISprite _sprWin;
    [SerializeField]
    private UISprite _sprLose;
    
    public bool Init(bool isSuccess)
    {
        try
        {
            // Visuals and texts are set before the server call, so they stay in place even when
            // the call fails and Init returns false.
            NGUITools.SetActive(_sprGoldIcon.gameObject, isSuccess);
            NGUITools.SetActive(_lblGoldCount.gameObject, isSuccess);
            NGUITools.SetActive(_sprRubyIcon.gameObject, isSuccess);
            NGUITools.SetActive(_lblRubyCount.gameObject, isSuccess);

            NGUITools.SetActive(_sprWin.gameObject, isSuccess);
            NGUITools.SetActive(_sprLose.gameObject, !isSuccess);

            _lblTitle.text = isSuccess ? Singleton<DataMgr>.Inst.GetStringNameData((int)STRING_KEY.MP_REWARD_WIN_TITLE) : Singleton<DataMgr>.Inst.GetStringNameData((int)STRING_KEY.MP_REWARD_LOSE_TITLE);
            _lblResult.text = isSuccess ? Singleton<DataMgr>.Inst.GetStringNameData((int)STRING_KEY.MP_REWARD_WIN_SUB) : Singleton<DataMgr>.Inst.GetStringNameData((int)STRING_KEY.MP_REWARD_LOSE_SUB);

            Res_Mine_PlunderEnd res = NetModule.Mine_PlunderEnd(GameMgr.Inst.MineIdx, GameMgr.Inst.BattleSesssionKey, 
                                                                isSuccess ? (byte)ResultType.Win : (byte)ResultType.Lose, 
                                                                GameMgr.Inst.PlunderIdx, StageMgr.Inst.GetClearTimeForNetModule());

            // A null result means no response, so the disconnect box is shown and the stage is
            // force-destroyed. An error code only shows a message box that returns to the field
            // map.
            if (res == null)
            {
                GameUIMgr.Inst.ShowDisconnectedMsgbox();
                StageMgr.Inst.ForceDestroy();
                return false;
            }
            else if (res.mResult != (short)ERROR_CODE.ERR_SUCCESS)
            {                
                GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult, MonoBehaviourSingleton<InGameUIHandler>.Inst.OnMsgBoxResultToFieldMap);
                return false;
            }

            //  순서 중요. Res의 골드/루비에서 마인방문 때 보유하고 있던 골드/루비를 뺀 획득량
            int remainGold = res.mRemainGold - GameMgr.Inst.UserInfo.Gold;
            int remainRuby = res.mRemainRuby - GameMgr.Inst.UserInfo.Ruby;
            // remainGold and remainRuby are the server balance minus what the user held before.
            // Holding 2000 gold with mRemainGold 2600 shows 600. On a loss, both values are
            // computed but not displayed.
            if (isSuccess)
            {
                _lblGoldCount.text = remainGold.ToString();
                _lblRubyCount.text = remainRuby.ToString();
            }            

            // Balances take the server values whether the plunder succeeded or not.
            GameMgr.Inst.UserInfo.Gold = res.mRemainGold;
            GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }

        return true;
    }

    public void OnButtonToOutgame()
    {
        MonoBehaviourSingleton<InGameUIHandler>.Inst.OnButtonToFieldMap();
    }

    private void OnDestroy()
    {
        // Releases the serialized references when the component is destroyed.
        _lblTitle = null;
        _sprGoldIcon = null;
        _lblGoldCount = null;
        _sprRubyIcon = null;
        _lblRubyCount = null;
        _lblResult = null;
    }
}
