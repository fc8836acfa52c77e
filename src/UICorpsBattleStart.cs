/*
 * Shows one corps battle in either its normal corps phase or its boss phase, and starts that
 * battle. Init takes a CorpBattleInfo as its first parameter, looks up the matching battle, stage
 * and boss NPC data, and fills the labels, layout widths and two reward tabs picked by the active
 * character class. If any of those lookups fails or anything throws, Init returns false. The start
 * button checks stamina, inventory and currency limits, refreshes the attending user list, then
 * asks the server to start the battle. It hands the session key and stage info to GameMgr before
 * Loading loads the scene. The party button fetches the same user list, sorted by kill count, and
 * feeds it to a recycle panel whose row callback works out shared ranks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

public class UICorpsBattleStart : BasePopup
{
    /// <summary>
    /// Value of mStatus for the normal corps phase. Init, gameStart and the reward setup branch on
    /// it.
    /// </summary>
    private const int CORPS_STATUS_CORPS = 1;
    /// <summary>
    /// Value of mStatus for the boss phase. Any status other than these two makes Init return false
    /// and makes gameStart do nothing.
    /// </summary>
    private const int CORPS_STATUS_BOSS = 3;

    [SerializeField] private UIDraggableRecyclePanel _dragPanelCharList;

    [SerializeField] private UILabel _lblCorpsName;
    [SerializeField] private UISprite _sprBoss;

    [SerializeField] private UISprite _sprRank;
    [SerializeField] private UILabel _lblCorpsDesc;
    /// <summary>
    /// Layout used in the corps phase: story text width, story background width, and local position
    /// of the recommended power block. Init applies these.
    /// </summary>
    [SerializeField] private int _normal_WidthStoryText = 360;
    [SerializeField] private int _normal_WidthStoryBG = 626;
    [SerializeField] private UnityEngine.Vector3 _normal_PosDifficult = UnityEngine.Vector3.zero;

    /// <summary>
    /// Layout used in the boss phase, where Init hides the party info block.
    /// </summary>
    [SerializeField] private int _boss_WidthStoryText = 875;
    [SerializeField] private int _boss_WidthStoryBG = 1139;
    [SerializeField] private UnityEngine.Vector3 _boss_PosDifficult = UnityEngine.Vector3.zero;

    [SerializeField] private UISprite _sprCorpsDescBG;

    [SerializeField] private UIProgressBar _progressBarCorpsProgress;
    [SerializeField] private UILabel _lblCorpsProgress;

    [SerializeField] private GameObject _goPartyInfo;       // 파티인원, 상세정보 전체
    [SerializeField] private UILabel _lblPartyUserInfo;

    [SerializeField] private GameObject _goPartyUserList;

    [SerializeField] private UIToggle _toggleTabClearReward_1st;
    [SerializeField] private UIToggle _toggleTabClearReward_2st;

    [SerializeField] private UILabel _lblTabClearReward_1st;
    [SerializeField] private UILabel _lblTabClearReward_1st_On;
    [SerializeField] private UILabel _lblTabClearReward_2st;
    [SerializeField] private UILabel _lblTabClearReward_2st_On;
    [SerializeField] private UIGrid _gridRewardItemIcon;
    /// <summary>
    /// Icons under the reward grid, passed by ref to GlobalFunction.ShowAcquireItemList on every
    /// tab refresh.
    /// </summary>
    private List<UIGameItemSimpleIconInfo> _listRewardItem;

    [SerializeField] private GameObject _goDifficult; // 추천 전투력 UI 전체.
    [SerializeField] private UILabel _recommandAttack;     // 추천 공격력
    [SerializeField] private UILabel _myAttack;            // 캐릭터의 공격력
    [SerializeField] private UILabel _recommandArmor;      // 추천 방어력
    [SerializeField] private UILabel _myArmor;             // 캐릭터의 방어력
    [SerializeField] private UILabel _lblCommentEnhanceGuide;  // "전투력을 올리세요!"
    [SerializeField] private UILabel _lblStaminaCost;        // 스태미나 소모량.

    /// <summary>
    /// Set by Init. The click handlers and the row callback read it later, so they assume Init
    /// succeeded.
    /// </summary>
    private CorpBattleInfo _corpsBattleInfo;   // 도벌 정보.
    private CorpsBattleData _corpsBattleData;   // 도벌을 실행하기 위한 데이터.
    private StageData _stageData;   // 실제 스테이지 정보.

    /// <summary>
    /// Reward pockets behind the two tabs. In the corps phase the 1st is the corps reward and the
    /// 2nd the boss reward. In the boss phase the 1st is the boss reward and the 2nd comes from the
    /// stage's StructFREEGH entry for the class. Both stay null for a class other than the three
    /// handled.
    /// </summary>
    private ItemPocketData _itemPocketData_1st;
    private ItemPocketData _itemPocketData_2st;

    /// <summary>
    /// Guard for gameStart: it is set before the server call and cleared after the load request, so
    /// a nested call in between returns at once.
    /// </summary>
    private bool _isOnClick_GameStart = false;

    /// <summary>
    /// Drops the references to widgets, list entries and battle data when the popup is destroyed.
    /// Each list slot is nulled before the list itself.
    /// </summary>
    void OnDestroy()
    {
        _lblCorpsName = null;
        _sprBoss = null;
        _lblCorpsDesc = null;
        _progressBarCorpsProgress = null;
        _lblCorpsProgress = null;

        _goPartyInfo = null;
        _lblPartyUserInfo = null;

        _lblStaminaCost = null;

        _gridRewardItemIcon = null;
        if (_listRewardItem != null)
        {
            for (int i = 0; i < _listRewardItem.Count; ++i)
                _listRewardItem[i] = null;
        }
        _listRewardItem = null;

        _corpsBattleInfo = null;
        _corpsBattleData = null;
    }

    /// <summary>
    /// paramList[0] must be a CorpBattleInfo. An empty array or a wrong type throws, and the catch
    /// turns that into false. Returns true only when the battle data, the stage for the current
    /// phase and the boss NPC all exist.
    /// </summary>
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _corpsBattleInfo = (CorpBattleInfo)paramList[0];
            // Looks up the table entry by mCorpBattleID, while the server calls further down use
            // mCorpBattleIdx instead.
            _corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(_corpsBattleInfo.mCorpBattleID);

            if (_corpsBattleData == null)
                return false;

            if (_corpsBattleInfo.mStatus == CORPS_STATUS_CORPS)
            {
                _stageData = Singleton<DataMgr>.Inst.GetStageData(_corpsBattleData.StageIndex_Corps);
                if (_stageData == null)
                    return false;

                _goPartyInfo.SetActive(true);
                _goDifficult.transform.localPosition = _normal_PosDifficult;
                _lblCorpsDesc.width   = _normal_WidthStoryText;
                _sprCorpsDescBG.width = _normal_WidthStoryBG;

                // 도벌 진행 상황.
                _lblCorpsProgress.text    = _corpsBattleInfo.mRemainNPCCnt + "/" + _corpsBattleData.MonsterNumber;
                // Label and bar both use mRemainNPCCnt over MonsterNumber; for example 3 and 12
                // give "3/12" and a bar value of 0.25. The party text below uses the owner-only
                // string when nobody attends; otherwise it passes mAttendUserCnt-1, so 4 attendees
                // format as the owner's nickname and 3.
                _progressBarCorpsProgress.value = (float)_corpsBattleInfo.mRemainNPCCnt / (float)_corpsBattleData.MonsterNumber;

                // 도벌 파티원의 정보.
                if( _corpsBattleInfo.mAttendUserCnt <= 0 )
                    _lblPartyUserInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112126), _corpsBattleInfo.mOwnerNickname);
                else
                    _lblPartyUserInfo.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112110), _corpsBattleInfo.mOwnerNickname, _corpsBattleInfo.mAttendUserCnt-1);

                // Tab 1 starts selected, and its pocket is the one drawn at the end of this
                // branch. Each tab has an off label and an on label, and both get the same text.
                _toggleTabClearReward_1st.value         = true;
                _lblTabClearReward_1st.text             = Singleton<DataMgr>.Inst.GetStringNameData(103107);
                _lblTabClearReward_1st_On.text          = Singleton<DataMgr>.Inst.GetStringNameData(103107);

                _toggleTabClearReward_2st.value         = false;
                _lblTabClearReward_2st.text             = Singleton<DataMgr>.Inst.GetStringNameData(103108);
                _lblTabClearReward_2st_On.text          = Singleton<DataMgr>.Inst.GetStringNameData(103108);

                // The active class picks which reward columns feed the two pockets.
                if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Lambast)
                {
                    _itemPocketData_1st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.CorpsRw_4La);
                    _itemPocketData_2st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4La);
                }
                else if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Phaedra)
                {
                    _itemPocketData_1st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.CorpsRw_4Ph);
                    _itemPocketData_2st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Ph);
                }
                else if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Reaper)
                {
                    _itemPocketData_1st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.CorpsRw_4Re);
                    _itemPocketData_2st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Re);
                }

                updateUIforDesireItemList(_itemPocketData_1st);
            }
            else if (_corpsBattleInfo.mStatus == CORPS_STATUS_BOSS)
            {
                _stageData = Singleton<DataMgr>.Inst.GetStageData(_corpsBattleData.StageIndex_Boss);
                if (_stageData == null)
                    return false;

                _goPartyInfo.SetActive(false);
                _goDifficult.transform.localPosition = _boss_PosDifficult;
                _lblCorpsDesc.width   = _boss_WidthStoryText;
                _sprCorpsDescBG.width = _boss_WidthStoryBG;

                _toggleTabClearReward_1st.value         = true;
                _lblTabClearReward_1st.text             = Singleton<DataMgr>.Inst.GetStringNameData(103108);
                _lblTabClearReward_1st_On.text          = Singleton<DataMgr>.Inst.GetStringNameData(103108);

                _toggleTabClearReward_2st.value         = false;
                _lblTabClearReward_2st.text             = Singleton<DataMgr>.Inst.GetStringNameData(104008);
                _lblTabClearReward_2st_On.text          = Singleton<DataMgr>.Inst.GetStringNameData(104008);

                // Maps the class to a StructFREEGH entry: Lambast 0, Phaedra 1, Reaper 2. If the
                // stage has too few entries, the index throws, the catch logs it, and Init returns
                // false.
                int idx = 0;                                 
                if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Phaedra)
                    idx = 1;
                else if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Reaper)
                    idx = 2;

                if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Lambast)
                {
                    _itemPocketData_1st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4La);
                    _itemPocketData_2st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[idx].FreeGH_PocketIndex);
                }
                else if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Phaedra)
                {
                    _itemPocketData_1st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Ph);
                    _itemPocketData_2st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[idx].FreeGH_PocketIndex);
                }
                else if (GameMgr.Inst.UserInfo.ActiveCharacterClass == CharacterClass.Reaper)
                {
                    _itemPocketData_1st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_corpsBattleData.BossRw_4Re);
                    _itemPocketData_2st                 = Singleton<DataMgr>.Inst.GetItemPocketData(_stageData.StructFREEGH[idx].FreeGH_PocketIndex);
                }

                updateUIforDesireItemList(_itemPocketData_1st);
            }
            else
                return false;

            // Both phases need the boss NPC, since its name goes into the title and the
            // description.
            NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData(_corpsBattleData.BossIndex);
            if (npcData == null)
                return false;

            // Falls back to the plain numeric rank when no rank data exists. The rank sprite
            // changes only when rank data exists and _sprRank is assigned.
            string rankText = _corpsBattleData.Rank.ToString();
            CorpsBattleRankData rankData = Singleton<DataMgr>.Inst.GetCorpsBattleRankData(_corpsBattleData.Rank);
            if (rankData != null)
            {
                rankText = Singleton<DataMgr>.Inst.GetStringNameData(rankData.StringIndex);

                if (_sprRank != null)
                    _sprRank.spriteName = rankData.ResourceName;
            }

            _lblCorpsName.text                  = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112103), Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex), rankText);
            _lblCorpsDesc.text                  = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112117), Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex));
            GameUIMgr.Inst.SetItemIcon(_corpsBattleData.AtlasName, _corpsBattleData.ResourceName, ref _sprBoss);
            // Shows TryAP plus ClearAP, the same sum OnClick_GameStart checks against stamina; for
            // example 5 and 3 show "x 8".
            _lblStaminaCost.text = "x "+(_stageData.TryAP + _stageData.ClearAP);

            setDifficult();

            // The party list stays hidden until OnClick_PartyUserDetailInfo opens it.
            _goPartyUserList.SetActive( false );
        }
        catch (Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }

        return true;
    }

    // 추천 전투력 설정.
    void setDifficult()
    {
        // Attack and armor are read from the active slot's CharProp after
        // ApplyEquippedItemsToCharProp runs. Both are rounded to int before being compared with
        // the stage's recommended minimum and maximum.
        ItemMgr.ApplyEquippedItemsToCharProp(null);
        float charAttack = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetAttackPower();
        float charArmor  = GameMgr.Inst.UserInfo.ActiveCharacterSlot.CharProp.GetBaseArmorPower();
        _myAttack.text   = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ATTACK, charAttack);
        _myArmor.text    = GlobalFunction.ChangeAbilityToString(ABILITY.INC_ARMOR, charArmor);

        if (_stageData != null)
        {
            GameUIMgr.SetCPTextWithColor(ref _recommandAttack, _stageData.RecommendedAttack_Min, _stageData.RecommendedAttack_Max, Mathf.RoundToInt(charAttack));
            GameUIMgr.SetCPTextWithColor(ref _recommandArmor, _stageData.RecommendedArmor_Min, _stageData.RecommendedArmor_Max, Mathf.RoundToInt(charArmor));

            // 전투력을 올리세요.
            _lblCommentEnhanceGuide.text = GameUIMgr.GetCommentEnhanceGuide(_stageData.RecommendedAttack_Min, Mathf.RoundToInt(charAttack), _stageData.RecommendedArmor_Min, Mathf.RoundToInt(charArmor));
        }
        else
        {
            _recommandAttack.text = string.Empty;
            _recommandArmor.text = string.Empty;
            _lblCommentEnhanceGuide.text = string.Empty;
        }
    }

    // 획득 가능한 아이템 목록
    void updateUIforDesireItemList(ItemPocketData itemPocketData)
    {
        // A null pocket leaves the grid showing whatever it held before.
        if (itemPocketData == null)
            return;

        GlobalFunction.ShowAcquireItemList(8, _gridRewardItemIcon.transform, ref _listRewardItem, itemPocketData.StructITEMGROUP);
        // Repositions the grid so the newly filled icons are laid out.
        _gridRewardItemIcon.Reposition();
    }

    /// <summary>
    /// Checks run in order: stage loaded, stamina, inventory space, currency limits. Each failing
    /// check returns early, and the stamina check also shows a message box.
    /// </summary>
    public void OnClick_GameStart()
    {
        if (_stageData == null)
            return;

        if (_stageData.TryAP + _stageData.ClearAP > GameMgr.Inst.UserInfo.Stamina)
        {
            GameUIMgr.Inst.ShowMsgBoxStaminaInSufficient();
            return;
        }

        if (GameMgr.Inst.UserInfo.GetItemMgr().CheckInventoryFull() == true)         // 인벤 공간 체크.
            return;

        // When this returns true, the start waits for deleCheckFullGoods, which is passed as the
        // callback.
        if (GlobalFunction.CheckFullGoodsByContentAction(deleCheckFullGoods, REWARDTYPE.GOLD, REWARDTYPE.RUBY) == true)
            return;

        // Refreshes GameMgr.CorpsBattleUserList with the server's attending users before the start
        // request.
        netModuleJoinUserList();

        gameStart();
    }

    /// <summary>
    /// Only a YES answer goes on to gameStart. Any other result ends the start attempt.
    /// </summary>
    void deleCheckFullGoods(MSGBOX_RESULT result)
    {
        if (result == MSGBOX_RESULT.YES)
        {
            gameStart();
            return;
        }
    }

    /// <summary>
    /// Sends the start request that matches the phase.
    /// </summary>
    void gameStart()
    {
        if (_isOnClick_GameStart == true)
            return;
        _isOnClick_GameStart = true;

        if (_corpsBattleInfo.mStatus == CORPS_STATUS_CORPS)
            loadCorpsBattle();
        else if (_corpsBattleInfo.mStatus == CORPS_STATUS_BOSS)
            loadCorpsBossBattle();

        _isOnClick_GameStart = false;
    }

    /// <summary>
    /// A null response shows the disconnected alert, and a non-zero mResult shows the server error
    /// box for that code. On success it stores the stage type, session key, table index and server
    /// index in GameMgr and updates rubies from mRemainRuby. It then sets the page to return to and
    /// loads the stage.
    /// </summary>
    void loadCorpsBattle()
    {
        if ((_stageData == null) || (_corpsBattleInfo == null))
            return;

        Res_CorpsBattle_StartGame res = NetModule.CorpsBattle_StartGame(_corpsBattleInfo.mCorpBattleIdx);
        if (res == null)
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        GameMgr.Inst.StageType = STAGE_TYPE.CorpsBattle;
        GameMgr.Inst.BattleSesssionKey = res.mCorpPlaySessionKey;
        GameMgr.Inst.CorpsBattleIndex = _corpsBattleData.Index;
        GameMgr.Inst.CorpsBattleServerIdx = _corpsBattleInfo.mCorpBattleIdx;

        GameMgr.Inst.UserInfo.Ruby = res.mRemainRuby;

        // If MySpace is neither Lobby nor FieldMap, NextLobbyPage keeps its earlier value.
        if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.Lobby)
            LobbyInfo.NextLobbyPage = "UICity";
        else if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.FieldMap)
            LobbyInfo.NextLobbyPage = "UIFieldMapMenu";

        Loading.Inst.LoadStage(_stageData.BackGroundScene_Name, _stageData.Prefap_Name);
    }

    /// <summary>
    /// Same flow as loadCorpsBattle, except that it also stores the continue cost from the stage
    /// and the remaining continue count, and it leaves rubies untouched. Here the stage is checked
    /// only after the server has answered.
    /// </summary>
    void loadCorpsBossBattle()
    {
        Res_CorpsBattle_StartBossGame res = NetModule.CorpsBattle_StartBossGame(_corpsBattleInfo.mCorpBattleIdx);
        if (res == null)
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return;
        }

        if (res.mResult != 0)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
            return;
        }

        if (_stageData == null)
            return;

        GameMgr.Inst.StageType = STAGE_TYPE.CorpsBattleBoss;
        GameMgr.Inst.BattleSesssionKey = res.mCorpPlaySessionKey;
        GameMgr.Inst.CorpsBattleIndex = _corpsBattleData.Index;
        GameMgr.Inst.CorpsBattleServerIdx = _corpsBattleInfo.mCorpBattleIdx;
        GameMgr.Inst.SpecialStageNextContinueNeedRuby = _stageData.Revival_Ruby;
        GameMgr.Inst.SpecialStageRevivalCount = res.mRemainContinueCnt;

        if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.Lobby)
            LobbyInfo.NextLobbyPage = "UICity";
        else if (GameMgr.Inst.UserInfo.MySpace == MYSPACE.FieldMap)
            LobbyInfo.NextLobbyPage = "UIFieldMapMenu";

        Loading.Inst.LoadStage(_stageData.BackGroundScene_Name, _stageData.Prefap_Name);
    }

    /// <summary>
    /// Redraws the grid with the first tab's pocket, whose contents depend on the phase.
    /// </summary>
    public void OnClick_TabClearRewardItemInfo()
    {
        updateUIforDesireItemList(_itemPocketData_1st);
    }

    /// <summary>
    /// Redraws the grid with the second tab's pocket.
    /// </summary>
    public void OnClick_TabClearRewardItemInfoByBoss()
    {
        updateUIforDesireItemList(_itemPocketData_2st);
    }

    public void OnClick_ExitPartyUserDetailInfo()
    {
        _goPartyUserList.SetActive( false );
    }

    /// <summary>
    /// Fetches a fresh user list each time it opens, and stops if that fails. The panel is sized to
    /// the list, and row content comes from delegateCharList.
    /// </summary>
    public void OnClick_PartyUserDetailInfo()
    {
        if (!netModuleJoinUserList())
            return;

        _dragPanelCharList.Init(GameMgr.Inst.CorpsBattleUserList.Count, delegateCharList);

        long myUserIdx = GameMgr.Inst.UserInfo.UserIdx;
        // Scrolls so the user's own row is in view. For example, if the own row is at index 7,
        // moveIndex becomes 3 and the panel views item 3. An index of 4 or less, or -1 when the
        // user is not found, leaves the scroll where it is.
        int moveIndex = GameMgr.Inst.CorpsBattleUserList.FindLastIndex(data => data.mUserIdx == myUserIdx);
        if (moveIndex > 4) // visible MaxSlots = 4
        {
            moveIndex -= 4;
            _dragPanelCharList.ViewItemByIndex(moveIndex);
        }

        _goPartyUserList.SetActive( true );
    }

    /// <summary>
    /// Shows the disconnected alert or the server error box and returns false on failure. On
    /// success it replaces GameMgr.CorpsBattleUserList, which the row callback reads.
    /// </summary>
    bool netModuleJoinUserList()
    {
        Res_CorpsBattle_GetJoinUserList res = NetModule.CorpsBattle_GetJoinUserList(_corpsBattleInfo.mCorpBattleIdx);
        if (res == null)
        {
            GameUIMgr.Inst.ShowAlertDisconnectedMsgbox();
            return false;
        }

        if (res.mResult != 0)
        {
            GameUIMgr.Inst.ShowServerErrorMessageBox(res.mResult);
            return false;
        }

        GameMgr.Inst.CorpsBattleUserList = res.mlistAttendUser;
        // Sorts by kill count, highest first; for example kills 3, 10, 7 become 10, 7, 3.
        // List.Sort is not stable, so users with equal kills can come back in a different order on
        // each fetch.
        GameMgr.Inst.CorpsBattleUserList.Sort(delegate(CorpBattleUser a, CorpBattleUser b)
        {
            if (a.mKillCount > b.mKillCount) return -1;
            else if (a.mKillCount == b.mKillCount) return 0;
            else return 1;
        });

        return true;
    }

    /// <summary>
    /// Row callback for the recycle panel. The row is hidden first and shown again only when the
    /// index is in range, the row component exists and its Init succeeds.
    /// </summary>
    private void delegateCharList(UIListItem item, int index)
    {
        item.Target.SetActive(false);

        if (index >= GameMgr.Inst.CorpsBattleUserList.Count)
            return;

        UIScrollCorpsBattlePartyUser scrollCorpsBattlePartyUser = item.Target.GetComponent<UIScrollCorpsBattlePartyUser>();
        if (scrollCorpsBattlePartyUser == null)
            return;

        int rank = index;
        // Tied kill counts share the rank of the first row with that count: kills 10,10,10 show
        // ranks 1,1,1.
        while (rank > 0 && GameMgr.Inst.CorpsBattleUserList[rank-1].mKillCount == GameMgr.Inst.CorpsBattleUserList[index].mKillCount)
            rank--;

        // The rank is 1-based, so kills 10, 10, 7 show ranks 1, 1, 3. The bar value is kills over
        // MonsterNumber; for example 6 of 12 gives 0.5.
        if (!scrollCorpsBattlePartyUser.Init(rank+1, GameMgr.Inst.CorpsBattleUserList[index], (float)GameMgr.Inst.CorpsBattleUserList[index].mKillCount/_corpsBattleData.MonsterNumber))
            return;

        item.Target.SetActive(true);
    }
}
