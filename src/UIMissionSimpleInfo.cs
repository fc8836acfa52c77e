/*
 * Fills one mission row with a title, a capped progress slider and label, a completion badge, a
 * claimed check overlay and a selection highlight. Clicks go to the parent UI through SendMessage
 * with the row's list index.
 */
using UnityEngine;
using System.Linq;

public class UIMissionSimpleInfo : UIScrollListBase
{
	[SerializeField]
	private UILabel _lblTitle = null;

	[SerializeField]
	private UISlider _sliderReteGoal = null;

	[SerializeField]
	private UILabel _lblReteGoal = null;

    [SerializeField]
    private UISprite _sprSelect = null;

    [SerializeField]
    private GameObject _goBadge = null;

    [SerializeField]
    private UISprite _sprTakeCheck_Block = null;

    private GameObject _parentUI;

    public bool Init(GameObject parentUI, MissionInfo_Client missionInfo, bool isSelect = false)
    {
        try
        {
            // A missing mission, data or info returns false before any field is set, _parentUI
            // included, so clicks on such a row stay ignored.
            if (missionInfo == null || missionInfo.Data == null
                || missionInfo.Info == null)
            {
                return false;
            }

            _parentUI = parentUI;
            _lblTitle.text = Singleton<DataMgr>.Inst.GetStringNameData(missionInfo.Data.Index);

            // Progress is capped at the goal: 15 points against a goal of 10 shows 10/10 and a
            // full slider.
            int rate = Mathf.Min(missionInfo.Info.mPoint, missionInfo.Data.GoalCount);
            _sliderReteGoal.value = (float)rate / (float)missionInfo.Data.GoalCount;
            _lblReteGoal.text = Text.Str(rate.ToString("#,0"), "/", missionInfo.Data.GoalCount.ToString("#,0"));

            _goBadge.SetActive(missionInfo.IsComplete);
            // The check overlay shows only for reward state 2, the same value the achievement
            // detail rows treat as claimed.
            _sprTakeCheck_Block.enabled = missionInfo.Info.mReward == 2;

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
        _parentUI.SendMessage("onClickMissionSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy()
	{

	}
}
