/*
 * Fills a character detail popup from a character slot: the face badge gets a coloured level
 * label, the bar and label show experience progress, and the character properties go to the base
 * class's SetInfo. Init expects a CharacterSlot and a colour string as its first two parameters.
 */
using UnityEngine;

//캐릭터 상세정보 팝업
public class UIPopupCharDetailInfo : UICharacterDetailInfo
{
    #region SerializeField
    [SerializeField] private UICharFace _charFace;
    [SerializeField] private UIProgressBar _expBar;
    [SerializeField] private UILabel _expRate;
    #endregion
    #region Public Methods

    void OnDestroy()
    {
        destroy();

        _charFace = null;
        _expBar = null;
        _expRate = null;
    }


    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _isFakePage = false;

            // A missing argument or one of the wrong type throws here, so Init returns false.
            CharacterSlot charSlot = (CharacterSlot)paramList[0];
            string fontColor = (string)paramList[1];
            string strLevel = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringUserInfoByLevel("Lv.", charSlot.Info.mLevel.ToString(), fontColor);

            _charFace.Init(charSlot.Info.mBadgeID, charSlot.CharProp.CharClass, strLevel, string.Empty);

            int NeedExp = Singleton<DataMgr>.Inst.GetExpDataPureMaxExp(charSlot.Info.mExp);
            int currExp = Singleton<DataMgr>.Inst.GetExpDataPureExp(charSlot.Info.mExp);

            // Example: 250 of 1000 gives 0.25, shown as "25.00%".
            _expBar.value = (float)currExp / (float)NeedExp;
            _expRate.text = Text.Str(((_expBar.value) * 100).ToString("F2"), "%");

            SetInfo(charSlot.CharProp, null);

            return true;
        }
        catch (System.Exception ex)
        {
            // The exception is logged instead of rethrown, so the caller only sees false.
            CrashReportToolWrapper.LogHandledException(ex);
        }
        return false;
    }
    #endregion
}
