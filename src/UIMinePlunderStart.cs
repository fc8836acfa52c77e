/*
 * Shows the screen before a plunder fight and sends the plunder-start request as the popup opens.
 * Init sends the chosen mine and the caller's value to the server. It then writes the plunder
 * index, defender info, mine index, stage and PVP types and session key into GameMgr, and draws
 * both fighters. OnClick_Start_Plunder only loads the stage, so it relies on Init having stored
 * that state first.
 */
using System;
using UnityEngine;
using masquerade_netmodule;

public class UIMinePlunderStart : BasePopup
{
    public UISprite BackgroundImg;
    public UILabel MyClassName;
    public UILabel MyName;
    public ManneguinChar MyChar;
    [SerializeField] private UILabel _lblMyMeta;
    public UILabel TargetClassName;
    public UILabel TargetName;
    public ManneguinChar TargetChar;
    [SerializeField] private UILabel _lblTargetMeta;

    PlunderMineInfo _plunderMineInfo;

    private void OnDestroy()
    {
        BackgroundImg = null;
        MyClassName = null;
        MyName = null;
        MyChar = null;
        TargetClassName = null;
        TargetName = null;
        TargetChar = null;
        _plunderMineInfo = null;
    }

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            // The parameters are a PlunderMineInfo, a boxed long and a boxed int, in that order.
            // Unboxing needs the exact type, so a boxed int in the long slot throws
            // InvalidCastException; the catch logs it and returns false.
            _plunderMineInfo = (PlunderMineInfo)paramList[(int)UI_PARAMS.IDX_0];
            long mMyMeta = (long)paramList[(int)UI_PARAMS.IDX_1];
            // mMyMeta goes into the request, while myMetaInfo is only shown on the player's label.
            int myMetaInfo = (int)paramList[(int)UI_PARAMS.IDX_2];
            Res_Mine_PlunderStart res = NetModule.Mine_PlunderStart(mMyMeta, _plunderMineInfo.mMineIdx);
            if (res == null)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
                return false;
            }
            else if (res.mResult != 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult, null, false, false);
                return false;
            }

            // Every failure above returns before GameMgr is touched, so a refused start leaves the
            // earlier fight state in place.
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PlunderIdx = res.mPlunderIdx;
            // The defender as the server sends it (its character, mask, equipment and skills).
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo = res.mDefenseUserInfo;

            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.MineIdx = _plunderMineInfo.mMineIdx;

            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.StageType = STAGE_TYPE.PVP;
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPType = PVPType.Plunder;

            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.BattleSesssionKey = res.mPlunderSessionKey;

            MyClassName.text = Singleton<DataMgr>.Inst.GetStringNameData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID);
            MyName.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;
            _lblMyMeta.text = myMetaInfo.ToString();
            MyChar.InitData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ActiveMaskID, -1);
            MyChar.Show(true);

            TargetClassName.text = Singleton<DataMgr>.Inst.GetStringNameData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo.mCharID);
            TargetName.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo.mUserName;
            _lblTargetMeta.text = _plunderMineInfo.mDefenseMetaInfo.ToString();

            PCData targetPcData = Singleton<DataMgr>.Inst.GetPCData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo.mCharID);
            // The defender's model is shown only when its character ID has a PC table entry;
            // otherwise that mannequin stays as it was.
            if (targetPcData != null)
            {
                TargetChar.InitData(targetPcData.CharacterClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.PVPEnemyCharInfo.mMaskID, -1);
                TargetChar.Show(true);
            }

            return true;
        }
        catch (Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
    }

    /// <summary>
    /// Hides both mannequins, then loads the scene and prefab named by the stage that the plunder
    /// arena entry points to.
    /// </summary>
    public void OnClick_Start_Plunder()
    {
        MyChar.Show(false);
        TargetChar.Show(false);

        ArenaData data = Singleton<DataMgr>.Inst.GetArenaData(PVPType.Plunder);
        StageData stageData = Singleton<DataMgr>.Inst.GetStageData(data.StageIndex);
        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(stageData.BackGroundScene_Name, stageData.Prefap_Name, true);
    }
}
