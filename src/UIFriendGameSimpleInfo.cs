/*
 * Fills one row of a game friends list and passes the row's button clicks on to a parent object.
 * Init must run first. It stores the parent, draws the class image, frame, badge, level and
 * nickname, and sets the gift button's state. It then shows either the meta value or a last-seen
 * text, chosen by the sort type. Each click handler sends a named message to the parent with
 * ListItem.Index, so the parent resolves which friend the row stands for.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIFriendGameSimpleInfo : UIScrollListBase
{
	// -----------------------------------------------------------
	// Cache Component
	[SerializeField] private UISprite	_sprCharClass;
	[SerializeField] private UISprite	_sprCharClassFrame;
	[SerializeField] private GameObject	_goBadge;
	[SerializeField] private UILabel	_lblNickName;
	[SerializeField] private UILabel	_lblMata;
	[SerializeField] private UILabel	_lblTime;
	[SerializeField] private UIButton	_btnSendGift;
	[SerializeField] private UISprite	_sprSendGiftLock;
	[SerializeField] private UIGrid		_btnGroup;
	// -----------------------------------------------------------
	// value
	private GameObject						_parentUI = null;

	/// <summary>
	/// Checked only by OnClick_Select; while it is true, no selection message is sent.
	/// </summary>
	private bool							_disabled = false;

	//---------------------------------------------------------------------------------------------------
    void OnDestroy()
    {
        _sprCharClass = null;
        _lblNickName = null;
        _lblMata = null;
        _lblTime = null;
        _btnSendGift = null;
        _sprSendGiftLock = null;
        _btnGroup = null;
        _parentUI = null;
    }
	public void Init(GameObject parent
						, masquerade_netmodule.UserInfo userInfo
						, CharacterClass charClass
						, bool isSendGift
						, bool isBadge
						, SORT_TYPE sortType)
	{
		// Until Init stores a parent, every click handler returns without sending anything.
		_parentUI = parent;

		// 캐릭터 클래스 이미지
		// -------------------------------------
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, charClass);
		// -------------------------------------
		GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);
		NGUITools.SetActive(_goBadge, isBadge);
		// -------------------------------------
		// 텍스트 정보 입력
		_lblNickName.text = Text.Str("Lv ", userInfo.mLevel, " ", userInfo.mNickname);
		// -------------------------------------
		// 컨트롤 불능처리들.
		_btnSendGift.enabled = isSendGift;
		// The lock sprite is shown exactly when the gift button is turned off.
		_sprSendGiftLock.enabled = !isSendGift;
		// -------------------------------------
		// 분류별로 보여줌.
		_lblMata.gameObject.SetActive(false);
		// Both labels are hidden first, so only the one the sort type picks ends up visible, even
		// if a previous Init showed the other.
		_lblTime.gameObject.SetActive(false);
		if(sortType == SORT_TYPE.MetaInfo_Ascending
			|| sortType == SORT_TYPE.MetaInfo_Descending)
		{
			_lblMata.gameObject.SetActive(true);
			_lblMata.text = Text.Str(userInfo.mMetaData);
		}
		else
		{
			_lblTime.gameObject.SetActive(true);
			// 500000/86400
			float fDay = userInfo.mPassConnectTime/86400;
			// A value of 500000 gives a day count between 5 and 6, so the formatted string 111114
			// is used. Values under 86400 give less than 1 and the fixed string 111113. Values of
			// 8640000 or more give 100 or more and the fixed string 111115.
			if(fDay < 1)
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111113);
			}
			else if(fDay < 100)
			{
				_lblTime.text = string.Format(
					Singleton<DataMgr>.Inst.GetStringNameData(111114), fDay);
			}
			else
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111115);
			}
		}
		// -------------------------------------
		// 연결된것들 재정렬
		_btnGroup.Reposition();
	}
	// 선물보내기
	public void OnClick_SendGift()
	{
		if(_parentUI == null)
		{
			return;
		}
		// RequireReceiver makes Unity log an error if nothing on the parent has a SendGiftTo
		// method; the message carries only the row index.
		_parentUI.SendMessage("SendGiftTo", ListItem.Index, SendMessageOptions.RequireReceiver);
	}
	// 유저정보확인
	public void OnClick_DetailInfo()
	{
		if(_parentUI == null)
		{
			return;
		}
		_parentUI.SendMessage("ShowDetailInfo", ListItem.Index, SendMessageOptions.RequireReceiver);
	}
	// 친구삭제
	public void OnClick_DeleteFriend()
	{
		if(_parentUI == null)
		{
			return;
		}
		_parentUI.SendMessage("DeleteFriend", ListItem.Index, SendMessageOptions.RequireReceiver);
	}
	// 선택
	public void OnClick_Select()
	{
		if(_disabled)
		{
			return;
		}
		if(_parentUI == null)
		{
			return;
		}
		_parentUI.SendMessage("selectGameFriend", ListItem.Index, SendMessageOptions.RequireReceiver);
	}
}
