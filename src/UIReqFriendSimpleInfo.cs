/*
 * Fills one row of the received friend request list and passes accept, deny and detail clicks on
 * to the parent popup. Init must run first. It stores the parent and the list index, sets the add
 * button's state, and draws the class image, frame, badge and nickname. It then shows either the
 * meta value or a last-seen text, chosen by the sort type. The click handlers call the popup's
 * methods directly with the index given to Init, not with the scroll list's own index.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIReqFriendSimpleInfo : UIScrollListBase
{
	// -----------------------------------------------------------
	// Cache Component
	[SerializeField] private UISprite	_sprCharClass;
	[SerializeField] private UISprite	_sprCharClassFrame;
	[SerializeField] private GameObject	_goBadge;
	[SerializeField] private UILabel	_lblNickName;
	[SerializeField] private UILabel	_lblMata;
	[SerializeField] private UILabel	_lblTime;
	[SerializeField] private UIButton	_btnAddFriend;
	[SerializeField] private UISprite	_sprAddFriendLock;
	// -----------------------------------------------------------
	// value
	private UIPopupFriends				_parentUI = null;
	/// <summary>
	/// Stays -1 until Init; before then _parentUI is null, so the handlers return without passing
	/// it.
	/// </summary>
	private int							_curIndex = -1;

	//---------------------------------------------------------------------------------------------------
    void OnDestroy()
    {
        _sprCharClass = null;
        _lblNickName = null;
        _lblMata = null;
        _lblTime = null;
        _btnAddFriend = null;
        _sprAddFriendLock = null;
        _parentUI = null;
    }
	public void Init(UIPopupFriends parent
						, int index
						, masquerade_netmodule.UserInfo userInfo
						, CharacterClass charClass
						, bool activeAddFriend
						, bool isBadge
						, SORT_TYPE sortType)
	{
		_parentUI = parent;
		_curIndex = index;
		// 초대하기 버튼
		_btnAddFriend.enabled = activeAddFriend;
		// The lock sprite is shown exactly when the add button is turned off.
		_sprAddFriendLock.enabled = !activeAddFriend;
		// 캐릭터 클래스 이미지
		// -------------------------------------
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, charClass);
		// -------------------------------------
		GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);
		NGUITools.SetActive(_goBadge, isBadge);
		// 텍스트 정보 입력
		_lblNickName.text = Text.Str("Lv ", userInfo.mLevel, " ", userInfo.mNickname);
		// -------------------------------------
		// 분류별로 보여줌.
		_lblMata.gameObject.SetActive(false);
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
			if(fDay < 1)
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111113);
			}
			else if(fDay < 100)
			{
				_lblTime.text = string.Format(
					Singleton<DataMgr>.Inst.GetStringNameData(111114),fDay);
			}
			else
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111115);
			}
		}
	}
	// 친구수락
	public void OnClick_Add()
	{
		if(_parentUI == null)
		{
			return;
		}
		// Accepting, denying and showing details all pass the same stored index, so the popup must
		// still hold the request at that index when a click arrives.
		_parentUI.AcceptReqFriend(_curIndex);
	}
	// 친구거절
	public void OnClick_Delete()
	{
		if(_parentUI == null)
		{
			return;
		}
		_parentUI.DenyReqFriend(_curIndex);
	}
	// 유저정보확인
	public void OnClick_DetailInfo()
	{
		if(_parentUI == null)
		{
			return;
		}
		_parentUI.ShowReqDetailInfo(_curIndex);
	}
}
