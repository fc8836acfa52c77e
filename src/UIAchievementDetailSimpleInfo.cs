/*
 * Fills one achievement row in a scroll list from an AchievementInfo_Client. It shows the
 * localized title and description, a progress slider with a "done/goal" label, the reward icon or
 * VIP experience amount, and a claim button styled by the reward state. When the data's second
 * argument holds a nonzero value, goal and progress are read as bit masks and turned into counts
 * before the ratio is taken. A click on the claim button plays an optional effect and sends the
 * row's list index to the parent UI through SendMessage, and a second message follows when the
 * effect finishes. Init must run before any click, since it stores the parent and the achievement.
 */
using UnityEngine;

public class UIAchievementDetailSimpleInfo : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle = null;

    [SerializeField]
    private UILabel _lblDesc = null;

    [SerializeField]
    private UISlider _sliderReteGoal = null;

    [SerializeField]
    private UILabel _lblReteGoal = null;

    [SerializeField]
    private GameObject _goRewardInfo = null;

    [SerializeField]
    private UIGameItemIconInfo _lblRewardInfoIcon = null;

    [SerializeField]
    private UISprite _sprRewardInfoIcon = null;

    [SerializeField]
    private UISprite _sprRewardInfoIconBG = null;

    [SerializeField]
    private UILabel _lblRewardInfoName = null;

    [SerializeField]
    private UILabel _lblRewardInfoCount = null;

    [SerializeField]
    private GameObject _goRewardVIPEXP = null;

    [SerializeField]
    private UISprite _sprRewardVIPEXP = null;

    [SerializeField]
    private UILabel _lblRewardVIPEXP = null;

    [SerializeField]
    private UIButton _btnRewardBtnPossible = null;

    [SerializeField]
    private UILabel _lblRewardBtnPossible = null;

    [SerializeField]
    private UISprite _sprRewardBtnPossibleBG = null;

    [SerializeField]
    private UISprite _sprRewardBtnPossibleEff = null;

    [SerializeField]
    private Vector2 _iconSize = Vector2.zero;

    [SerializeField]
    private NSUIEffect _goTakeRewardEff = null;

    [SerializeField]
    private UISprite _sprTakeCheck_Block = null;

    /// <summary>
    /// Kept from Init so the click handler can log the category and index of this achievement.
    /// </summary>
    AchievementInfo_Client _achievementDetailInfo = null;
    /// <summary>
    /// Receiver of the SendMessage calls; clicks are ignored while it is null.
    /// </summary>
    private GameObject _parentUI;

    /// <summary>
    /// Returns false when any step throws, after reporting the exception to the crash tool; the row
    /// may then be only partly filled.
    /// </summary>
    public bool Init(GameObject parentUI, AchievementInfo_Client achievementInfo)
    {
        try
        {
            _parentUI = parentUI;
            _achievementDetailInfo = achievementInfo;

            // Stops any effect still playing from an earlier Init of this row, since scroll list
            // rows can be set up again.
            if (_goTakeRewardEff != null)
            {
                _goTakeRewardEff.Stop();
            }

            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(achievementInfo.Data.Index);
            _lblDesc.text = Singleton<DataMgr>.Inst.GetStringDescData(achievementInfo.Data.Index);

            int totalCount = achievementInfo.Data.GoalCount;
            int resultCount = achievementInfo.Info.mPoint;

            // Bit mask example: a goal of 7 and progress of 3 become counts of 3 and 2, so the row
            // shows 2/3.
            if (isBitValue(achievementInfo.Data))
            {
                totalCount = getCountByBitValue(totalCount);
                resultCount = getCountByBitValue(resultCount);
            }

            // Progress is capped at the goal, so the slider never passes 1 and the label reads
            // 10/10 rather than 12/10.
            resultCount = Mathf.Min(resultCount, totalCount);

            resultCount = resultCount > totalCount ? totalCount : resultCount;

            _sliderReteGoal.value = (float)resultCount / (float)totalCount;
            _lblReteGoal.text = Text.Str(resultCount.ToString("#,0"), "/", totalCount.ToString("#,0"));

            // Both reward sections start hidden and the icon starts empty, so a reused row with no
            // rewards shows none; the loop turns on only what matches.
            _goRewardInfo.SetActive(false);
            _goRewardVIPEXP.SetActive(false);

            _lblRewardInfoIcon.InitEmpty();

            // Every reward entry writes into the same widgets, so when several entries are of the
            // same kind, the last one is what shows.
            for (int ii = 0; ii < achievementInfo.Data.StructRewardGroup.Length; ii++)
            {
                RewardType type = (RewardType)achievementInfo.Data.StructRewardGroup[ii].Reward_Type;
                if (type == RewardType.VIPEXP)
                {
                    _goRewardVIPEXP.SetActive(true);
                    GameUIMgr.Inst.SetGoodsIcon(type, ref _sprRewardVIPEXP);
                    _lblRewardVIPEXP.text = achievementInfo.Data.StructRewardGroup[ii].Reward_Amount.ToString("#,0");
                }
                else if (type == RewardType.Item || type == RewardType.Gacha)
                {
                    _goRewardInfo.SetActive(true);
                    // Item and Gacha rewards look up the item data and let the icon component draw
                    // it; any other type gets a goods sprite on the plain icon background.
                    ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(achievementInfo.Data.StructRewardGroup[ii].Reward_Index);
                    _lblRewardInfoIcon.InitByDataID(this.gameObject, itemData.Index);
                    _lblRewardInfoName.text = Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex);
                    _lblRewardInfoCount.text = Text.Str("x ", achievementInfo.Data.StructRewardGroup[ii].Reward_Amount.ToString("#,0"));
                    _sprRewardInfoIcon.MakePixelPerfect();
                }
                else
                {
                    _goRewardInfo.SetActive(true);
                    GameUIMgr.Inst.SetGoodsIcon(type, ref _sprRewardInfoIcon);
                    GameUIMgr.Inst.SetItemIcon("icon_bg", ref _sprRewardInfoIconBG);
                    _lblRewardInfoName.text = string.Empty;
                    _lblRewardInfoCount.text = Text.Str("x ", achievementInfo.Data.StructRewardGroup[ii].Reward_Amount.ToString("#,0"));
                    // The goods sprite is forced to the size set in the inspector rather than its
                    // native pixel size.
                    _sprRewardInfoIcon.width = (int)_iconSize.x;
                    _sprRewardInfoIcon.height = (int)_iconSize.y;
                }
            }

            // ACHIEVEMENT_REWARD_TAKE            = 2,  // 보상 계정에 적용됨
            // ACHIEVEMENT_REWARD_TAKE_POSSIBLE   = 1,  // 보상 받기 가능
            // 그 외                                    // 보상 받기 불가능
            if (achievementInfo.Info.mReward == 2)
            {
                // Claimed state: the button is disabled, it gets the plain list background and no
                // glow, the claimed label is shown and the check overlay is visible.
                _btnRewardBtnPossible.enabled = false;
                _sprRewardBtnPossibleBG.spriteName = "bg_list";
                _sprRewardBtnPossibleEff.enabled = false;
                _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102031);
                _lblRewardBtnPossible.color = GameUIMgr.Inst.GetColorTextOn();
                
                _sprTakeCheck_Block.enabled = true;
            }
            else if (achievementInfo.Info.mReward == 1)
            {
                // Claimable state: this is the only branch that enables the button, with the
                // yellow background and the glow effect.
                _btnRewardBtnPossible.enabled = true;
                _sprRewardBtnPossibleBG.spriteName = "btn_y";
                _sprRewardBtnPossibleEff.enabled = true;
                _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
                _lblRewardBtnPossible.color = GameUIMgr.Inst.GetColorTextOn();
                _sprTakeCheck_Block.enabled = false;
            }
            else
            {
                // Any other value: the button is disabled and shows the same label as the
                // claimable state, but in the off text color.
                _btnRewardBtnPossible.enabled = false;
                _sprRewardBtnPossibleBG.spriteName = "btn_b";
                _sprRewardBtnPossibleEff.enabled = false;
                _lblRewardBtnPossible.text = Singleton<DataMgr>.Inst.GetStringNameData(102030);
                _lblRewardBtnPossible.color = GameUIMgr.Inst.GetColorTextOff();
                _sprTakeCheck_Block.enabled = false;
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the second argument type is set and at least one of its values is
    /// nonzero; an empty value array gives false.
    /// </summary>
    private bool isBitValue(AchievementData achievementData)
    {
        if (achievementData.Argu2_Type != ObjArgument.None)
        {
            for (int ii = 0; ii < achievementData.Argu2_Value.Length; ++ii)
            {
                if (achievementData.Argu2_Value[ii] != 0)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps a mask whose lowest n bits are set (2^n - 1, for n from 1 to 10) to n, so 31 gives 5.
    /// Any other value returns 0, including 0 itself, masks with gaps such as 5, and masks wider
    /// than 10 bits.
    /// </summary>
    public int getCountByBitValue(int bitValue)
    {
        switch (bitValue)
        {
            case 1:
                return 1;
            case 3:
                return 2;
            case 7:
                return 3;
            case 15:
                return 4;
            case 31:
                return 5;
            case 63:
                return 6;
            case 127:
                return 7;
            case 255:
                return 8;
            case 511:
                return 9;
            case 1023:
                return 10;
            default:
                break;
        }

        return 0;
    }

    /// <summary>
    /// The effect starts before the message is sent, so the parent hears of the click at once and
    /// later gets onClickTakeRewardFinishEffect through onFinishEffect.
    /// </summary>
    public void OnClick_RewardButton()
    {
        if (_parentUI == null) return;

        if (_goTakeRewardEff != null)
        {
            _goTakeRewardEff.Play(onFinishEffect);
        }

        Debug.Log(Text.Str("##[Info] OnClick_RewardButton : ", _achievementDetailInfo.Data.Category, ", Index : ", _achievementDetailInfo.Data.Index));
        // With DontRequireReceiver, a parent that has no handler of this name causes no error.
        _parentUI.SendMessage("onClickAchievementDetailSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// This is the callback given to the effect in OnClick_RewardButton, which has already checked
    /// _parentUI; it sends the same list index.
    /// </summary>
    private void onFinishEffect()
    {
        _parentUI.SendMessage("onClickTakeRewardFinishEffect", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Drops the references to the serialized widgets when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _lblTitle = null;
        _lblDesc = null;
        _sliderReteGoal = null;
        _lblReteGoal = null;
        _goRewardInfo = null;
        _lblRewardInfoIcon = null;
        _sprRewardInfoIcon = null;
        _sprRewardInfoIconBG = null;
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
