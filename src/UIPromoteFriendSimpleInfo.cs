/*
 * Fills one suggested-player row from user data and sends add-friend and detail taps straight to
 * the parent popup with the index given at Init. Init stores the parent and index, sets the add
 * button and its lock, the class image, frame and level-plus-nickname text, then shows a score
 * label or a last-login label chosen by sort type. Taps do nothing until Init has set a parent.
 */
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// One suggested-player row; it keeps its own index and calls the parent popup directly instead of
/// by SendMessage.
/// </summary>
public class UIPromoteFriendSimpleInfo : UIScrollListBase
{
	// -----------------------------------------------------------
	// Cache Component
	[SerializeField] private UISprite	_sprCharClass;
	[SerializeField] private UISprite	_sprCharClassFrame;
	[SerializeField] private UILabel	_lblNickName;
	[SerializeField] private UILabel	_lblMata;
	[SerializeField] private UILabel	_lblTime;
	[SerializeField] private UIButton	_btnAddFriend;
	[SerializeField] private UISprite	_sprAddFriendLock;
	// -----------------------------------------------------------
	// value
	private UIPopupFriends				_parentUI = null;
	/// <summary>
	/// -1 until Init; taps made before Init would pass -1 to the parent.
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
						, SORT_TYPE sortType)
	{
		_parentUI = parent;
		_curIndex = index;
		// 초대하기 버튼
		_btnAddFriend.enabled = activeAddFriend;
		// The lock sprite shows exactly when the add button is disabled, so one of the two is
		// always visible.
		_sprAddFriendLock.enabled = !activeAddFriend;
		// 캐릭터 클래스 이미지
		// -------------------------------------
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass, charClass);
		// -------------------------------------
		GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);
		// 텍스트 정보 입력
		_lblNickName.text = Text.Str("Lv ", userInfo.mLevel, " ", userInfo.mNickname);
		// -------------------------------------
		// 분류별로 보여줌.
		_lblMata.gameObject.SetActive(false);
		// Both labels are hidden first so a reused row never keeps the label from a previous sort.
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
			// Under one day uses a fixed string, under 100 days a formatted count, and anything
			// longer a third fixed string.
			if(fDay < 1)
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111113);
			}
			else if(fDay < 100)
			{
				// The cast truncates to whole days, so 2.5 days shows as 2.
				_lblTime.text = string.Format(
					Singleton<DataMgr>.Inst.GetStringNameData(111114), (int)fDay);
			}
			else
			{
				_lblTime.text = Singleton<DataMgr>.Inst.GetStringNameData(111115);
			}
		}
	}
	// 친구추천 가입 Call
	public void OnClick_Add()
	{
		if(_parentUI == null)
		{
			return;
		}
		// Passes the stored Init index rather than ListItem.Index, so it stays correct only while
		// the parent's list order matches.
		_parentUI.AddPromoteFriend(_curIndex);
	}
	// 유저정보확인
	public void OnClick_DetailInfo()
	{
		if(_parentUI == null)
		{
			return;
		}
		_parentUI.ShowPromoteDetailInfo(_curIndex);
	}
}
