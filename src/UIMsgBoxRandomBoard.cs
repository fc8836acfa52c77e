/*
 * Shows a message box whose text and button captions all come from caller-supplied string-data
 * IDs. The three-argument Show uses one confirm button, and the four-argument Show uses yes and no
 * buttons. The chosen result reaches the callback after the box is hidden.
 */
using UnityEngine;

public class UIMsgBoxRandomBoard : MonoBehaviour
{
	[SerializeField]
	private UILabel _contents;

	[SerializeField]
	private GameObject _goOneButton;

	[SerializeField]
	private GameObject _goTweButtons;

	[SerializeField]
	private UILabel _label_Confirm;
	
	[SerializeField]
	private UILabel _label_Yes;
	
	[SerializeField]
	private UILabel _label_No;

	protected DelegateMsgBoxResult _onDelegateMsgBoxResult;

	public void Show(int msgID, int buttonID1, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		// buttonID2 is not used for OK, so 0 is passed.
		setModalType(MODAL_TYPE.OK, buttonID1, 0);

		_contents.text = Singleton<DataMgr>.Inst.GetStringNameData(msgID);
		
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		
		gameObject.SetActive(true);
	}


	public void Show(int msgID, int buttonID1, int buttonID2, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		setModalType(MODAL_TYPE.YESNO, buttonID1, buttonID2);
		
		_contents.text = Singleton<DataMgr>.Inst.GetStringNameData(msgID);
		
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Any type other than OK or YESNO changes nothing and leaves the previous button layout.
	/// </summary>
	protected void setModalType(MODAL_TYPE type, int buttonID1, int buttonID2)
	{
		switch(type)
		{
		case MODAL_TYPE.OK:
			_goOneButton.gameObject.SetActive(true);
			_goTweButtons.gameObject.SetActive(false);
			_label_Confirm.text = Singleton<DataMgr>.Inst.GetStringNameData(buttonID1);
			break;
		case MODAL_TYPE.YESNO:
			_goOneButton.gameObject.SetActive(false);
			_goTweButtons.gameObject.SetActive(true);
			_label_Yes.text = Singleton<DataMgr>.Inst.GetStringNameData(buttonID1);
			_label_No.text = Singleton<DataMgr>.Inst.GetStringNameData(buttonID2);
			break;
		}
	}

	/// <summary>
	/// Hiding before the callback lets the callback show this box again without it being hidden.
	/// </summary>
	void onMsgBoxResult(MSGBOX_RESULT result)
	{
		gameObject.SetActive(false);
		if (_onDelegateMsgBoxResult != null) _onDelegateMsgBoxResult(result);
	}

	/// <summary>
	/// Confirm reports YES, the same as the yes button.
	/// </summary>
	public void OnButtonConfirm()
	{
		onMsgBoxResult(MSGBOX_RESULT.YES);
	}

	public void OnButtonYes()
	{
		onMsgBoxResult(MSGBOX_RESULT.YES);
	}


	public void OnButtonNo()
	{
		onMsgBoxResult(MSGBOX_RESULT.NO);
	}
}
