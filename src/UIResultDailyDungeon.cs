/*
 * Finishes a daily dungeon run on the result screen. Init sends the clear time, max combo and kill
 * count to the server, then applies the response to the local user info: ticket count, gold, ruby
 * and items. It also fills the reward icon and the grade label. showRewardItemList picks one
 * reward to display from the deltas and list that Init computed. OnClick_Exit sets the city page
 * and daily dungeon popup in LobbyInfo before loading the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade.data_result;
using masquerade_packet;
using masquerade_netmodule;

public class UIResultDailyDungeon : MonoBehaviour
{
    [SerializeField]
    private UIGameItemSimpleIconInfo _rewardItem;
    [SerializeField]
    private UILabel _lblDailyDungeonGrade;

    public bool Init()
    {
        try
        {
            // The request always reports a win; no failure result is sent from this method.
            Req_WeekDungeon_EndStage req = new Req_WeekDungeon_EndStage();
            req.mPlaySessionKey = GameMgr.Inst.BattleSesssionKey;
            req.mClear = (byte)ResultType.Win;
            req.mClearTime = StageMgr.Inst.GetClearTimeForNetModule();
            req.mComboCount = StageMgr.Inst.MaxComboCount;
            req.mKillNPCCount = StageMgr.Inst.TotalMonsterKillCount;

            Res_WeekDungeon_EndStage res = NetModule.WeekDungeon_EndStage(req);
            // A null response is treated as a lost connection, so the stage is torn down as well.
            // A server error only shows a message box whose callback leads to the field map.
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

            // The ticket is taken off locally only after the server has confirmed success.
            GameMgr.Inst.UserInfo.DailyDungeonTicketCount -= 1;

            //  순서 중요. 현재 유저 골드/루비에서 Res의 골드/루비를 뺀 소모량 -> 아래 AddListItem함수 호출하면 UserInfo의 골드/루비가 다시 Res값으로 바뀜
            int gold = res.mRemainGold - GameMgr.Inst.UserInfo.Gold;   //  아이템 살때 사용한 골드
            int ruby = res.mRemainRuby - GameMgr.Inst.UserInfo.Ruby;   //  아이템 살때 사용한 루비

            GameMgr.Inst.UserInfo.Gold = res.mRemainGold;
            GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;

            // 존재하면 중복 획득 아이템 , 없으면 Null
            List<ItemInfo> remainItemList = GameMgr.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(res.mListAddItem);   
            
            GameMgr.Inst.UserInfo.GetItemMgr().AddListItem(res.mItemVersion, res.mListAddItem_Equip, res.mListAddItem, res.mNewMask);

            showRewardItemList(res.mListAddItem_Equip, remainItemList, res.mNewMask, gold, ruby);

            // 게임 완료 트래커 전송
            HiveMgr.Inst.Tracker_SendEvent(HiveMgr.TRACKER_EVENT.DailyDungeonComplete);
                    

            // Defaults to the normal-grade string. HARD selects the hard key and FREAK selects the
            // hell key; any other start level keeps the normal one.
            int titleLabelValue = (int)STRING_KEY.DAILY_DUNGEON_RESULT_DETAIL_GRADE_NORMAL;

            if (GameMgr.Inst.DailyDungeonGameStartLevel == (int)LEVEL_TYPE.HARD)
                titleLabelValue = (int)STRING_KEY.DAILY_DUNGEON_RESULT_DETAIL_GRADE_HARD;
            else if (GameMgr.Inst.DailyDungeonGameStartLevel == (int)LEVEL_TYPE.FREAK)
                titleLabelValue = (int)STRING_KEY.DAILY_DUNGEON_RESULT_DETAIL_GRADE_HELL;

            _lblDailyDungeonGrade.text = Singleton<DataMgr>.Inst.GetStringNameData(titleLabelValue);            
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows a single reward, checked in this order: positive gold, positive ruby, first etc item,
    /// first mask entry, first equip item. If none of these applies, the icon object is hidden. A
    /// mask entry is shown with count 1 and index 0, with the mask value passed as the id.
    /// </summary>
    private void showRewardItemList(List<ItemInfo_Equip> equipList, List<ItemInfo> etcList, List<int> listMask, int gold = 0, int ruby = 0)
    {

        if(gold > 0)
        {
            _rewardItem.InitByRewardType(REWARDTYPE.GOLD, gold);
        }
        else if(ruby > 0)
        {
            _rewardItem.InitByRewardType(REWARDTYPE.RUBY, ruby);
        }
        else if (etcList.Count > 0)
        {
            _rewardItem.InitByRewardType(REWARDTYPE.ITEM, (int)etcList[0].mCnt, etcList[0].mIdx, etcList[0].mID);
        }
        else if (listMask.Count > 0)
        {
            _rewardItem.InitByRewardType(REWARDTYPE.ITEM, 1, 0, listMask[0]);
        }
        else if (equipList.Count > 0)
        {
            _rewardItem.InitByRewardType(REWARDTYPE.ITEM, (int)equipList[0].mCnt, equipList[0].mIdx, equipList[0].mID);
        }
        else
            _rewardItem.gameObject.SetActive(false);
    }

    public void OnClick_Exit()
    {
        // These are set before LoadLobby so the lobby knows which page and popup to open, with the
        // popup type as the popup's parameter.
        LobbyInfo.NextLobbyPage = "UICity";
        LobbyInfo.NextLobbyPopup = "UIPopupDailyDungeon";
        LobbyInfo.NextLobbyPopupParamList = new object[] { (int)OPEN_POPUP_TYPE.DAILY_DUNGEON };

        Loading.Inst.LoadLobby(MYSPACE.Lobby, GameMgr.Inst.UserInfo.MyCity);
        StageMgr.Inst.ForceDestroy();
    }

    void OnDestroy()
    {
        // Drops the serialized references when the component is destroyed.
        _rewardItem = null;
        _lblDailyDungeonGrade = null;
    }
}
