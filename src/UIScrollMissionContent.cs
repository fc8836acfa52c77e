/*
 * Fills one mission row of a scroll list from a MissionInfo_Client and routes its reward button
 * through the parent mission popup. Init stores the parent and the info, then sets the title,
 * clamped progress, a single reward and a three-state claim button. A click hands the stored
 * mission info and onStartEffect to the parent. If the parent calls back, the take-reward effect
 * plays, and when it ends onFinishEffect sends the row's list index back by message.
 */
using UnityEngine;

public class UIScrollMissionContent : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle;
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
    private UISprite _sprSelect;
    [SerializeField]
    private UISprite _sprTakeCheck_Block;

    private MissionInfo_Client _missionInfo;
    private UIPopupMission _parentUI;
    private UIGameItemSimpleIconInfo _itemIconMasterReward;

    /// <summary>
    /// Has no try/catch, so an exception from a widget or table lookup reaches the caller; any run
    /// that finishes returns true.
    /// </summary>
    public bool Init(UIPopupMission parentUI, MissionInfo_Client missionInfo, bool isSelect = false)
    {
        _parentUI = parentUI;
        _missionInfo = missionInfo;
        if (_lblTitle != null)
        {
            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(missionInfo.Data.Index);
        }

        // Progress is clamped to the goal before the slider and the label use it: 12 points toward
        // a goal of 8 shows 8/8 and a full slider, while 3 of 8 gives 0.375.
        int nPoint = Mathf.Min(missionInfo.Info.mPoint, missionInfo.Data.GoalCount);
        _sliderReteGoal.value = (float)nPoint / missionInfo.Data.GoalCount;
        _lblReteGoal.text = nPoint.ToString("#,0") + "/" + missionInfo.Data.GoalCount.ToString("#,0");

        _sprSelect.gameObject.SetActive(false);

        MissionData.REWARDGROUP missionRewardInfo = missionInfo.Data.StructREWARDGROUP;
        // The reward icon is loaded under the item parent once and reused on later Init calls.
        if (_itemIconMasterReward == null)
        {
            _itemIconMasterReward = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(_goParentItemSimple.transform);
        }
        _itemIconMasterReward.InitByRewardType(missionRewardInfo.Reward_Type, 1, 0, missionRewardInfo.Reward_Index, false, true, false);
        // Currency-like types show the amount as x N, item and gacha rewards show the icon's item
        // name, and any other type leaves the label with whatever text it already had.
        switch (missionRewardInfo.Reward_Type)
        {
            case REWARDTYPE.GOLD:
            case REWARDTYPE.RUBY:
            case REWARDTYPE.TOPAZ:
            case REWARDTYPE.ACTIONPOINT:
            case REWARDTYPE.FRIENDSHIPPOINT:
            case REWARDTYPE.VIPEXP:
                if (_lblRewardInfoName != null)
                {
                    _lblRewardInfoName.text = "x " + missionRewardInfo.Reward_Amount.ToString("#,0");
                }
                break;
            case REWARDTYPE.ITEM:
            case REWARDTYPE.GACHA:
                if (_lblRewardInfoName != null)
                {
                    _lblRewardInfoName.text = _itemIconMasterReward.GetItemName();
                }
                break;
        }

        // mReward selects the button state: 2 disables the button on the list background and shows
        // the check block, 1 enables it with the highlight effect, and any other value disables it
        // with the off text colour.
        if (missionInfo.Info.mReward == 2) //達成済み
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
        else if (missionInfo.Info.mReward == 1) //達成中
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

    /// <summary>
    /// Does nothing before Init; the parent receives the mission info itself, not the list index,
    /// along with onStartEffect, and decides whether to call it.
    /// </summary>
    public void OnClick_RewardButton()
    {
        if (_parentUI == null)
        {
            return;
        }
        _parentUI.OnClickTakeReward(_missionInfo, onStartEffect, false);
    }

    /// <summary>
    /// If the row has no take-reward effect, nothing plays and the finish message is never sent.
    /// </summary>
    private void onStartEffect()
    {
        if (_goTakeRewardEff != null)
        {
            _goTakeRewardEff.Play(onFinishEffect);
        }
    }

    /// <summary>
    /// Reports the row's list index; DontRequireReceiver means a parent without an
    /// onClickTakeRewardFinishEffect method raises no error.
    /// </summary>
    private void onFinishEffect()
    {
        _parentUI.SendMessage("onClickTakeRewardFinishEffect", this.ListItem.Index, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Drops references to the serialized widgets on destroy.
    /// </summary>
    void OnDestroy()
    {
        _lblTitle = null;
        _sliderReteGoal = null;
        _lblReteGoal = null;
        _goRewardInfo = null;
        _goParentItemSimple = null;
        _lblRewardInfoName = null;
        _btnRewardBtnPossible = null;
        _lblRewardBtnPossible = null;
        _sprRewardBtnPossibleBG = null;
        _sprRewardBtnPossibleEff = null;
    }
}
