/*
 * Asks the player to confirm spending ruby or gold and shows the current and required counts. When
 * the player holds too little, it swaps in a shortage message, and YES only closes the box without
 * calling back. The int overloads resolve a string-data ID and forward to the string overloads.
 * Those pick the icon and pass a per-currency shortage message to showMsg.
 */
using UnityEngine;

public class UIMsgBoxGoods : MonoBehaviour 
{
	[SerializeField]
	private UILabel _msg;

	[SerializeField]
	private UISprite _sprRuby;

	[SerializeField]
	private UISprite _sprGold;

	[SerializeField]
	private UILabel _count;

	[SerializeField]
	private UILabel _btnYesText;

	protected DelegateMsgBoxResult _onDelegateMsgBoxResult;

	/// <summary>
	/// Set by showMsg; when true, OnClick_Yes closes the box without invoking the callback.
	/// </summary>
	bool _notEnough;

	public void ShowRubyMsg(int msgID, int curGoodsCnt, int needGoodsCnt
		                    , DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		ShowRubyMsg(Singleton<DataMgr>.Inst.GetStringNameData(msgID), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}
	
	public void ShowRubyMsg(string msg, int curGoodsCnt, int needGoodsCnt
		                    , DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_sprRuby.gameObject.SetActive(true);
		_sprGold.gameObject.SetActive(false);

		showMsg(msg, Singleton<DataMgr>.Inst.GetStringNameData(108073), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}

	public void ShowGoldMsg(int msgID, int curGoodsCnt, int needGoodsCnt
	                        , DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		ShowGoldMsg(Singleton<DataMgr>.Inst.GetStringNameData(msgID), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}
	
	public void ShowGoldMsg(string msg, int curGoodsCnt, int needGoodsCnt
	                        , DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_sprRuby.gameObject.SetActive(false);
		_sprGold.gameObject.SetActive(true);

		showMsg(msg, Singleton<DataMgr>.Inst.GetStringNameData(112013), curGoodsCnt, needGoodsCnt, onDelegateMsgBoxResult);
	}

	void showMsg(string msg, string notEnoughMsg, int curGoodsCnt, int needGoodsCnt
	             , DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;

		// E.g. cur 3 and need 5 gives a red "3/" followed by a plain "5", using NGUI color tags
		// where [-] ends the color.
		if(curGoodsCnt < needGoodsCnt)
		{
			_notEnough = true;
			_msg.text= notEnoughMsg;
			_count.text = "[FF0000]" + curGoodsCnt.ToString("#,0") + "/[-]" + needGoodsCnt.ToString("#,0");
			_btnYesText.text = "#상점으로";
		}
		else
		{
			_notEnough = false;
			_msg.text = msg;
			// A negative need shows only the current count in white; e.g. need -1 with cur 3
			// reaches this branch because 3 < -1 is false.
			if(needGoodsCnt >= 0)
				_count.text = "[00FF00]" + curGoodsCnt.ToString("#,0") + "/[-]" + needGoodsCnt.ToString("#,0");
			else
				_count.text = "[FFFFFF]" + curGoodsCnt.ToString("#,0") +"[-]";
			_btnYesText.text = Singleton<DataMgr>.Inst.GetStringNameData(99995);
		}
		
		gameObject.SetActive(true);
	}

	public void OnClick_Yes()
	{
		if(!_notEnough)
		{
			_onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
		}

		gameObject.SetActive(false);
	}

	public void OnClick_No()
	{
		_onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
		gameObject.SetActive(false);
	}
}
