/*
 * Shows a generic modal message with either a single confirm button or a two-button pair, fills
 * the button captions from localized string data according to the modal type, and reports the
 * player's choice once through the callback given to Show. Each Show call replaces the previous
 * callback and type, so only the most recent caller is notified.
 */
using UnityEngine;

public class UIMsgBox : MonoBehaviour
{
	[SerializeField]
	private UILabel _contents;

	[SerializeField]
	private GameObject _button_OneCount;

	[SerializeField]
	private GameObject _button_TwoCount;

	[SerializeField]
	private UILabel _label_Confirm;

	[SerializeField]
	private UILabel _label_Yes;

	[SerializeField]
	private UILabel _label_No;

	[SerializeField]
	private UISprite _blackScreen;

	/// <summary>
	/// Set by Show and read only by OnButtonYes.
	/// </summary>
	MODAL_TYPE _modalType;

	protected DelegateMsgBoxResult _onDelegateMsgBoxResult;

	public void Show(string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null, bool showBlackScreen = false)
	{
		gameObject.SetActive(true);
		_blackScreen.gameObject.SetActive(showBlackScreen);
		_contents.text = msg;
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		_modalType = type;
		// A type not listed here leaves both button groups and their captions as the previous Show
		// call left them.
		switch(type)
		{
		case MODAL_TYPE.OK:
			_button_OneCount.gameObject.SetActive(true);
			_button_TwoCount.gameObject.SetActive(false);
			_label_Confirm.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
			break;
		case MODAL_TYPE.OKCANCEL:
			_button_OneCount.gameObject.SetActive(false);
			_button_TwoCount.gameObject.SetActive(true);
			_label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
			_label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(99996);
			break;
		case MODAL_TYPE.YESNO:
			_button_OneCount.gameObject.SetActive(false);
			_button_TwoCount.gameObject.SetActive(true);
			_label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(99993);
			_label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(99994);
			break;
		case MODAL_TYPE.INVENTORYCANCEL:
			_button_OneCount.gameObject.SetActive(false);
			_button_TwoCount.gameObject.SetActive(true);
			_label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(102011);
			_label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(99996);
			break;
		}
	}

	/// <summary>
	/// Hides the box before invoking the callback, so a callback that calls Show again on this same
	/// box stays visible.
	/// </summary>
	void onMsgBoxResult(MSGBOX_RESULT result)
	{
		gameObject.SetActive(false);
		if (_onDelegateMsgBoxResult != null) _onDelegateMsgBoxResult(result);
	}

	/// <summary>
	/// The single confirm button reports YES, the same result as the yes button.
	/// </summary>
	public void OnButtonConfirm()
	{
		onMsgBoxResult(MSGBOX_RESULT.YES);
	}

	public void OnButtonYes()
	{
		switch(_modalType)
		{
		case MODAL_TYPE.OK:
		case MODAL_TYPE.OKCANCEL:
			onMsgBoxResult(MSGBOX_RESULT.YES);
			break;
		default:
			onMsgBoxResult(MSGBOX_RESULT.YES);
			break;
		}
	}

	public void OnButtonNo()
	{
		onMsgBoxResult(MSGBOX_RESULT.NO);
	}
}
