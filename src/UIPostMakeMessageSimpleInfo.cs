/*
 * Shows one user row (class image, badge frame, level and nickname) for a UIPopupPost and hands
 * taps to that popup's OnClick_FriendSlot with the row itself as argument. The check mark is set
 * from isCheck at Init and can be changed later through OnSelectFriend, which only toggles the
 * sprite's enabled flag.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIPostMakeMessageSimpleInfo : UIScrollListBase
{
	[SerializeField] private UISprite sprCharClass;
	[SerializeField] private UISprite _sprCharClassFrame;
	[SerializeField] private UILabel lblUserInfo;
	[SerializeField] private UISprite sprCheck;
	
	private UIPopupPost _parentUI;

	void OnDestroy()
	{
		sprCharClass = null;
		lblUserInfo = null;
		sprCheck = null;
		_parentUI = null;
	}
	
	public	void Init(UIPopupPost parent, masquerade_netmodule.UserInfo userInfo, CharacterClass charClass, bool isCheck)
	{
		_parentUI = parent;
		
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref sprCharClass, charClass);
		GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);
		lblUserInfo.text = Text.Str("Lv ", userInfo.mLevel, "\n", userInfo.mNickname);
		OnSelectFriend(isCheck);
	}

	public void OnClick()
	{
		if (_parentUI == null)
			return;
		
		_parentUI.OnClick_FriendSlot(this);
	}
	
	public void OnSelectFriend(bool isCheck)
	{
		sprCheck.enabled = isCheck;
	}
}
