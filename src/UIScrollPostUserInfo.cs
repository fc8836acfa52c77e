/*
 * Shows a selectable friend row in the post popup. Init sets the class face, the badge frame, the
 * level with nickname, and the check mark. Clicks are passed to the owning UIPopupPost, which can
 * change the mark through OnSelectFriend.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIScrollPostUserInfo : UIScrollListBase
{
    [SerializeField] UISprite            sprCharClass          = null;
    [SerializeField] UISprite            _sprCharClassFrame;
    [SerializeField] UILabel             lblUserInfo           = null;
    [SerializeField] UISprite            sprCheck              = null;
    UIPopupPost                          _parentUI             = null;

    void OnDestroy()
    {
        sprCharClass          = null;
        lblUserInfo           = null;
        sprCheck              = null;
        _parentUI             = null;
    }
    
    public void Init(UIPopupPost parent , masquerade_netmodule.UserInfo userInfo , CharacterClass charClass , bool isCheck)
    {
        _parentUI = parent;

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref sprCharClass , charClass);
        GameUIMgr.SetFrameAndFace(userInfo.mBadgeID, ref _sprCharClassFrame);

        // 해당 레벨을 보여주는게 더 이상 의미가 없어 레벨 표시를 추가함.
        lblUserInfo.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel(" Lv." , userInfo.mLevel.ToString() , Text.Str("\n", userInfo.mNickname));

        OnSelectFriend(isCheck);
    }

    public void OnClick()
    {
        if (null == _parentUI)
            return;
        _parentUI.OnClick_FriendSlot(this);
    }

    public void OnSelectFriend(bool isCheck)
    {
        // Only the sprite's enabled state is toggled; the object stays active.
        sprCheck.enabled = isCheck;
    }
}
