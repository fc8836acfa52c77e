/*
 * Holds game-wide session state on one persistent singleton: the user and settings objects, the
 * kind of stage being played and per-mode battle context for PVP, corps, plunder, mine and world
 * boss fights. Start runs as a coroutine: it creates UserInfo and GameSetting, initializes the UI
 * and audio managers, waits one frame, and only then raises IsExist and _initialized. RestartGame
 * reverses much of that. It resets time, UI, audio and other managers, swaps in a fresh UserInfo
 * and reloads the "Start" scene. Quick actions from outside route by string code to lobby screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

public class GameMgr : ImmortalMonoBehaviourSingleton<GameMgr>
{
    /// <summary>
    /// Static, so it can be checked without touching the singleton; it turns true one frame after
    /// Start begins and stays true afterwards.
    /// </summary>
    public static bool IsExist = false;

	public UserInfo UserInfo;
	public GameSetting GameSetting;

    public STAGE_TYPE StageType = STAGE_TYPE.NONE;
    public string BattleSesssionKey = null;
    public int QuestID;
    public PVPType PVPType;

    /// <summary>
    /// The stage being fought, kept on the current spot.
    /// </summary>
    public int StageID
    {
        // Goes through UserInfo, which Start assigns, so reading this before Start has run depends
        // on whatever UserInfo held before.
        get { return UserInfo.GetCurrSpot().StageID; }
    }

	public bool ShowNewAreaEffect = false;
	public bool ShowShopBeginnerPopUp = false; //케이크 사용유무파악 팝업
    public bool ShowShopBeginnerPopUp2 = false; //케이크 사용유무파악 팝업
	public bool ShowReivewPopUp = false; // 리뷰 팝업

	public bool MidLevelOpen = false; //팝업 체크
	public bool HighLevelOpen = false;
    
    public int SpecialStageNextContinueNeedRuby; // 특수 스테이지 추가 전투시에 필요할 루비
    public int SpecialStageRevivalCount;         // 특수 스테이지에서 실버 부활 구매시에 남은 전투 횟수

    public int DailyDungeonGameStartLevel = 0;
    /// <summary>
    /// Null until some code assigns a list; readers must handle null as well as empty.
    /// </summary>
    public List<masquerade_netmodule.DropItemInfo> ListDropItemInfo = null; // 몬스터를 죽이면서 획득한 장비들 목록

    public int CorpsBattleIndex = 0;
    public long CorpsBattleServerIdx = 0;
    public List<CorpBattleUser> CorpsBattleUserList = null; // 전투단 개인전에서 획득한 전투원 목록

    public long PlunderIdx = 0;

    public long MineIdx = 0;

    public bool IsPVPEnemyBOT;
    public OtherUserPresetInfo PVPEnemyCharInfo = null; // 거점 전투 플레이어 정보
    public PVPBOTInfo PVPBotCharInfo = null;// 거점 전투 봇 정보 
    public int WorldBossID = 0;

    public long WorldBossFullHP = 0;
    public long WorldBossHP = 0;
    public int WorldBossMyRank = 0;

    public bool IsWorldBossFirstJoinReward = false;
    public bool IsWorldBossWinGift = false;

    public bool IsRepeatBattle;
    public bool IsShowInspectByStageFailed = false;

    /// <summary>
    /// Returns the live list itself, so callers see later additions and can change it directly.
    /// </summary>
    public List<long> AcquiredNewEquipItemList { get { return _acquiredNewEquipItemList; } }

    List<long> _acquiredNewEquipItemList = new List<long>();
    /// <summary>
    /// The Contains check keeps each item index at most once, e.g. adding 7 twice leaves a single
    /// 7.
    /// </summary>
    public void AddAquiredNewEquipItem(long itemIdx)
    {
        if (!_acquiredNewEquipItemList.Contains(itemIdx))
        {
            _acquiredNewEquipItemList.Add(itemIdx);
        }
    }
    public void ClearAquiredNewEquipItemList()
    {
        _acquiredNewEquipItemList.Clear();
    }

    /// <summary>
    /// Acts only outside tutorials and only when MySpace is neither NONE nor InGame: "1" opens the
    /// field map, "2" the inventory popup, "3" the mask popup; any other code is ignored.
    /// </summary>
    public void GotoFromQuickAction(string MSG)
    {
        if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsTutorialing() == false)
        {
            if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.NONE &&
                ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace != MYSPACE.InGame)
            {
                switch (MSG)
                {
                    case "1":
                        MonoBehaviourSingleton<LobbyMgr>.Inst.ShowFieldMap();
                        break;
                    case "2":
                        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInventory");
                        break;
                    case "3":
                        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMask");
                        break;
                }
            }
        }
    }

	public override void InitInAwake()
    {
        if (_initialized) // Already initailized
		{
			return;
		}
    }

	private IEnumerator Start()
    {
        UserInfo = new UserInfo();
        GameSetting = new GameSetting();

        // 시작후에 사용되는 변수들 초기화
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.InitInAwake();
        ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.InitInAwake();

        // Waiting one frame means IsExist and _initialized become true only after the frame in
        // which the managers were initialized.
        yield return null;

        IsExist = true;
        
        _initialized = true;
    }

	/// <summary>
	/// Lets code that is not a MonoBehaviour run coroutines hosted on this persistent object; they
	/// stop if this object is disabled or destroyed.
	/// </summary>
	public Coroutine GMStartCoroutine(IEnumerator routine)
    {
       return StartCoroutine(routine);
    }

	IEnumerator RunWaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

	public void RestartGame(bool isLoadingTip = true)
    {
        // Resets time scale so a paused or slowed battle does not carry into the reloaded scene.
        Time.timeScale = 1.0f;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ClearUITutorial();
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CloseAllOpenedUI();

		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.BGMStop();
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.Finished();
		ImmortalMonoBehaviourSingleton<XignCodeMgr>.Inst.Finished();
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Finished();

        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo = null;
        // A new UserInfo replaces the previous one, so the reloaded scene starts without the old
        // user state.
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo = new UserInfo();

		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadScene("Start", true, false);
    }

    void invokeExitAfterLocalPush()
    {
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister(PUSHTYPE.LOGOUT_HOUR, null);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister(PUSHTYPE.LOGOUT_DAY, null);
        ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushRegister(PUSHTYPE.LOGOUT_WEEK, null);
    }

    void OnApplicationQuit()
    {
        // Runs the base quit handling before stopping Google Play video recording.
        base.OnApplicationQuit();

        GooglePlayManager.getInstance().closeGooglePlayServiceVideoRecording();
    }

    public bool IsStageOfPVP()
    {
        // Only personal and plunder PVP count here; the other stage types return false.
        if (StageType == STAGE_TYPE.PVP_PERSONAL || StageType == STAGE_TYPE.PVP_PLUNDER)
            return true;
        return false;
    }

    public bool IsStageOfCorps()
    {
        // Both the regular corps battle and the corps boss battle count as corps stages.
        if (StageType == STAGE_TYPE.CorpsBattle || StageType == STAGE_TYPE.CorpsBattleBoss)
            return true;
        return false;
    }

    /// <summary>
    /// Real seconds since startup at the most recent native activity log; it is updated on every
    /// call, whatever the action is.
    /// </summary>
    float _nativeActivityElapseTime = 0;

    public void LogFromUnityPlayerNativeActivity(string action)
    {
        _nativeActivityElapseTime = Time.realtimeSinceStartup;
    }
}
