/*
 * Shows whether the player has enough of one material and of gold, colors each count red when
 * short and green otherwise, and reports YES or NO to the callback.
 */
using UnityEngine;

public class UIMsgBoxMaterial : MonoBehaviour 
{
	[SerializeField]
	private UILabel _msg;

	[SerializeField]
	private UILabel _materialName;

	[SerializeField]
	private UILabel _count;

	[SerializeField]
	private UILabel _needGold;

	[SerializeField]
	private GameObject _goOneButtons;

	[SerializeField]
	private GameObject _goTwoButtons;

	protected DelegateMsgBoxResult _onDelegateMsgBoxResult;
	
	public void Show(int msgID, int matItemID, int curMatCnt, int needMatCnt, int curGoldCnt, int needGoldCnt
		             , MODAL_TYPE type, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		// Any type other than YESNO shows the one-button group.
		_goOneButtons.SetActive(type == MODAL_TYPE.YESNO ? false : true);
		_goTwoButtons.SetActive(type == MODAL_TYPE.YESNO ? true : false);

		_materialName.text = Singleton<DataMgr>.Inst.GetItemName(matItemID);

		// A material shortage takes priority; the message switches to the fixed gold text only
		// when the material suffices but gold is short.
		if(curMatCnt < needMatCnt)
		{
			_msg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(msgID), _materialName.text);
		}
		else if(curGoldCnt < needGoldCnt)
		{
			_msg.text = Singleton<DataMgr>.Inst.GetStringNameData(112013);
		}
		else
		{
			_msg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(msgID), _materialName.text);
		}

		// E.g. 2 of 5 gives "[FF0000]2[-]/5"; the gold label shows only the needed amount, colored
		// by whether current gold covers it.
		_count.text = (curMatCnt < needMatCnt ? "[FF0000]" : "[00FF00]") + curMatCnt.ToString("#,0") + "[-]/" + 
			needMatCnt.ToString("#,0");
		_needGold.text = (curGoldCnt < needGoldCnt ? "[FF0000]" : "[00FF00]") + needGoldCnt.ToString("#,0") + 
			"[-]";
		
		gameObject.SetActive(true);
	}
	
	public void OnClick_Yes()
	{
		if(_onDelegateMsgBoxResult != null) _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
		gameObject.SetActive(false);
	}
	
	public void OnClick_No()
	{
		if(_onDelegateMsgBoxResult != null) _onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
		gameObject.SetActive(false);
	}
}
