/*
 * Tells the player that ruby, gold or stamina is short; for ruby and stamina it can send the
 * player to a shop category through LobbyMgr.
 */
using UnityEngine;

public class UIMsgBoxGoodsInSufficient : MonoBehaviour
{
	[SerializeField]
	private UILabel _msg;

	[SerializeField]
	private int _rubyMsgID;

	[SerializeField]
	private int _goldMsgID;

	[SerializeField]
	private int _staminaMsgID;

	int _msgType;	// 1:Ruby, 2:Gold, 3:Stamina

	/// <summary>
	/// Each Show method records the type that OnClick_Yes and OnClick_No branch on.
	/// </summary>
	public void ShowRubyMsg() 
	{
		_msg.text = Singleton<DataMgr>.Inst.GetStringNameData(_rubyMsgID);
		_msgType = 1;
		gameObject.SetActive(true);
	}

	public void ShowGoldMsg()
	{
		_msg.text = Singleton<DataMgr>.Inst.GetStringNameData(_goldMsgID);
		_msgType = 2;
		gameObject.SetActive(true);
	}

	public void ShowStaminaMsg()
	{
		_msg.text = Singleton<DataMgr>.Inst.GetStringNameData(_staminaMsgID);
		_msgType = 3;
		gameObject.SetActive(true);
	}

	public void OnClick_Yes()
	{
		// If the shop popup is already open, it is closed and reopened so that the requested
		// category is shown.
		bool alreayOpenedShop = MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupShop");
		
		// Any other type, gold included, only hides the box.
		switch(_msgType)
		{
		case 1:
			if(!alreayOpenedShop)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
			}
			break;
		case 3:
			if(!alreayOpenedShop)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
			}
			else
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
			}
			// Stamina also opens the special shop popup, which OnClick_No opens as well.
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopSpecialPopup", 0);
			break;
		}

		gameObject.SetActive(false);
	}

	public void OnClick_No()
	{
		gameObject.SetActive(false);
		switch(_msgType)
		{
		case 3:
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShopSpecialPopup", 0);
			break;
		}
	}
}
