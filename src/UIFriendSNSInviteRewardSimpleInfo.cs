/*
 * Fills one row of the SNS invite reward list with its count caption, reward icon, reward
 * description and a completed marker. Item rewards use the item icon widget and take the item's
 * name from the data tables. Gold, ruby, action point and friendship point rewards use a goods
 * sprite resized to _iconSize, plus a name string picked by type. Both branches then format the
 * description with the reward amount.
 */
using UnityEngine;
using masquerade_netmodule;

public class UIFriendSNSInviteRewardSimpleInfo : UIScrollListBase
{
	[SerializeField] private UILabel	_lblInviteRewardCount;
	[SerializeField] private UIGameItemIconInfo _iconInviteRewardItem;
	[SerializeField] private UISprite	_sprInviteRewardIcon;
	[SerializeField] private UILabel	_lblInviteRewardContent;
    [SerializeField]
    private GameObject _goInviteRewardComplete;
    /// <summary>
    /// Applied as the goods sprite's width and height, truncated to whole pixels; the item branch
    /// does not use it.
    /// </summary>
    [SerializeField]
    private Vector2 _iconSize = Vector2.zero;	// 골드, 루비, 프포 이미지 크기
    //-----------------------------------------------------------------------------
    void OnDestroy()
    {
        _lblInviteRewardCount = null;
        _iconInviteRewardItem = null;
        _sprInviteRewardIcon = null;
        _lblInviteRewardContent = null;
        _goInviteRewardComplete = null;
    }

    //-----------------------------------------------------------------------------
    public void Init(GameObject parent, InviteRewardData friendSNSInviteData, bool isTakeReward)
    {
		_lblInviteRewardCount.text = Singleton<DataMgr>.Inst.GetStringNameData(friendSNSInviteData.StringIndex);
		if(friendSNSInviteData.Reward_Type == REWARDTYPE.ITEM)
		{
			ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(friendSNSInviteData.Reward_Index);
			_sprInviteRewardIcon.MakePixelPerfect();
			_iconInviteRewardItem.InitByDataID(gameObject, itemData.Index, false, true);
			_lblInviteRewardContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111137),
				Singleton<DataMgr>.Inst.GetStringNameData(itemData.StringIndex), friendSNSInviteData.Reward_Amount);
		}
		else
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetGoodsIcon(friendSNSInviteData.Reward_Type, ref _sprInviteRewardIcon);
			// Reward types other than the four checked below keep this empty, so their description
			// is formatted with an empty name.
			string strPostion = string.Empty;
			if(friendSNSInviteData.Reward_Type == REWARDTYPE.GOLD)
			{
				strPostion = Singleton<DataMgr>.Inst.GetStringNameData(102252);
			}
			else if(friendSNSInviteData.Reward_Type == REWARDTYPE.RUBY)
			{
				strPostion = Singleton<DataMgr>.Inst.GetStringNameData(102251);
			}
			else if(friendSNSInviteData.Reward_Type == REWARDTYPE.ACTIONPOINT)
			{
				strPostion = Singleton<DataMgr>.Inst.GetStringNameData(120002);
			}
			else if(friendSNSInviteData.Reward_Type == REWARDTYPE.FRIENDSHIPPOINT)
			{
				strPostion = Singleton<DataMgr>.Inst.GetStringNameData(102253);
			}
            // Set after SetGoodsIcon, so this size is the one left on the sprite whichever goods
            // sprite was chosen.
            _sprInviteRewardIcon.width = (int)_iconSize.x;
            _sprInviteRewardIcon.height = (int)_iconSize.y;
			// The reward's own format string gets the type name as argument 0 and the amount as
			// argument 1.
			_lblInviteRewardContent.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(friendSNSInviteData.Reward_StringIndex),
				strPostion, friendSNSInviteData.Reward_Amount);
		}
        // Shown when isTakeReward is true, in both reward branches.
        _goInviteRewardComplete.SetActive(isTakeReward);
    }
}
