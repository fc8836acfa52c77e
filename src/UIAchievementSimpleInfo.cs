/*
 * Fills one category row of the achievement list with its localized title, a completion slider
 * with a percent label, a badge count and a selection highlight. Clicks are reported to the parent
 * UI through SendMessage with the row's list index.
 */
using UnityEngine;
using System.Linq;

public class UIAchievementSimpleInfo : UIScrollListBase
{
    [SerializeField]
    private UILabel _lblTitle = null;

	[SerializeField]
	private UISlider _sliderReteGoal = null;

	[SerializeField]
	private UILabel _lblReteGoal = null;

	[SerializeField]
	private GameObject _goBadge = null;

    [SerializeField]
    private UILabel _lblBadge = null;

    [SerializeField]
    private UISprite _sprSelect = null;

    private GameObject _parentUI;
    public Category Category = Category.normal;

    public bool Init(GameObject parentUI, Category category, float rate, int badgeCnt, bool isSelect = false)
    {
        try
        {
            _parentUI = parentUI;
            Category = category;

            // The category's enum value is used directly as the string table index for the title.
            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData((int)category);

            _sliderReteGoal.value = rate;
            // The percent is truncated, not rounded: a rate of 0.999 shows 99%.
            _lblReteGoal.text = Text.Str(((int)(rate * 100.0f)).ToString("#,0"), "%");
            // The badge is hidden at zero or below, but its label text is still set.
            _goBadge.SetActive(badgeCnt > 0);
            _lblBadge.text = badgeCnt.ToString();

            _sprSelect.gameObject.SetActive(isSelect);
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }

        

        return true;
    }

    public void OnClick()
	{
        if (_parentUI == null) return;
        _parentUI.SendMessage("onClickAchievementSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy()
	{

	}
}
