/*
 * Builds the category list on each Init from the player's achievements and draws both recycled
 * lists through delegates that read _categories and _curAchievements by row index. Category rows
 * call onClickAchievementSimpleInfo with their index, which moves the selection and rebuilds the
 * achievement list. Content rows call OnClickAchievementContent, which asks the server for the
 * reward, updates the player's currencies and the achievement's state on success, then redraws
 * both lists. The code counts mReward 1 as waiting and any non-zero value as done, and sets 2 once
 * the reward is taken.
 */
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The achievements by category: each category's share of achievements done and its rewards
/// waiting, and the selected category's achievements with their progress and reward. Opened with
/// an achievement (the name plate), it shows that achievement's category.
/// </summary>
public class UIPopupAchievement : BasePopup
{
	[SerializeField] UIDraggableRecyclePanel _dragPnl_CategoryList = null;
	[SerializeField] UIDraggableRecyclePanel _dragPnl_AchievementList = null;

	List<Category> _categories = new List<Category>();
	List<AchievementInfo_Client> _curAchievements = new List<AchievementInfo_Client>();
	int _curCategoryIndex;
	bool _onClick_TakeReward;

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		UserInfo user = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		user.RequestMissionList();
		_categories.Clear();
		foreach (AchievementInfo_Client info in user.GetListAchievement())
		{
			// Keeps each category once, in order of first appearance: achievements in categories
			// A, B, A give the two rows A, B.
			if (!_categories.Contains(info.Data.Category))
			{
				_categories.Add(info.Data.Category);
			}
		}
		AchievementInfo_Client shown = (paramList.Length > 0) ? paramList[0] as AchievementInfo_Client : null;
		// IndexOf gives -1 when the achievement's category is not in the list, and Max turns that
		// into 0, the first category.
		_curCategoryIndex = (shown != null) ? Mathf.Max(0, _categories.IndexOf(shown.Data.Category)) : 0;
		_dragPnl_CategoryList.Init(_categories.Count, delegate_CategoryItem);
		showCategory();
		return true;
	}

	List<AchievementInfo_Client> achievementsOf(Category category)
	{
		return ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetListAchievement().FindAll(info => info.Data.Category == category);
	}

	void delegate_CategoryItem(UIListItem item, int index)
	{
		List<AchievementInfo_Client> list = achievementsOf(_categories[index]);
		// With four achievements whose mReward values are 0, 1, 2, 2, done is 3 and waiting is 1,
		// so the share is 0.75.
		int done = list.FindAll(info => info.Info.mReward != 0).Count;
		int waiting = list.FindAll(info => info.Info.mReward == 1).Count;
		item.Target.GetComponent<UIScrollAchievementCategory>().Init(gameObject, _categories[index], (float)done / list.Count, waiting, index == _curCategoryIndex);
	}

	void delegate_AchievementItem(UIListItem item, int index)
	{
		item.Target.GetComponent<UIScrollAchievementContent>().Init(this, _curAchievements[index]);
	}

	void showCategory()
	{
		// With no categories, an empty list is used, so the panel gets a count of 0.
		_curAchievements = (_curCategoryIndex < _categories.Count) ? achievementsOf(_categories[_curCategoryIndex]) : new List<AchievementInfo_Client>();
		_dragPnl_AchievementList.Init(_curAchievements.Count, delegate_AchievementItem);
	}

	void onClickAchievementSimpleInfo(int index)
	{
		_curCategoryIndex = index;
		// Redraws the category rows so the selected mark moves to the new index.
		_dragPnl_CategoryList.Refresh();
		showCategory();
	}

	/// <summary>
	/// Takes the reward of a done achievement; onStartEffect plays the row's effect afterwards.
	/// </summary>
	public void OnClickAchievementContent(int index, DefaultDelegate onStartEffect)
	{
		// Blocks a second reward request while one is in progress. The flag is cleared right after
		// the call returns, before the result is checked, so a failed request can be tried again.
		if (_onClick_TakeReward)
		{
			return;
		}
		_onClick_TakeReward = true;
		AchievementInfo_Client achievement = _curAchievements[index];
		Res_Mission_Reward ret = NetModule.GetMission_Reward(achievement.Data.Index);
		_onClick_TakeReward = false;
		if (ret == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			return;
		}
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			return;
		}
		UserInfo user = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		user.Gold = ret.mRemainGold;
		user.Ruby = ret.mRemainRuby;
		user.Topaz = ret.mRemainTopaz;
		user.Stamina = ret.mRemainStamina;
		user.EventMoney = ret.mRemainEventMoney;
		// Setting 2 moves the achievement from waiting to taken. On refresh, its category's
		// waiting count drops by one while the done share stays the same.
		achievement.Info.mReward = 2;
		// Keeps the city's count of waiting achievement rewards in step with the reward just
		// taken.
		LobbyInfo.General_CityInfo.mAchievementRewardCount -= 1;
		_dragPnl_CategoryList.Refresh();
		_dragPnl_AchievementList.Refresh();
		if (onStartEffect != null)
		{
			onStartEffect();
		}
	}
}
