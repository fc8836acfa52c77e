/*
 * Shows a purchase confirmation with a message, a formatted price and a currency icon, then passes
 * the player's YES or NO to the callback from the most recent Show call. Each currency has two
 * variants. The plain one builds the message from the inspector-set template _defaultMsgID, filled
 * with a localized currency name and the product name. The General one shows the caller's text as
 * the whole message. Every Show method sets the message, the price text, the visibility of the
 * price and icon, the callback and the box's own visibility, so earlier calls leave little behind.
 */
using UnityEngine;

public class UIMsgBoxBuyItem : MonoBehaviour
{
	[SerializeField]
	private UILabel _lblMsg;

	[SerializeField]
	private UILabel _lblPrice;

	[SerializeField]
	private UISprite _sprType;

	/// <summary>
	/// String-data ID of the format template used by the non-General Show methods; it is set in the
	/// inspector.
	/// </summary>
	[SerializeField]
	private int _defaultMsgID;

	protected DelegateMsgBoxResult _onDelegateMsgBoxResult;


	/// <summary>
	/// Free variant: the price label is reused to show a looked-up string instead of a number, and
	/// the currency icon is hidden.
	/// </summary>
	public void ShowFreeMsg(string msg, DelegateMsgBoxResult onDelegateMsgBoxResult) 
	{
		_lblMsg.text = msg;
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;

		_lblPrice.text = Singleton<DataMgr>.Inst.GetStringNameData(102232);
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	public void ShowRubyMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		// The template receives the localized currency name as argument 0 and the product name as
		// argument 1; string.Format throws FormatException if the template references an index
		// above 1.
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID),
		                             Singleton<DataMgr>.Inst.GetStringNameData(102251),
		                             productName);
		// The "#,0" format groups thousands and always shows at least one digit, e.g. 1234567
		// becomes 1,234,567 under a culture that groups with commas, and 0 stays 0.
		_lblPrice.text = price.ToString("#,0");
		// Sprite name looked up in the UISprite's atlas; ShowRubyMsgGeneral and
		// ShowWanderShopRefresh use the same icon.
		_sprType.spriteName = "icon_ruby";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Same price and ruby icon as ShowRubyMsg, but productName is shown as the full message with
	/// no template.
	/// </summary>
	public void ShowRubyMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = productName;
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_ruby";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Gold variant of ShowRubyMsg; only the currency-name ID and the icon differ.
	/// </summary>
	public void ShowGoldMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID),
		                             Singleton<DataMgr>.Inst.GetStringNameData(102252),
                                     productName);
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_gold";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}
	public void ShowGoldMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = productName;
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_gold";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Friend-point variant, built the same way as ShowRubyMsg.
	/// </summary>
	public void ShowFriendPointMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID),
		                             Singleton<DataMgr>.Inst.GetStringNameData(102253),
                                     productName);
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_fp";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}
	public void ShowFriendPointMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = productName;
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_fp";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Guild-point variant, built the same way as ShowRubyMsg.
	/// </summary>
	public void ShowGuildPointMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID),
		                             Singleton<DataMgr>.Inst.GetStringNameData(102254),
		                             productName);
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_guild_point";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}
	public void ShowGuildPointMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = productName;
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_guild_point";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Topaz variant, built the same way as ShowRubyMsg.
	/// </summary>
	public void ShowTopazMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID),
		                             Singleton<DataMgr>.Inst.GetStringNameData(102255),
                                     productName);
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_topaz";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}
	public void ShowTopazMsgGeneral(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = productName;
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_topaz";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Fixed message from string data rather than a caller-supplied name, priced in ruby.
	/// </summary>
	public void ShowWanderShopRefresh( int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = Singleton<DataMgr>.Inst.GetStringNameData(112308);
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_ruby";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Event-money variant; it has no General counterpart.
	/// </summary>
	public void ShowEventMoneyMsg(string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID),
		                             Singleton<DataMgr>.Inst.GetStringNameData(700000004),
                                     productName);
		_lblPrice.text = price.ToString("#,0");
		_sprType.spriteName = "icon_eventmoney";
		_lblPrice.gameObject.SetActive(true);
		_sprType.gameObject.SetActive(true);
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Invokes the callback before hiding, so if the callback calls a Show method on this same box,
	/// the SetActive(false) that follows hides it again.
	/// </summary>
	public void OnClick_Yes()
	{
		if( _onDelegateMsgBoxResult != null ) _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// A missing callback is skipped, and the box still hides.
	/// </summary>
	public void OnClick_No()
	{
		if( _onDelegateMsgBoxResult != null ) _onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
		gameObject.SetActive(false);
	}
}
