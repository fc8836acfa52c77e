/*
 * Draws one mine row in a scroll list and, on click, opens the popup that matches the mine's type.
 * Init stores the MineInfo, sets the new-badge and picks a set method by mMineType. The set
 * methods store the remaining seconds, which Update counts down each frame. When a type-1 mine's
 * timer runs out, Update changes the stored MineInfo to type 2 and redraws the row with
 * setCompelteMineInfo.
 */
using System;
using UnityEngine;
using masquerade_netmodule;

public class UIMineInfo : UIScrollListBase
{
    public UISprite CharImage;
    public UISprite BackImage;
    public UISprite FinishImage;
    public UILabel RemainTimeText;
    public UILabel StatusText;
    public GameObject GrpMetaInfo;
    public UILabel CPText;

    [SerializeField]
    private NSUIBadgeButton _btnBadge;
    /// <summary>
    /// Seconds left; Update does nothing while this is zero or below.
    /// </summary>
    float _remainTime;
    MineInfo _mineInfo;

    private void OnDestroy()
    {
        CharImage = null;
        BackImage = null;
        FinishImage = null;
        RemainTimeText = null;
        StatusText = null;
        GrpMetaInfo = null;
        CPText = null;
        _mineInfo = null;
    }

    public bool Init(GameObject parentUI, MineInfo mineInfo)
    {
        try
        {
            _mineInfo = mineInfo;
            checkBadge(mineInfo);

            // Types other than 0, 1, 2 and 11 leave the row untouched, and Init still returns
            // true.
            switch (mineInfo.mMineType)
            {
                case 0:
                    setEmptyMineInfo(mineInfo.mRemainTime);
                    break;
                case 1:
                    setProgressMineInfo(mineInfo.mRemainTime, mineInfo.mineDefenserInfo.mUsingCharacterID, mineInfo.mineDefenserInfo.mNickname, mineInfo.mineDefenserInfo.mMetaInfo);
                    break;
                case 2:
                    setCompelteMineInfo(mineInfo.mineDefenserInfo.mUsingCharacterID, mineInfo.mineDefenserInfo.mNickname, mineInfo.mineDefenserInfo.mMetaInfo);
                    break;
                case 11:
                    setPlunderMineInfo(mineInfo.mRemainTime);
                    break;
            }

            return true;
        }
        catch (Exception exception)
        {
            CrashReportToolWrapper.LogHandledException(exception);
            return false;
        }
    }

    void Update()
    {
        // 타이머
        if (_remainTime > 0.0f)
        {
            RemainTimeText.gameObject.SetActive(true);
            _remainTime -= Time.deltaTime;
            // One hour or more shows whole hours rounded up, and anything less shows minutes
            // rounded up: 5400 s gives 2 hours, 3599 s gives 60 minutes and 90 s gives 2 minutes.
            if (_remainTime >= 60 * 60.0f)
                RemainTimeText.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112105), (int)Math.Ceiling(_remainTime / (60 * 60.0f)));
            else
                RemainTimeText.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112106), (int)Math.Ceiling(_remainTime / (60.0f)));

            // This writes mMineType on the MineInfo object itself, so every holder of that
            // instance sees type 2. For other types the last text stays once the timer stops.
            if (_mineInfo.mMineType == 1 && _remainTime <= 0.0f)
            {
                _mineInfo.mMineType = 2;
                setCompelteMineInfo(_mineInfo.mineDefenserInfo.mUsingCharacterID, _mineInfo.mineDefenserInfo.mNickname, _mineInfo.mineDefenserInfo.mMetaInfo);
            }
        }
    }

    void setEmptyMineInfo(float remainTime)
    {
        FinishImage.gameObject.SetActive(false);
        GrpMetaInfo.gameObject.SetActive(false);

        CharImage.spriteName = "mine_icon_empty";
        BackImage.spriteName = "mine_empty";

        RemainTimeText.gameObject.SetActive(true);
        _remainTime = remainTime;

        StatusText.text = Singleton<DataMgr>.Inst.GetStringNameData(112403);
    }

    void setPlunderMineInfo(float remainTime)
    {
        FinishImage.gameObject.SetActive(false);
        GrpMetaInfo.gameObject.SetActive(false);

        CharImage.spriteName = "mine_icon_attack";
        BackImage.spriteName = "mine_attack";

        RemainTimeText.gameObject.SetActive(true);
        _remainTime = remainTime;

        StatusText.text = Singleton<DataMgr>.Inst.GetStringNameData(112404);
    }

    void setProgressMineInfo(float remainTime, int charID, string nickName, int metaInfo)
    {
        FinishImage.gameObject.SetActive(false);

        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref CharImage, charID);
        BackImage.spriteName = "mine_mine";

        RemainTimeText.gameObject.SetActive(true);
        _remainTime = remainTime;

        StatusText.text = nickName;
        GrpMetaInfo.gameObject.SetActive(true);
        CPText.text = metaInfo.ToString();
    }

    /// <summary>
    /// Unlike the other three set methods, this does not set _remainTime; a fixed label replaces
    /// the countdown text.
    /// </summary>
    void setCompelteMineInfo(int charID, string nickName, int metaInfo)
    {
        FinishImage.gameObject.SetActive(true);
        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterID(ref CharImage, charID);
        BackImage.spriteName = "mine_mine_finish";

        RemainTimeText.gameObject.SetActive(true);
        RemainTimeText.text = Singleton<DataMgr>.Inst.GetStringNameData(112405);

        StatusText.text = nickName;
        GrpMetaInfo.gameObject.SetActive(true);
        CPText.text = metaInfo.ToString();
    }

    public void OnClick_MineInfo()
    {
        // Type 0 opens MineDefense, types 1 and 2 open MineProgress and type 11 opens
        // MinePlunderTarget, each with this row's MineInfo. Other types do nothing.
        switch (_mineInfo.mMineType)
        {
            case 0:
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.MineDefense, _mineInfo);
                break;
            case 1:
            case 2:
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.MineProgress, _mineInfo);
                break;
            case 11:
                MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup(BASE_POPUP.MinePlunderTarget, _mineInfo);
                break;
        }
    }

    string getMineBadgeKey(long mMineIdx)
    {
        return Text.Str("UIMineBadge_", mMineIdx);
    }

    /// <summary>
    /// For any type but 1, the first call for a key saves it to PlayerPrefs and shows the
    /// new-badge, and later calls find the key and hide the badge. Type 1 always hides it. The key
    /// uses mMineIdx + 3, so mine 7 shares getMineBadgeKey(10).
    /// </summary>
    void checkBadge(MineInfo mineInfo)
    {
        if (mineInfo.mMineType != 1)
        {
            string mineBadgeKey = getMineBadgeKey(mineInfo.mMineIdx + 3);
            if (PlayerPrefs.HasKey(mineBadgeKey) == false)
            {
                GlobalFunction.SetPlayerPrefsBool(mineBadgeKey, true);
                _btnBadge.ShowBadegeNew(true);
            }
            else
            {
                _btnBadge.ShowBadegeNew(false);
            }
        }
        else
        {
            _btnBadge.ShowBadegeNew(false);
        }
    }

    void deleteBadgeKey(long mMineIdx)
    {
        PlayerPrefs.DeleteKey(getMineBadgeKey(mMineIdx));
    }
}
