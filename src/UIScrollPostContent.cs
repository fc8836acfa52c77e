/*
 * Shows one row of a scrolling mail list. Init fills in the sender's face and frame, the name and
 * the title, and decides from the post data which of the read, delete and reward buttons appear.
 * It lays the buttons out right to left so the remaining-time group sits just left of the last one
 * shown. A countdown ticks once per second to update the expiry label, and when time is up it asks
 * the parent to delete the row. Button clicks are forwarded to the parent object by SendMessage,
 * together with the row's list index.
 */
using UnityEngine;
using System;
using masquerade_netmodule;

public class UIScrollPostContent : UIScrollListBase
{
    [SerializeField] UISprite             _sprCharClassFrame;
    [SerializeField] UISprite             _sprCharClass;
    [SerializeField] UILabel              _lblNickName;
    [SerializeField] UILabel              _lblTitle;
    [SerializeField] GameObject           _goRemainTime;
    [SerializeField] UILabel              _lblRemainTime;
    [SerializeField] UIButton             _btnRead;
    [SerializeField] BoxCollider          _colliderRead;
    [SerializeField] UILabel              _lblRead;
    [SerializeField] UIButton             _btnDelete;
    [SerializeField] BoxCollider          _colliderDelete;
    [SerializeField] UIButton             _btnReward;
    [SerializeField] BoxCollider          _colliderReward;
    [SerializeField] UIGameItemSimpleIconInfo _uiRewardItem;
    [SerializeField] UISprite             _sprRewardIcon;
    [SerializeField] UISprite             _sprRewardIconBG;
    [SerializeField] UISprite             _sprRewardCheck;
    private GameObject                    _parentUI;
    /// <summary>
    /// Post data from Init; the countdown reads its expiry time and saved real time.
    /// </summary>
    private PostDetailInfo                _postDetailInfo = null;
    /// <summary>
    /// Position of the reward icon; only y changes, between 30 and 23.
    /// </summary>
    private Vector3                       _posRewardItemIcon = Vector3.zero;

    void OnDestroy()
    {
        _sprCharClass = null;
        _lblNickName = null;
        _lblTitle = null;
        _goRemainTime = null;
        _lblRemainTime = null;
        _btnRead = null;
        _colliderRead = null;
        _lblRead = null;
        _btnDelete = null;
        _colliderDelete = null;
        _btnReward = null;
        _colliderReward = null;
        _uiRewardItem = null;
        _sprRewardIcon = null;
        _sprRewardIconBG = null;
        _sprRewardCheck = null;
        _parentUI = null;
    }    
    
    /// <summary>
    /// A null detailInfo leaves the row untouched, including any countdown already running.
    /// </summary>
    public void Init(GameObject parent, PostDetailInfo detailInfo)
    {
        if (null == detailInfo)
            return;

        _parentUI       = parent;
        _postDetailInfo = detailInfo;

        // Class 0 uses the fixed "face_gm" sprite instead of a class portrait.
        if (0 == detailInfo.CharClass)
            _sprCharClass.spriteName = "face_gm";
        else
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref _sprCharClass , detailInfo.CharClass);
        GameUIMgr.SetFrameAndFace(detailInfo.PostInfo.mBadgeID, ref _sprCharClassFrame);

        // 이름.
        _lblNickName.text = detailInfo.PostInfo.mUserName;

        // 제목.
        _lblTitle.text = detailInfo.PostInfo.mTitle;

        
        // 계산 결과.
        bool isRead   = 0          != detailInfo.PostInfo.mIsMessage;
        // Only post types 4 and 5 get a delete button.
        bool isDelete = (4 == detailInfo.PostInfo.mType || 5 == detailInfo.PostInfo.mType);
        bool isReward = 0          != detailInfo.mGiftType;

        // 버튼 오브젝트 인액티브.
        _btnRead.gameObject.SetActive(isRead);
        _btnDelete.gameObject.SetActive(isDelete);
        _btnReward.gameObject.SetActive(isReward);

        // 버튼 콜라이더 인에이블.
        _colliderRead.enabled   = isRead;
        _colliderDelete.enabled = isDelete;
        _colliderReward.enabled = isReward;

        // 남은 시간 포지션. 
        float rightPos = _btnRead.transform.localPosition.x + _colliderRead.size.x * 0.5f;

        // 읽기 버튼 콤포넌트들 셋팅.
        if (isRead)
        {
            // The label uses string 111221 while the post is unread and 111237 otherwise.
            _lblRead.text         = Singleton<DataMgr>.Inst.GetStringNameData((0 == detailInfo.PostInfo.mReadPost) ? (uint)111221 : (uint)111237);
            rightPos = _btnRead.transform.localPosition.x - _colliderRead.size.x * 0.5f;
        }

        // 삭제 버튼 셋팅.
        if (isDelete)
        {
            // getPosition puts the delete button's right edge 3 units left of rightPos.
            _btnDelete.transform.localPosition = getPosition(rightPos , _btnDelete.transform.localPosition , _colliderDelete);
            rightPos = _btnDelete.transform.localPosition.x - _colliderDelete.size.x * 0.5f;
        }


        // These icon defaults are reset on every Init; only gift type 12 changes them.
        _sprRewardIcon.width    = 75;
        _sprRewardIcon.height   = 75;
        _posRewardItemIcon.y    = 30.0f;
        bool isActiveRewardIconBG = true;

        // 보상 버튼 셋팅.
        if (isReward)
        {
            // Gift types 5 and 6 both map to TOPAZ. Type 12 is an item shown without a background,
            // lower down and at pixel-perfect size. Unlisted types leave the icon as it was.
            switch (detailInfo.mGiftType)
            {
                case 1:  _uiRewardItem.InitByRewardType(REWARDTYPE.GOLD             , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 2:  _uiRewardItem.InitByRewardType(REWARDTYPE.RUBY             , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 3:  _uiRewardItem.InitByRewardType(REWARDTYPE.FRIENDSHIPPOINT  , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 4:  _uiRewardItem.InitByRewardType(REWARDTYPE.ACTIONPOINT      , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 5:  _uiRewardItem.InitByRewardType(REWARDTYPE.TOPAZ            , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 6:  _uiRewardItem.InitByRewardType(REWARDTYPE.TOPAZ            , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 7:  _uiRewardItem.InitByRewardType(REWARDTYPE.EVENT_MONEY      , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 11: _uiRewardItem.InitByRewardType(REWARDTYPE.ITEM             , detailInfo.mAmount, 0, detailInfo.mItemIndex, false , true, true); break;
                case 12:
                    _uiRewardItem.InitByRewardType(REWARDTYPE.ITEM, 
                        detailInfo.mAmount, 
                        0, 
                        detailInfo.mItemIndex, 
                        false, true, true);

                    _posRewardItemIcon.y = 23.0f;
                    isActiveRewardIconBG = false;
                    _sprRewardIcon.MakePixelPerfect();
                    break;
            }
            _sprRewardIconBG.enabled = isActiveRewardIconBG;

            _sprRewardIcon.gameObject.transform.localPosition = _posRewardItemIcon;

            // The check mark is shown once the reward has been taken.
            _sprRewardCheck.gameObject.SetActive(0 != detailInfo.mTakeItem);
            _btnReward.transform.localPosition = getPosition(rightPos, _btnReward.transform.localPosition, _colliderReward);
            // An extra 10-unit gap separates the reward button from the timer group.
            rightPos = _btnReward.transform.localPosition.x - _colliderReward.size.x * 0.5f - 10;
        }
        _goRemainTime.transform.localPosition = new Vector3(rightPos, _goRemainTime.transform.localPosition.y, _goRemainTime.transform.localPosition.z);

        if (IsInvoking("invokeTimeCountDown"))
            CancelInvoke("invokeTimeCountDown");
        InvokeRepeating("invokeTimeCountDown", 0.0f, 1.0f);
    }

    /// <summary>
    /// Right-aligns a button 3 units left of rightPos. With rightPos 100 and a collider width of
    /// 40: x = 100 - 20 - 3 = 77, so the button's right edge is at 97.
    /// </summary>
    Vector3 getPosition(float rightPos , Vector3 myPos , BoxCollider myCollider)
    {
        myPos.x = rightPos - myCollider.size.x * 0.5f - 3;
        return myPos;
    }   

    void OnDisable()
    {
        if (IsInvoking("invokeTimeCountDown"))
            CancelInvoke("invokeTimeCountDown");        
    }
    
    void invokeTimeCountDown()
    {
        // Remaining time is the post's expiry time less the real time elapsed since the detail
        // info was saved.
        float remainTime = Util.GetRemainTimeByRealTime(this._postDetailInfo.PostInfo.mRemainExpireTime , this._postDetailInfo.SaveRemainRealTime);
        if (0.0f < remainTime)
        {
            _lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
        }else{
            // Once the time reaches zero, the delete request is sent on every tick until the row
            // is disabled or re-initialized.
            _parentUI.SendMessage("onClickDeletePostByTimeEnd" ,  ListItem.Index, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Does nothing beyond the parent null check.
    /// </summary>
    public void OnClick()
    {
        // 상세 보기.(보류)
        if (null == _parentUI)
            return;
    }

    public void OnClick_Read()
    {
        if (null == _parentUI)
            return;

        // The parent receives the row's list index, not the post data.
        _parentUI.SendMessage("onClickPostRead" , ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
    
    public void OnClick_Reward()
    {
        if (null == _parentUI)
            return;

        _parentUI.SendMessage("onClickPostReward" , ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }

    public void OnClick_Delete()
    {
        if (null == _parentUI)
            return;

        _parentUI.SendMessage("onClickBtnDelete" , ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
}
