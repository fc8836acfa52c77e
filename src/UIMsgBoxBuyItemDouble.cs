/*
 * Shows a costume purchase confirmation that offers two prices, each with its own currency icon,
 * and reports YES or NO to the callback from the last ShowMsgCostume call.
 */
using UnityEngine;

public class UIMsgBoxBuyItemDouble : MonoBehaviour
{
	[SerializeField]
	private UILabel _lblMsg;

	[SerializeField]
	private UILabel _lblPrice1;

	[SerializeField]
	private UISprite _sprType1;

	[SerializeField]
	private UILabel _lblPrice2;

	[SerializeField]
	private UISprite _sprType2;

	/// <summary>
	/// String-data ID of the message template, formatted with the product name as its only
	/// argument; it is set in the inspector.
	/// </summary>
	[SerializeField]
	private int _defaultMsgID;
	
	protected DelegateMsgBoxResult _onDelegateMsgBoxResult;

	public void ShowMsgCostume(string productName, CURRENCY type_1, CURRENCY type_2, 
		                       int price_1, int price_2, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_lblPrice1.gameObject.SetActive(true);
		_sprType1.gameObject.SetActive(true);
		_lblPrice2.gameObject.SetActive(true);
		_sprType2.gameObject.SetActive(true);

		string product_1 = string.Empty;
		string product_2 = string.Empty;

		// Only GOLD, RUBY and TOPAZ set an icon; any other currency leaves _sprType1 with the
		// sprite name from the previous call.
		switch(type_1)
		{
		case CURRENCY.GOLD:
			_sprType1.spriteName = "icon_gold";
			product_1 = Singleton<DataMgr>.Inst.GetStringNameData(102252);
			break;
		case CURRENCY.RUBY:
			_sprType1.spriteName = "icon_ruby";
			product_1 = Singleton<DataMgr>.Inst.GetStringNameData(102251);
			break;
		case CURRENCY.TOPAZ:
			_sprType1.spriteName = "icon_topaz";
			product_1 = Singleton<DataMgr>.Inst.GetStringNameData(102255);
			break;
		}

		// Same mapping as for the first price, applied to the second icon.
		switch(type_2)
		{
		case CURRENCY.GOLD:
			_sprType2.spriteName = "icon_gold";
			product_2 = Singleton<DataMgr>.Inst.GetStringNameData(102252);
			break;
		case CURRENCY.RUBY:
			_sprType2.spriteName = "icon_ruby";
			product_2 = Singleton<DataMgr>.Inst.GetStringNameData(102251);
			break;
		case CURRENCY.TOPAZ:
			_sprType2.spriteName = "icon_topaz";
			product_2 = Singleton<DataMgr>.Inst.GetStringNameData(102255);
			break;
		}


		_lblPrice1.text = price_1.ToString("#,0");
		_lblPrice2.text = price_2.ToString("#,0");
		_lblMsg.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(_defaultMsgID), productName);
		
		_onDelegateMsgBoxResult = onDelegateMsgBoxResult;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// The callback runs before the box hides, so if the callback shows this box again, the next
	/// line hides it.
	/// </summary>
	public void OnClick_Yes()
	{
		if( _onDelegateMsgBoxResult != null ) _onDelegateMsgBoxResult(MSGBOX_RESULT.YES);
		gameObject.SetActive(false);
	}

	public void OnClick_No()
	{
		if( _onDelegateMsgBoxResult != null ) _onDelegateMsgBoxResult(MSGBOX_RESULT.NO);
		gameObject.SetActive(false);
	}
}
