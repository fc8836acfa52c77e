/*
 * Controls one chest slot in the chest popup. Init sets the slot type (0 empty, 99 locked, 1
 * normal, 2 rare). For a box it starts a countdown that ticks once per second against real time,
 * showing either the running timer with its ruby cost or a ready-to-open state. Selecting a box
 * checks rubies and asks for confirmation while the timer runs. It then finishes the timer early
 * if needed, requests the open, plays an effect, and hands the result to the parent's
 * ShowRewardPanel before emptying the slot. A static flag shared by all slots lets only one open
 * request run at a time.
 */
using UnityEngine;
using System.Collections;
using masquerade_netmodule;

public class UIChestboxItem : MonoBehaviour
{
    [SerializeField] private GameObject         _grp_Empty;
    [SerializeField] private UISprite           _sprLock;
    [SerializeField] private UISprite           _sprBox;

    [SerializeField] private GameObject         _grpRemainTime;
    [SerializeField] private UILabel            _lblRemainTime;
    [SerializeField] private GameObject         _grp_Cost;
    [SerializeField] private UILabel            _cost;

    [SerializeField] private GameObject         _grp_Confirm;
    [SerializeField] private NSUIEffect         _goEffNormal;
    [SerializeField] private NSUIEffect         _goEffRare;

    [SerializeField] private GameObject         _goEffOpen;
    /// <summary>
    /// Seconds before an opened box switches to its open sprite; this runs alongside the effect.
    /// </summary>
    [SerializeField] private float              _delayBoxOpenTime = 0.3f;

    /// <summary>
    /// Set only for box types 1 and 2. UIChestbox uses it to skip slots the server already filled.
    /// </summary>
    private bool                                _initialized;
    private UIChestbox                          _parentUI;

    private bool                                _showRemainTime;
    /// <summary>
    /// Remaining seconds as sent by the server, measured from _saveRemainRealTime.
    /// </summary>
    private float                               _remainTime;
    /// <summary>
    /// Ruby cost to finish the timer early; it is also shown on the cost label.
    /// </summary>
    private int                                 _ruby;

    private int                                 _boxType = 0;
    private byte                                _slotNum = 0;
    private float                               _saveRemainRealTime = 0f;

    // 결과 처리.
    private Res_Chestbox_Open                   _resBaseOpen = null;

    public bool Initialized
    {
        get { return _initialized; }
    }

    public bool IsEmpty
    {
        // Only type 0 counts as empty, so a locked slot (99) is never filled.
        get { return (0 == _boxType); }
    }

    public bool IsRemainTime
    {
        // True while the server's remaining time, less the real time elapsed since Init, is above
        // zero.
        get { return (0f < Util.GetRemainTimeByRealTime(_remainTime, _saveRemainRealTime)); }
    }

    private void OnDestroy()
    {
        _grp_Empty = null;
        _sprLock = null;
        _sprBox = null;

        _grpRemainTime = null;
        _lblRemainTime = null;
        _grp_Cost = null;
        _cost = null;
        
        _grp_Confirm = null;
        _goEffNormal = null;
        _goEffRare = null;

        _parentUI = null;
    }

    /// <summary>
    /// Types 0 and 99 only change the view and return before the timer starts, leaving _initialized
    /// as it was. For a box, the reference time is Time.unscaledTime, and any running countdown is
    /// cancelled before a new one starts with its first tick immediate.
    /// </summary>
    public void Init(UIChestbox parent, int boxType, byte slotNum, int remainTime, int ruby)
    {
        _parentUI = parent;
        _boxType = boxType;
        _slotNum = slotNum;
        _remainTime = remainTime;
        _ruby = ruby;
        
        // Effects left over from an earlier opening are stopped on every Init.
        if (null != _goEffNormal)
            _goEffNormal.Stop();

        if (null != _goEffRare)
            _goEffRare.Stop();

        if (0 == _boxType)
        {
            showEmptySlot();
            return;
        }

        if (99 == _boxType)
        {
            showLockSlot();
            return;
        }

        _saveRemainRealTime = Time.unscaledTime;

        if (IsInvoking("invokeTimeCountDown"))
            CancelInvoke("invokeTimeCountDown");
        InvokeRepeating("invokeTimeCountDown", 0.0f, 1.0f);

        // A box whose time is already zero or less shows as ready at once.
        if (0f < _remainTime)
        {
            showOpeningSlot();
        }
        else
        {
            showCompleteSlot();
        }
        
        _initialized = true;
    }

    private void showEmptySlot()
    {
        _grp_Empty.SetActive(true);
        _sprLock.gameObject.SetActive(false);
        _sprBox.gameObject.SetActive(false);
        _grpRemainTime.SetActive(false);
        _grp_Cost.SetActive(false);
        _grp_Confirm.SetActive(false);
        _goEffOpen.SetActive(false);
    }

    private void showLockSlot()
    {
        _grp_Empty.SetActive(true);
        _sprLock.gameObject.SetActive(true);
        _sprBox.gameObject.SetActive(false);

        _sprBox.spriteName = "lock";

        _grpRemainTime.SetActive(false);
        _grp_Cost.SetActive(false);
        _grp_Confirm.SetActive(false);
        _goEffOpen.SetActive(false);
    }

    private void showOpeningSlot()
    {
        _grp_Empty.SetActive(false);
        _sprLock.gameObject.SetActive(false);
        _sprBox.gameObject.SetActive(true);

        // Type 1 uses the normal chest sprites and any other box type uses the rare ones;
        // showCompleteSlot follows the same rule.
        _sprBox.spriteName = ((1 == _boxType) ? "chest_bad" : "chest_good");

        _grpRemainTime.SetActive(true);
        _showRemainTime = true;
        _grp_Cost.SetActive(true);
        // "#,0" adds group separators, e.g. 1500 becomes "1,500" in cultures that use commas.
        _cost.text = _ruby.ToString("#,0");

        _grp_Confirm.SetActive(false);
        _goEffOpen.SetActive(false);
    }

    private void showCompleteSlot()
    {
        _grp_Empty.SetActive(false);
        _sprLock.gameObject.SetActive(false);
        _sprBox.gameObject.SetActive(true);

        _sprBox.spriteName = ((1 == _boxType) ? "chest_open_bad" : "chest_open");

        _grpRemainTime.SetActive(false);
        _showRemainTime = false;
        _grp_Cost.SetActive(false);

        _grp_Confirm.SetActive(true);
        _goEffOpen.SetActive(true);
    }

    /// <summary>
    /// Stops the countdown while the slot is disabled; it restarts only on the next Init.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("invokeTimeCountDown"))
            CancelInvoke("invokeTimeCountDown");        
    }

    /// <summary>
    /// When time runs out, the label is cleared and the slot switches to ready. Later ticks return
    /// early because _showRemainTime is then false.
    /// </summary>
    void invokeTimeCountDown()
    {
        if (!_showRemainTime)
            return;
        
        float remainTime = Util.GetRemainTimeByRealTime(_remainTime, _saveRemainRealTime);
        if (0.0f < remainTime)
        {
            _lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
        }
        else
        {
            _lblRemainTime.text = string.Empty;
            _showRemainTime = false;

            showCompleteSlot();
        }
    }

    /// <summary>
    /// Empty and locked slots only reset the shared flag, and a locked slot also shows message
    /// 112210. A box still counting down needs at least _ruby rubies and a YES to message 112205,
    /// while a ready box goes straight to onConfirmBuyResult.
    /// </summary>
    public void OnClick_Select()
    {
        switch (_boxType)
        {
            case 0:
                _onClick_select = false;
                break;
            
            case 99:
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112210, MODAL_TYPE.OK);
                _onClick_select = false;
                break;
            
            case 1:
            case 2:
                if (_showRemainTime)
                {
                    if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < _ruby)
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
                        _onClick_select = false;
                        return;
                    }

                    ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112205)
                        , MODAL_TYPE.YESNO
                        , new DelegateMsgBoxResult(onConfirmBuyResult));
                }
                else
                {
                    onConfirmBuyResult(MSGBOX_RESULT.YES);
                }
                break;
        }
    }

    /// <summary>
    /// Continues only on YES and when the inventory is not full. If the goods-full check returns
    /// true, the flow stops here and deleCheckFullGoods resumes it on YES.
    /// </summary>
    private void onConfirmBuyResult(MSGBOX_RESULT result)
    {
        if (MSGBOX_RESULT.YES != result)
            return;

        if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
            return;


        if (GlobalFunction.CheckFullGoodsByContentAction(new DelegateMsgBoxResult(deleCheckFullGoods), REWARDTYPE.GOLD, REWARDTYPE.RUBY))
            return;

        netModuleChestboxOpen();
    }

    private void deleCheckFullGoods(MSGBOX_RESULT result)
    {
        if (MSGBOX_RESULT.YES != result)
        {
            return;
        }
        netModuleChestboxOpen();
    }

    /// <summary>
    /// The shared static flag blocks a second open flow. Every failure path clears it, and on
    /// success onResultEffect clears it. While the timer runs, CompleteImmediately is sent first
    /// and rubies are set to the server's remaining amount; Chestbox_Open follows in both cases.
    /// </summary>
    private void netModuleChestboxOpen()
    {
        if(_onClick_select)
        {
           return;
        }

        _onClick_select = true;

        if (_showRemainTime)
        {
            Res_Chestbox_CompleteImmediately resComplete = NetModule.Chestbox_CompleteImmediately(_slotNum);
            if (null == resComplete)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
                _onClick_select = false;
                return;
            }

            if (0 != resComplete.mResult)
            {
                ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(resComplete.mResult);
                _onClick_select = false;
                return;
            }
            ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = resComplete.mRemainRuby;
        }

        // 상자 결과.
        _resBaseOpen = NetModule.Chestbox_Open(_slotNum);
        if (null == _resBaseOpen)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
            _onClick_select = false;
            return;
        }

        if (0 != _resBaseOpen.mResult)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_resBaseOpen.mResult);
            _onClick_select = false;
            return;
        }

        // The parent's pending counter is raised here and lowered in onResultEffect, so exit stays
        // blocked until the reward is shown.
        _parentUI.gameObject.SendMessage("onStartOpeningBox", SendMessageOptions.DontRequireReceiver);
        StartCoroutine(processBoxOpen(_delayBoxOpenTime));
        
        // When no effect exists for the box type, the result is handled at once instead of in the
        // effect callback.
        if (1 == _boxType && null != _goEffNormal)
        {
            _goEffNormal.Play(onResultEffect);
        }
        else if (2 == _boxType && null != _goEffRare)
        {
            _goEffRare.Play(onResultEffect);
        }
        else
        {
            onResultEffect();
        }
    }

    private IEnumerator processBoxOpen(float duration)
    {
        yield return new WaitForSeconds(duration);
        // Skips the sprite change if onResultEffect has already emptied the slot before the delay
        // ended.
        if (0 != _boxType)
            showCompleteSlot();
    }

    /// <summary>
    /// Runs when the open effect finishes. It shows the reward, empties the slot and clears the
    /// shared flag.
    /// </summary>
    private void onResultEffect()
    {
        // 보관함을 비운다.
        _parentUI.ShowRewardPanel(_boxType, _resBaseOpen);
        // The type is reset before the parent recomputes the guide, so this slot already counts as
        // empty.
        _boxType = 0;
        showEmptySlot();

        _onClick_select = false;

        if (null != _parentUI)
        {
            _parentUI.gameObject.SendMessage("onUpdateGuideMsg", SendMessageOptions.DontRequireReceiver);
            _parentUI.gameObject.SendMessage("onCompleteOpeningBox", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Static, so it is shared by every slot: while one slot is opening, open requests from the
    /// others return early.
    /// </summary>
    static bool _onClick_select = false;
}
