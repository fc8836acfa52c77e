/*
 * Draws one row of the tower's floor list and passes clicks back to the owning UIInfiniteTower.
 * The parent calls Init with the floor data and its state flags, and subscribes OnChangedFloor to
 * its floor-change event. The row's click handlers call back into the parent's RefreshFloorInfo
 * and ShowFriendList with the stored index and floor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInfiniteTowerFloorSimpleInfo : UIScrollListBase
{
	public UISprite SelectedImg;
	public UILabel FloorLabel;
	public UISprite ClearImg;
	public GameObject[] FriendDataObj;
	public UISprite[] FriendIcons;
	public UISprite RequirableItemBg;
	public UISprite RequirableItemIcon;
	public UILabel RequirableItemCount;
	public GameObject Lock;
	private UIInfiniteTower _parent;
	private int _index;
	private int _floor;

	private void OnDestroy()
	{
		this.SelectedImg = null;
		this.FloorLabel = null;
		this.ClearImg = null;
		if (this.FriendDataObj != null)
		{
			for (int i = 0; i < this.FriendDataObj.Length; i++)
			{
				this.FriendDataObj[i] = null;
			}
		}
		this.FriendDataObj = null;
		if (this.FriendIcons != null)
		{
			for (int j = 0; j < this.FriendIcons.Length; j++)
			{
				this.FriendIcons[j] = null;
			}
		}
		this.FriendIcons = null;
		this.RequirableItemBg = null;
		this.RequirableItemIcon = null;
		this.RequirableItemCount = null;
		this.Lock = null;
		this._parent = null;
	}

	/// <summary>
	/// Stores the parent, data index and floor for the click handlers. The cleared, locked and
	/// selected flags each toggle their own marker.
	/// </summary>
	public void Init(UIInfiniteTower parent, InfiniteTowerData data, bool cleared, bool locked, bool selected, List<masquerade_netmodule.Infinite_FriendInfo> friendCharInfoList)
	{
		this._parent = parent;
		this._index = data.Index;
		this._floor = data.Floor;
		this.FloorLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(130001), this._floor);
		NGUITools.SetActive(this.ClearImg.gameObject, cleared);
		NGUITools.SetActive(this.Lock.gameObject, locked);
		NGUITools.SetActive(this.SelectedImg.gameObject, selected);
		// Fills up to FriendIcons.Length friend slots. Slot i shows the friend's class icon when a
		// friend exists for it and is hidden otherwise. FriendDataObj must be at least as long as
		// FriendIcons. With a null list the slots keep their previous state.
		if (friendCharInfoList != null)
		{
			for (int i = 0; i < this.FriendIcons.Length; i++)
			{
				if (i < friendCharInfoList.Count)
				{
					NGUITools.SetActive(this.FriendDataObj[i].gameObject, true);
					PCData pcdata = Singleton<DataMgr>.Inst.GetPCData(friendCharInfoList[i].mCharID);
					if (pcdata != null)
					{
						ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageByCharacterClass(ref this.FriendIcons[i], pcdata.CharacterClass);
					}
				}
				else
				{
					NGUITools.SetActive(this.FriendDataObj[i].gameObject, false);
				}
			}
		}
		if (data != null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetImageStarGrade(ItemType.None, 0, ref this.RequirableItemBg, false);
			ItemType clearRewardItem_Type = (ItemType)data.ClearRewardItem_Type;
			// Gold and ruby rewards use fixed icons. Any other type is looked up by
			// ClearRewardItem_Index, and the icon is left unchanged if no item matches.
			switch (clearRewardItem_Type)
			{
			case ItemType.Gold:
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon_goldcoin", ref this.RequirableItemIcon);
				break;
			case ItemType.Ruby:
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon("icon_ruby", ref this.RequirableItemIcon);
				break;
			default:
				ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(data.ClearRewardItem_Index);
				if (itemData != null)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(itemData.ResourceName, ref this.RequirableItemIcon);
				}
				break;
			}
			this.RequirableItemCount.text = "#X " + data.ClearRewardItem_Count;
		}
	}

	/// <summary>
	/// Passes the data index, which RefreshFloorInfo uses as its lookup key.
	/// </summary>
	public void OnClick_FloorInfo()
	{
		if (this._parent != null)
		{
			this._parent.RefreshFloorInfo(this._index);
		}
	}

	public void OnClick_FriendIcons()
	{
		if (this._parent != null)
		{
			this._parent.ShowFriendList(this._floor);
		}
	}

	/// <summary>
	/// Highlights this row only when it holds the newly selected floor.
	/// </summary>
	public void OnChangedFloor(int selectedFloor)
	{
		NGUITools.SetActive(this.SelectedImg.gameObject, this._floor == selectedFloor);
	}
}
