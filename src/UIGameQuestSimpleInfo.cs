/*
 * Fills one quest row with a grade icon, the quest name on a badge button, a new marker and a
 * remaining-time label, and rewrites that label every frame from the quest's close time. Clicks go
 * to the parent UI through SendMessage with the row's list index.
 */
using UnityEngine;

public class UIGameQuestSimpleInfo : UIScrollListBase
{
    [SerializeField]
    private UISprite _sprQuestGrade = null;

    [SerializeField]
    private UIButtonExBadge _buttonBadge = null;

    [SerializeField]
    private UILabel _lblRemainTime = null;

    [SerializeField]
    private UISprite _select = null;

    [SerializeField]
    private GameObject _newBadge = null;


    QuestInfo_Client _questinfoclient = null;
    private GameObject _parentUI;

    private float _remainTime = 0.0f;

    public bool Init(GameObject parentUI, QuestInfo_Client questinfoclient, bool select = false)
    {
        try
        {
            _parentUI = parentUI;
            _questinfoclient = questinfoclient;

            // Any grade other than the three listed leaves the sprite as it was.
            switch (questinfoclient.Data.QuestGrade)
            {
                case QuestGrade.Main:
                    _sprQuestGrade.spriteName = "icon_quest_main";
                    break;
                case QuestGrade.Sub:
                    _sprQuestGrade.spriteName = "icon_quest_sub";
                    break;
                case QuestGrade.Search:
                    _sprQuestGrade.spriteName = "icon_quest_search";
                    break;
            }
            _buttonBadge.Text = Singleton<DataMgr>.Inst.GetStringNameData(questinfoclient.Data.StringIndex);
            _newBadge.SetActive(questinfoclient.IsNew);

            // The time label shows only when the remaining open time is zero or more; Update skips
            // rows whose label is inactive.
            _lblRemainTime.gameObject.SetActive(questinfoclient.Info.mRemainOpenTime >= 0);

            if (_select != null)
            {
                _select.gameObject.SetActive(select);
            }
        }
        catch (System.Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
            return false;
        }

        return true;
    }


    void Update()
    {
        if (null == _questinfoclient) return;
        if (null == _questinfoclient.Info) return;
        if (_lblRemainTime.gameObject.activeInHierarchy == false) return;
        // CloseTime is compared with RealTime.time and has it subtracted, so the countdown follows
        // that clock.
        if (_questinfoclient.CloseTime > RealTime.time)
        {
            _remainTime = _questinfoclient.CloseTime - RealTime.time;

            // Hours are truncated: 7199 seconds left shows 1 hour, and below one hour the label
            // shows minutes instead.
            int hour = (int)(_remainTime / 3600.0f);
            if (hour > 0)
            {
                _lblRemainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112105), hour);
            }
            else
            {
                int min = (int)((_remainTime % 3600.0f) / 60.0f);
                // Minutes are shown as at least 1, so 30 seconds left reads as 1 minute rather
                // than 0.
                _lblRemainTime.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(112106), min >= 1 ? min : 1);
            }
        }
        else
        {
            // Once the close time has passed, a fixed string entry replaces the countdown.
            _lblRemainTime.text = Singleton<DataMgr>.Inst.GetStringNameData(107017);
        }
    }

    public void OnClick_QuestSimpleInfo()
    {
        if (_parentUI == null) return;
        _parentUI.SendMessage("onClickQuestSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
}
