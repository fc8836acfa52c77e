/*
 * Fills one achievement row of a scroll list from an AchievementInfo_Client and routes its reward
 * button through the parent popup. Init runs first and stores the parent, the info and a lazily
 * loaded reward icon, then sets the title, description, progress, reward groups and a three-state
 * claim button. A click hands the row's list index and onStartEffect to the parent, which may call
 * back to play the take-reward effect. When that effect ends, onFinishEffect sends the same index
 * back to the parent by message.
 */
using UnityEngine;

public class UIScrollAchievementContent : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle;
    [SerializeField]
    private UILabel _lblDesc;
    [SerializeField]
    private UISlider _sliderReteGoal;
    [SerializeField]
    private UILabel _lblReteGoal;
    [SerializeField]
    private GameObject _goRewardInfo;
    [SerializeField]
    private GameObject _goParentItemSimple;
    [SerializeField]
    private UILabel _lblRewardInfoName;
    [SerializeField]
    private UILabel _lblRewardInfoCount;
    [SerializeField]
    private GameObject _goRewardVIPEXP;
    [SerializeField]
    private UISprite _sprRewardVIPEXP;
    [SerializeField]
    private UILabel _lblRewardVIPEXP;
    [SerializeField]
    private UIButton _btnRewardBtnPossible;
    [SerializeField]
    private UILabel _lblRewardBtnPossible;
    [SerializeField]
    private UISprite _sprRewardBtnPossibleBG;
    [SerializeField]
    private UISprite _sprRewardBtnPossibleEff;
    [SerializeField]
    private NSUIEffect _goTakeRewardEff;
    [SerializeField]
    private UISprite _sprTakeCheck_Block;

    private AchievementInfo_Client _achievementDetailInfo;
    private UIPopupAchievement _parentUI;
    private UIGameItemSimpleIconInfo _simpleIcon;

    /// <summary>
    /// Most widgets are null-checked, so a row prefab may omit them; any exception is logged and
    /// returned as false instead of thrown.
    /// </summary>
    public bool Init(UIPopupAchievement parentUI, AchievementInfo_Client achievementInfo)
    {
        try
        {
            _parentUI = parentUI;
            _achievementDetailInfo = achievementInfo;
            // Stops an effect still playing on this row before its data is replaced.
            if (_goTakeRewardEff != null)
            {
                _goTakeRewardEff.Stop();
            }

            if (_lblTitle != null)
            {
                _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(achievementInfo.Data.Index);
            }

            if (_lblDesc != null)
            {
                _lblDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(achievementInfo.Data.Index);
            }

            int goalCnt = achievementInfo.Data.GoalCount;
            int curCnt = achievementInfo.Info.mPoint;

            // For costume goals both the goal and the current point pass through
            // getCountByBitValue, so the row shows counts rather than the raw values.
            if (achievementInfo.Data.ObjectType == OBJECTTYPE.GET_COSTUME)
            {
                goalCnt = getCountByBitValue(goalCnt);
                curCnt = getCountByBitValue(curCnt);
            }

            // Clamps progress to the goal so the label never exceeds it and the slider stays at
            // most 1: a goal of 10 with 14 points shows 10/10.
            curCnt = Mathf.Min(curCnt, goalCnt);
            curCnt = curCnt > goalCnt ? goalCnt : curCnt;

            if (_sliderReteGoal != null)
            {
                // The float cast is needed, because integer division of 3 by 4 would give 0
                // instead of 0.75.
                _sliderReteGoal.value = (float)curCnt / goalCnt;
            }

            if (_lblReteGoal != null)
            {
                _lblReteGoal.text = curCnt.ToString("#,0") + "/" + goalCnt.ToString("#,0");
            }

            // Both reward groups start hidden, and the loop below shows only those that have a
            // matching entry, so a row with no VIPEXP entry keeps that group off.
            if (_goRewardInfo != null)
            {
                _goRewardInfo.SetActive(false);
            }
            if (_goRewardVIPEXP != null)
            {
                _goRewardVIPEXP.SetActive(false);
            }

            // VIPEXP entries fill the VIPEXP group, and every other entry fills the single shared
            // icon and labels, so with several non-VIPEXP entries the last one is what remains
            // shown.
            for (int i = 0; i < achievementInfo.Data.StructREWARDGROUP.Length; i++)
            {
                REWARDTYPE rType = achievementInfo.Data.StructREWARDGROUP[i].Reward_Type;
                if (rType == REWARDTYPE.VIPEXP)
                {
                    if (_goRewardVIPEXP != null)
                    {
                        _goRewardVIPEXP.SetActive(true);
                    }

                    // The sprite field is passed by ref, so GameUIMgr may assign a different
                    // sprite into it.
                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(rType, ref _sprRewardVIPEXP);
                    if (_lblRewardVIPEXP != null)
                    {
                        _lblRewardVIPEXP.text = achievementInfo.Data.StructREWARDGROUP[i].Reward_Amount.ToString("#,0");
                    }
                    continue;
                }

                if (_goRewardInfo != null)
                {
                    _goRewardInfo.SetActive(true);
                }

                // The icon is loaded under the item parent only once and is reused by later Init
                // calls and later loop passes.
                if (_simpleIcon == null)
                {
                    _simpleIcon = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(_goParentItemSimple.transform);
                }
                _simpleIcon.InitByRewardType(rType, 0, 0, achievementInfo.Data.StructREWARDGROUP[i].Reward_Index, false, true, true);

                if (_lblRewardInfoName != null)
                {
                    _lblRewardInfoName.text = _simpleIcon.GetItemName();
                }

                if (_lblRewardInfoCount != null)
                {
                    _lblRewardInfoCount.text = "x " + achievementInfo.Data.StructREWARDGROUP[i].Reward_Amount.ToString("#,0");
                }
            }

            // mReward picks one of three button states: 2 disables the button, uses the list
            // background, shows the check block and takes a different name string; 1 enables the
            // button with the highlight effect; any other value disables it with the off text
            // colour.
            if (achievementInfo.Info.mReward == 2) //達成済み
            {
                // バットンの有効・無効
                if (_btnRewardBtnPossible != null)
                    _btnRewardBtnPossible.enabled = false;

                if (_sprRewardBtnPossibleBG != null)
                    _sprRewardBtnPossibleBG.spriteName = "bg_list";

                // 未達ボタンのグリッド
                if (_sprRewardBtnPossibleEff != null)
                    _sprRewardBtnPossibleEff.enabled = false;

                if (_lblRewardBtnPossible != null)
                    _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102031);

                if (_lblRewardBtnPossible != null)
                    _lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();

                if (_sprTakeCheck_Block != null)
                {
                    _sprTakeCheck_Block.enabled = true;
                }
            }
            else if (achievementInfo.Info.mReward == 1) //達成中
            {
                // バットンの有効・無効
                if (_btnRewardBtnPossible != null)
                    _btnRewardBtnPossible.enabled = true;

                if (_sprRewardBtnPossibleBG != null)
                    _sprRewardBtnPossibleBG.spriteName = "btn_y";

                // 達成ボタンのグリッド
                if (_sprRewardBtnPossibleEff != null)
                    _sprRewardBtnPossibleEff.enabled = true;

                if (_lblRewardBtnPossible != null)
                    _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);

                if (_lblRewardBtnPossible != null)
                    _lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOn();

                if (_sprTakeCheck_Block != null)
                {
                    _sprTakeCheck_Block.enabled = false;
                }
            }
            else //未達成
            {
                // バットンの有効・無効
                if (_btnRewardBtnPossible != null)
                    _btnRewardBtnPossible.enabled = false;

                if (_sprRewardBtnPossibleBG != null)
                    _sprRewardBtnPossibleBG.spriteName = "btn_b";

                // 達成ボタンのグリッド
                if (_sprRewardBtnPossibleEff != null)
                    _sprRewardBtnPossibleEff.enabled = false;

                if (_lblRewardBtnPossible != null)
                    _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);

                if (_lblRewardBtnPossible != null)
                    _lblRewardBtnPossible.color = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetColorTextOff();

                if (_sprTakeCheck_Block != null)
                {
                    _sprTakeCheck_Block.enabled = false;
                }
            }
            return true;
        }
        catch (System.Exception ect)
        {
            CrashReportToolWrapper.LogHandledException(ect);
            return false;
        }
    }

    /// <summary>
    /// Returns true only when Argu2_Type is nonzero and at least one Argu2_Value element is
    /// nonzero; an empty array gives false.
    /// </summary>
    private bool isBitValue(AchievementData achievementData)
    {
        if (achievementData.Argu2_Type != 0)
        {
            for (int i = 0; i < achievementData.Argu2_Value.Length; i++)
            {
                if (achievementData.Argu2_Value[i] != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Maps a value whose lowest n bits are all set, with nothing above them, to n for n from 1 to
    /// 10: 7 (binary 111) gives 3 and 1023 gives 10. Any other value, such as 0, 5 or 2047, gives
    /// 0.
    /// </summary>
    public int getCountByBitValue(int bitValue)
    {
        switch (bitValue)
        {
            case 1: return 1;
            case 3: return 2;
            case 7: return 3;
            case 15: return 4;
            case 31: return 5;
            case 63: return 6;
            case 127: return 7;
            case 255: return 8;
            case 511: return 9;
            case 1023: return 10;
            default: return 0;
        }
    }

    /// <summary>
    /// Does nothing before Init; otherwise the parent receives this row's list index and
    /// onStartEffect, and the effect plays only if the parent invokes that callback.
    /// </summary>
    public void OnClick_RewardButton()
    {
        if (_parentUI == null)
        {
            return;
        }
        _parentUI.OnClickAchievementContent(ListItem.Index, onStartEffect);
    }

    /// <summary>
    /// Without a take-reward effect nothing plays and onFinishEffect never runs, so the parent gets
    /// no finish message from this row.
    /// </summary>
    private void onStartEffect()
    {
        if (_goTakeRewardEff != null)
        {
            _goTakeRewardEff.Play(onFinishEffect);
        }
    }

    /// <summary>
    /// SendMessage with DontRequireReceiver raises no error when the parent object has no
    /// onClickTakeRewardFinishEffect method.
    /// </summary>
    private void onFinishEffect()
    {
        _parentUI.SendMessage("onClickTakeRewardFinishEffect", this.ListItem.Index, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Drops the references to the serialized widgets when the row is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _lblTitle = null;
        _lblDesc = null;
        _sliderReteGoal = null;
        _lblReteGoal = null;
        _goRewardInfo = null;
        _goParentItemSimple = null;
        _lblRewardInfoName = null;
        _lblRewardInfoCount = null;
        _goRewardVIPEXP = null;
        _sprRewardVIPEXP = null;
        _lblRewardVIPEXP = null;
        _btnRewardBtnPossible = null;
        _lblRewardBtnPossible = null;
        _sprRewardBtnPossibleBG = null;
        _sprRewardBtnPossibleEff = null;
    }
}
