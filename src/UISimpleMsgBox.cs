/*
 * Shows one shared message box with either an OK button or a Yes/No pair, and reports the pressed
 * button to a one-shot callback. The box is built from a Resources prefab on the first Show and
 * reused afterwards. Every Show overload funnels into the two string variants, and the id variants
 * first look the text up in DataMgr's string table. Each Show stores its callback in
 * _onDelegateMsgBoxResult, replacing any earlier one, and the click handlers hide the box and
 * consume that callback.
 */
using UnityEngine;

public class UISimpleMsgBox : Singleton<UISimpleMsgBox>
{
    private GameObject _msgbox;
    private GameObject _goTitle;
    private UILabel _lblTitle;
    private UILabel _lblText;
    private GameObject _goBtnOne;
    private UIButton _btnOK;
    private UILabel _lblOK;
    private GameObject _goBtnTwo;
    private UIButton _btnYes;
    private UILabel _lblYes;
    private UIButton _btnNo;
    private UILabel _lblNo;
    protected DelegateMsgBoxResult _onDelegateMsgBoxResult;

    /// <summary>
    /// Spawns the prefab through the pool, finds each child by its fixed name, labels the three
    /// buttons from the string table and binds their clicks. If the prefab does not load, it
    /// returns with every field still null, and the caller's next use of _msgbox then throws
    /// NullReferenceException.
    /// </summary>
    private void initMsgBox()
    {
        GameObject msgBoxPrefab = Resources.Load<GameObject>("UI_inAPK/UISimpleMsgBox");
        if (msgBoxPrefab == null) return;
        msgBoxPrefab.CreatePool();
        _msgbox = msgBoxPrefab.Spawn();
        _goTitle = _msgbox.transform.FindChild("grp_title").gameObject;
        _lblTitle = _goTitle.transform.FindChild("lbl_title").GetComponent<UILabel>();
        _lblText = _msgbox.transform.FindChild("lbl_text").GetComponent<UILabel>();
        _goBtnOne = _msgbox.transform.FindChild("grp_btn_one").gameObject;
        _btnOK = _goBtnOne.transform.FindChild("btn_ok").GetComponent<UIButton>();
        _lblOK = _btnOK.transform.FindChild("lbl_ok").GetComponent<UILabel>();
        _lblOK.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
        // EventDelegate.Set replaces the button's click list rather than adding to it, so each
        // handler is bound once per button.
        EventDelegate.Set(_btnOK.onClick, onClieckOK);

        _goBtnTwo = _msgbox.transform.FindChild("grp_btn_two").gameObject;
        _btnYes = _goBtnTwo.transform.FindChild("btn_yes").GetComponent<UIButton>();
        _lblYes = _btnYes.transform.FindChild("lbl_yes").GetComponent<UILabel>();
        _lblYes.text = Singleton<DataMgr>.Inst.GetStringNameData(99993);
        EventDelegate.Set(_btnYes.onClick, onClieckYes);

        _btnNo = _goBtnTwo.transform.FindChild("btn_no").GetComponent<UIButton>();
        _lblNo = _btnNo.transform.FindChild("lbl_no").GetComponent<UILabel>();
        _lblNo.text = Singleton<DataMgr>.Inst.GetStringNameData(99994);
        EventDelegate.Set(_btnNo.onClick, onClieckNo);
    }

    public void Show(int msgID, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        Show(Singleton<DataMgr>.Inst.GetStringNameData(msgID), type, onDelegateMsgBoxResult);
    }

    /// <summary>
    /// This variant hides the title group, so a title from an earlier titled Show does not appear.
    /// </summary>
    public void Show(string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        if (_msgbox == null)
        {
            initMsgBox();
        }

        _msgbox.SetActive(true);
        // A new Show replaces any callback still pending from a box that was not answered, so that
        // earlier callback never runs.
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        _goTitle.SetActive(false);
        _lblText.text = msg;

        // MODAL_TYPE.OK shows the single button, and every other type shows the Yes/No pair.
        switch (type)
        {
            case MODAL_TYPE.OK:
                _goBtnOne.SetActive(true);
                _goBtnTwo.SetActive(false);
                break;
            default:
                _goBtnOne.SetActive(false);
                _goBtnTwo.SetActive(true);
                break;
        }
    }

    public void Show(int titleID, int msgID, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        Show(Singleton<DataMgr>.Inst.GetStringNameData(titleID), Singleton<DataMgr>.Inst.GetStringNameData(msgID), type, onDelegateMsgBoxResult);
    }

    public void Show(string title, string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null)
    {
        if (_msgbox == null)
        {
            initMsgBox();
        }

        _msgbox.SetActive(true);
        _onDelegateMsgBoxResult = onDelegateMsgBoxResult;
        _goTitle.SetActive(true);
        _lblTitle.text = title;
        _lblText.text = msg;

        switch (type)
        {
            case MODAL_TYPE.OK:
                _goBtnOne.SetActive(true);
                _goBtnTwo.SetActive(false);
                break;
            default:
                _goBtnOne.SetActive(false);
                _goBtnTwo.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The OK button reports YES, so a caller gets the same result from OK as from Yes.
    /// </summary>
    private void onClieckOK()
    {
        _msgbox.SetActive(false);
        if (_onDelegateMsgBoxResult != null)
        {
            DelegateMsgBoxResult onResult = _onDelegateMsgBoxResult;
            // The callback is cleared before it runs, so a callback that calls Show again keeps
            // its new callback.
            _onDelegateMsgBoxResult = null;
            onResult(MSGBOX_RESULT.YES);
        }
    }
    private void onClieckYes()
    {
        _msgbox.SetActive(false);
        if (_onDelegateMsgBoxResult != null)
        {
            DelegateMsgBoxResult onResult = _onDelegateMsgBoxResult;
            _onDelegateMsgBoxResult = null;
            onResult(MSGBOX_RESULT.YES);
        }
    }
    private void onClieckNo()
    {
        _msgbox.SetActive(false);
        if (_onDelegateMsgBoxResult != null)
        {
            DelegateMsgBoxResult onResult = _onDelegateMsgBoxResult;
            _onDelegateMsgBoxResult = null;
            onResult(MSGBOX_RESULT.NO);
        }
    }
}
