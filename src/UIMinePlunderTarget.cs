/*
 * Lists plunder targets for a mine beside the player's own mannequin. Init requests the targets
 * for the mine index of the MineInfo passed in and fills the fixed array of target slots from the
 * result.
 */
using System;
using UnityEngine;

public class UIMinePlunderTarget : BasePopup
{
    public ManneguinChar MyChar;
    public UILabel TextMetaInfo;
    public UIMinePlunderTargetInfo[] PlunderTargetInfos;

    masquerade_netmodule.MineInfo _mineInfo;

    private void OnDestroy()
    {
        MyChar = null;
        TextMetaInfo = null;
        if(PlunderTargetInfos != null){for(int i=0;i<PlunderTargetInfos.Length;i++){PlunderTargetInfos[i]=null;}}PlunderTargetInfos=null;_mineInfo=null;
    }

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _mineInfo = (masquerade_netmodule.MineInfo)paramList[(int)UI_PARAMS.IDX_0];
            masquerade_netmodule.Res_Mine_GetPlunderList res = NetModule.Mine_GetPlunderList(_mineInfo.mMineIdx);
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

            // An empty list shows an error box with a fixed message ID, and the popup refuses to
            // open.
            if (res.mlistPlunderMineInfo.Count <= 0)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(112438, null, false, false);
                return false;
            }

            MyChar.InitData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ActiveMaskID, -1);
            MyChar.Show(true);
            TextMetaInfo.text = string.Empty;

            // Slots take list entries in order, and extra slots are hidden: with 5 slots and 3
            // targets, slots 0 to 2 are filled and 3 to 4 hidden. Entries past the last slot are
            // not shown.
            for (int i = 0; i < PlunderTargetInfos.Length; i++)
            {
                if(i < res.mlistPlunderMineInfo.Count)
                {
                    PlunderTargetInfos[i].gameObject.SetActive(true);
                    PlunderTargetInfos[i].Init(res.mlistPlunderMineInfo[i], _mineInfo.mMineIdx);
                }
                else
                {
                    PlunderTargetInfos[i].gameObject.SetActive(false);
                }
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
    /// The mannequin is hidden before the base exit runs.
    /// </summary>
    public override void OnClick_Exit()
    {
        MyChar.Show(false);
        base.OnClick_Exit();
    }

    public override void OnBackFromTop()
    {
        MyChar.Show(false);
    }

    /// <summary>
    /// OnBackFromTop only hides the mannequin. This rebuilds it from the current active character
    /// and mask instead of just showing it again, so any changes made in the meantime appear.
    /// </summary>
    public override void OnTop()
    {
        MyChar.InitData(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.CharClass, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ActiveMaskID, -1);
        MyChar.Show(true);
    }
}
