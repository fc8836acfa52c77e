/*
 * Fills one row of the arena reward table from a reward group. It shows a medal for a fixed
 * ranking or a percentage range otherwise, then ruby, arena point and item blocks for whichever
 * rewards are present. Every block is hidden before being shown again, so nothing from an earlier
 * Init stays visible.
 */
using UnityEngine;

public class UIArenaRewardSimpleInfo : UIScrollListBase
{
	public UISprite		RankImg				= null;
	public UILabel		RankLabel			= null;
	public GameObject	RewardRuby			= null;
	public UILabel		RewardRubyLabel		= null;
	public GameObject	RewardArenaPoint	= null;
	public UILabel		RewardArenaPointLabel	= null;
	public GameObject	RewardItem			= null;
	public UIGameItemIconInfo	RewardItemIcon		= null;
	public UILabel		RewardItemName		= null;
	public UILabel		RewardItemCount		= null;

	private void OnDestroy()
	{
		RankImg				= null;
		RankLabel			= null;
		RewardRuby			= null;
		RewardRubyLabel		= null;
		RewardArenaPoint	= null;
		RewardArenaPointLabel=null;
		RewardItem			= null;
		RewardItemIcon		= null;
		RewardItemName		= null;
		RewardItemCount		= null;
	}

	public void Init(ArenaData.RewardGroup rewardGroup)
	{
		NGUITools.SetActive(RankImg.gameObject, false);
		NGUITools.SetActive(RankLabel.gameObject, false);

		// A non-zero Reward_Ranking picks a medal; values other than 2 or 3 get the grade 1
		// sprite.
		if(rewardGroup.Reward_Ranking != 0)
		{
			NGUITools.SetActive(RankImg.gameObject, true);
			switch(rewardGroup.Reward_Ranking)
			{
			case 1:
			default:
				RankImg.spriteName = "icon_grade_1";
				break;
			case 2:
				RankImg.spriteName = "icon_grade_2";
				break;
			case 3:
				RankImg.spriteName = "icon_grade_3";
				break;
			}

		}
		else
		{
			NGUITools.SetActive(RankLabel.gameObject, true);

			// Equal bounds show a single percentage. Otherwise Text.Str gets the minimum, %~, the
			// maximum and %.
			if(rewardGroup.Reward_Ranking_Min == rewardGroup.Reward_Ranking_Max)
			{
				RankLabel.text = Text.Str(rewardGroup.Reward_Ranking_Min.ToString(), "%");
			}
			else
			{
				RankLabel.text = Text.Str(rewardGroup.Reward_Ranking_Min.ToString(), "%~", rewardGroup.Reward_Ranking_Max.ToString(), "%");
			}
		}

		NGUITools.SetActive(RewardRuby, false);
		NGUITools.SetActive(RewardArenaPoint, false);
		NGUITools.SetActive(RewardItem, false);

		if(rewardGroup.Reward_Ruby > 0)
		{
			NGUITools.SetActive(RewardRuby, true);
			RewardRubyLabel.text = rewardGroup.Reward_Ruby.ToString();
		}
		if(rewardGroup.Reward_Point > 0)
		{
			NGUITools.SetActive(RewardArenaPoint, true);
			RewardArenaPointLabel.text = rewardGroup.Reward_Point.ToString();
		}
		// Reward_GachaIndex is looked up as an item; if no item data exists, the item block stays
		// hidden.
		if(rewardGroup.Reward_GachaIndex != 0)
		{
			ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(rewardGroup.Reward_GachaIndex);
			if(itemData != null)
			{
				NGUITools.SetActive(RewardItem, true);
                RewardItemIcon.InitByDataID(this.gameObject, itemData.Index, false, true);
				RewardItemName.text = Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex);
				// Reward_Amount is shown with a leading plus sign.
				RewardItemCount.text = Text.Str("+", rewardGroup.Reward_Amount);
			}
		}
	}
}
