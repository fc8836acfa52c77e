/*
 * Fills one achievement-category row of a scroll list and reports clicks on it to the UI that
 * built it. Init must run first because it stores the parent and category and sets every widget;
 * OnClick does nothing until a parent has been stored.
 */
using UnityEngine;

public class UIScrollAchievementCategory : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle;
    [SerializeField]
    private UISlider _sliderReteGoal;
    [SerializeField]
    private UILabel _lblReteGoal;
    [SerializeField]
    private GameObject _goBadge;
    [SerializeField]
    private UILabel _lblBadge;
    [SerializeField]
    private UISprite _sprSelect;

    private GameObject _parentUI;

    public Category Category = Category.normal;

    /// <summary>
    /// Returns false after logging any exception thrown while filling the widgets, so the caller
    /// learns of a failed row without a throw.
    /// </summary>
    public bool Init(GameObject parentUI, Category category, float rate, int badgeCnt, bool isSelect = false)
    {
        try
        {
            _parentUI = parentUI;
            Category = category;
            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData((int)category);
            _sliderReteGoal.value = rate;
            // The int cast truncates, so a rate of 0.456 gives 45 and the label shows 45%.
            _lblReteGoal.text = ((int)(rate * 100f)).ToString("#,0") + "%";
            _goBadge.SetActive(badgeCnt > 0);
            _lblBadge.text = badgeCnt.ToString();
            _sprSelect.gameObject.SetActive(isSelect);
            return true;
        }
        catch (System.Exception ect)
        {
            CrashReportToolWrapper.LogHandledException(ect);
            return false;
        }
    }

    public void OnClick()
    {
        if (_parentUI == null)
        {
            return;
        }
        _parentUI.SendMessage("onClickAchievementSimpleInfo", this.ListItem.Index, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    void OnDestroy()
    {
    }
}
