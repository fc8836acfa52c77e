/*
 * Builds and caches the lobby's screens from prefabs under Resources, each prefab named after its
 * class. GetPopupName and GetPageName turn an enum id into that name, and callers pass the name to
 * GetBasePopup, GetBaseChildPopup or GetBasePage. Initialize must run first: without it, new
 * objects are made at the scene root and attach leaves them there. Shared popups and pages are
 * cached one per name, while child popups are kept in a list per name and reused once closed.
 * Every new object is handed back inactive, and showing it is left to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the lobby's pages and popups. Each one is made from its prefab on first request, under the
/// window root that LobbyMgr hands over, and kept for the rest of the scene; popups opened as
/// children get their own copies, one per open child. The tables join the enum ids that part of the
/// code opens screens by with the class (and prefab) names that the rest uses.
/// </summary>
public class UIWndMgr : MonoBehaviourSingleton<UIWndMgr>
{
	/// <summary>
	/// Joined with a class name to form the Resources path, so a prefab must sit at this folder
	/// plus its class name, e.g. UI/Lobby/Popup/UIPopupShop.
	/// </summary>
	public const string POPUP_PATH = "UI/Lobby/Popup/";
	public const string PAGE_PATH = "UI/Lobby/Page/";

	// Where the tree holds two versions of a mine screen, the id opens the fuller one (UIPopupMine*).
	static readonly BasePopupInfo[] _basePopupInfos = new BasePopupInfo[]
	{
		new BasePopupInfo { ID = BASE_POPUP.Achievement, Name = "UIPopupAchievement" },
		new BasePopupInfo { ID = BASE_POPUP.Album, Name = "UIPopupAlbum" },
		new BasePopupInfo { ID = BASE_POPUP.AlbumMaskInfo, Name = "UIPopupAlbumMaskInfo" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaChargeSearchingPoint, Name = "UIArenaChargeSearchingPoint" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaSearching, Name = "UIArenaSearching" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaRebrowsing, Name = "UIArenaRebrowsing" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaSeasonResult, Name = "UIArenaSeasonResult" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaSeasonReward, Name = "UIArenaSeasonReward" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaSingleReady, Name = "UIArenaSingleReady" },
		new BasePopupInfo { ID = BASE_POPUP.ArenaSingle, Name = "UIArenaSingle" },
		new BasePopupInfo { ID = BASE_POPUP.EventAttend, Name = "UIPopupEventAttend" },
		new BasePopupInfo { ID = BASE_POPUP.EventAttendReturn, Name = "UIPopupEventAttendReturn" },
		new BasePopupInfo { ID = BASE_POPUP.EventAttendWeekly, Name = "UIPopupEventAttendWeekly" },
		new BasePopupInfo { ID = BASE_POPUP.CharDetailInfo, Name = "UIPopupCharDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.GetItemInChestbox, Name = "UIGetItemInChestbox" },
		new BasePopupInfo { ID = BASE_POPUP.Chestbox, Name = "UIChestbox" },
		new BasePopupInfo { ID = BASE_POPUP.CorpsBattle, Name = "UICorpsBattle" },
		new BasePopupInfo { ID = BASE_POPUP.CorpsBattleReward, Name = "UICorpsBattleReward" },
		new BasePopupInfo { ID = BASE_POPUP.CorpsBattleStart, Name = "UICorpsBattleStart" },
		new BasePopupInfo { ID = BASE_POPUP.DailyDungeon, Name = "UIPopupDailyDungeon" },
		new BasePopupInfo { ID = BASE_POPUP.ChangeFrame, Name = "UIPopupChangeFrame" },
		new BasePopupInfo { ID = BASE_POPUP.UserDetailInfo, Name = "UIPopupUserDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.Friends, Name = "UIPopupFriends" },
		new BasePopupInfo { ID = BASE_POPUP.VIPLevel, Name = "UIPopupVIPLevel" },
		new BasePopupInfo { ID = BASE_POPUP.VIPLevelUp, Name = "UIPopupVIPLevelUp" },
		new BasePopupInfo { ID = BASE_POPUP.SearchMap, Name = "UISearchMap" },
		new BasePopupInfo { ID = BASE_POPUP.InfiniteTower, Name = "UIInfiniteTower" },
		new BasePopupInfo { ID = BASE_POPUP.InfiniteTowerGoldBoxDetailInfo, Name = "UIInfiniteTowerGoldBoxDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.Inventory, Name = "UIPopupInventory" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemCompare, Name = "UIPopupEquipItemCompare" },
		new BasePopupInfo { ID = BASE_POPUP.InvenEquipItemDetailInfo, Name = "UIPopupInvenEquipItemDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemDetailInfo, Name = "UIPopupEquipItemDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemEnhancement, Name = "UIPopupEquipItemEnhancement" },
		new BasePopupInfo { ID = BASE_POPUP.ItemNavi, Name = "UIPopupItemNavi" },
		new BasePopupInfo { ID = BASE_POPUP.ItemEnhanceResult, Name = "UIPopupItemEnhanceResult" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemUpgrade, Name = "UIPopupEquipItemUpgrade" },
		new BasePopupInfo { ID = BASE_POPUP.ItemSales, Name = "UIPopupItemSales" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemSubAbilityChange, Name = "UIPopupEquipItemSubAbilityChange" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemSubAbilityReset, Name = "UIPopupEquipItemSubAbilityReset" },
		new BasePopupInfo { ID = BASE_POPUP.EquipItemSubAbilityResetResult, Name = "UIPopupEquipItemSubAbilityResetResult" },
		new BasePopupInfo { ID = BASE_POPUP.JewelItemEnhance, Name = "UIPopupJewelItemEnhance" },
		new BasePopupInfo { ID = BASE_POPUP.JewelItemEquipment, Name = "UIPopupJewelItemEquipment" },
		new BasePopupInfo { ID = BASE_POPUP.MaskRewardSkillDetailInfo, Name = "UIPopupMaskRewardSkillDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.MaskList, Name = "UIPopupMaskList" },
		new BasePopupInfo { ID = BASE_POPUP.Mine, Name = "UIPopupMine" },
		new BasePopupInfo { ID = BASE_POPUP.MineProgress, Name = "UIMineProgress" },
		new BasePopupInfo { ID = BASE_POPUP.MinePlunderStart, Name = "UIPopupMinePlunderStart" },
		new BasePopupInfo { ID = BASE_POPUP.MinePlunderTarget, Name = "UIPopupMinePlunderTarget" },
		new BasePopupInfo { ID = BASE_POPUP.MinePlunderReady, Name = "UIMinePlunderReady" },
		new BasePopupInfo { ID = BASE_POPUP.MineDefense, Name = "UIPopupMineDefense" },
		new BasePopupInfo { ID = BASE_POPUP.MissingHunterInfo, Name = "UIMissingHunterInfo" },
		new BasePopupInfo { ID = BASE_POPUP.Mission, Name = "UIPopupMission" },
		new BasePopupInfo { ID = BASE_POPUP.Post, Name = "UIPopupPost" },
		new BasePopupInfo { ID = BASE_POPUP.CharPreset, Name = "UIPopupCharPreset" },
		new BasePopupInfo { ID = BASE_POPUP.InvenItemDetailInfo, Name = "UIPopupInvenItemDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.ItemDetailInfo, Name = "UIPopupItemDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.QuestAccept, Name = "UIPopupQuestAccept" },
		new BasePopupInfo { ID = BASE_POPUP.QuestClear, Name = "UIPopupQuestClear" },
		new BasePopupInfo { ID = BASE_POPUP.QuestList, Name = "UIPopupQuestList" },
		new BasePopupInfo { ID = BASE_POPUP.Set, Name = "UIPopupSet" },
		new BasePopupInfo { ID = BASE_POPUP.Shop, Name = "UIPopupShop" },
		new BasePopupInfo { ID = BASE_POPUP.ShopRandomBoard, Name = "UIPopupShopRandomBoard" },
		new BasePopupInfo { ID = BASE_POPUP.ShopRandomBoardProductListInfo, Name = "UIPopupShopRandomBoardProductListInfo" },
		new BasePopupInfo { ID = BASE_POPUP.ShopRandomBox, Name = "UIPopupShopRandomBox" },
		new BasePopupInfo { ID = BASE_POPUP.ShopRandomBoxOpen, Name = "UIPopupShopRandomBoxOpen" },
		new BasePopupInfo { ID = BASE_POPUP.ShopMonthlyPackage, Name = "UIPopupShopMonthlyPackage" },
		new BasePopupInfo { ID = BASE_POPUP.Skill, Name = "UIPopupSkill" },
		new BasePopupInfo { ID = BASE_POPUP.StartStage, Name = "UIPopupStartStage" },
		new BasePopupInfo { ID = BASE_POPUP.WanderMerchant, Name = "UIWanderMerchant" },
		new BasePopupInfo { ID = BASE_POPUP.ShopAwesomeItemDetailInfo, Name = "UIPopupShopAwesomeItemDetailInfo" },
		new BasePopupInfo { ID = BASE_POPUP.Inspect, Name = "UIPopupInspect" },
		new BasePopupInfo { ID = BASE_POPUP.SpecialPopupShop, Name = "UIPopupShopSpecialPopup" },
		new BasePopupInfo { ID = BASE_POPUP.BeginnerShop, Name = "UIPopupShopBeginner" },
	};

	/// <summary>
	/// Looked up only by GetPageName; GetBasePage itself takes the class name.
	/// </summary>
	static readonly BasePageInfo[] _basePageInfos = new BasePageInfo[]
	{
		new BasePageInfo { ID = BASE_PAGE.CharacterSelect, Name = "UIPageSelectClass" },
		new BasePageInfo { ID = BASE_PAGE.City, Name = "UICity" },
		new BasePageInfo { ID = BASE_PAGE.CityTopMenu, Name = "UICityTopMenu" },
		new BasePageInfo { ID = BASE_PAGE.CityMenu, Name = "UICityMenu" },
		new BasePageInfo { ID = BASE_PAGE.FieldMap, Name = "UIFieldMapMenu" },
	};

	/// <summary>
	/// Null until Initialize runs.
	/// </summary>
	Transform _wndRoot;
	/// <summary>
	/// Keyed by class name. A value can be a destroyed Unity object, which compares equal to null,
	/// so every read checks for null as well as for the key.
	/// </summary>
	Dictionary<string, BasePopup> _popups = new Dictionary<string, BasePopup>();
	/// <summary>
	/// A list grows to as many copies as were ever open at the same time; only destroyed copies are
	/// taken out.
	/// </summary>
	Dictionary<string, List<BasePopup>> _childPopups = new Dictionary<string, List<BasePopup>>();
	/// <summary>
	/// Keyed by class name, one page each, never removed.
	/// </summary>
	Dictionary<string, BasePage> _pages = new Dictionary<string, BasePage>();

	/// <summary>
	/// An id without a row gives an empty name, which opens nothing.
	/// </summary>
	public static string GetPopupName(BASE_POPUP id)
	{
		// A linear scan where the first matching row wins, so an id listed twice always gives the
		// earlier name.
		for (int i = 0; i < _basePopupInfos.Length; ++i)
		{
			if (_basePopupInfos[i].ID == id)
				return _basePopupInfos[i].Name;
		}
		// GetBasePopup and GetBaseChildPopup return null for this empty name.
		return string.Empty;
	}

	public static string GetPageName(BASE_PAGE id)
	{
		for (int i = 0; i < _basePageInfos.Length; ++i)
		{
			if (_basePageInfos[i].ID == id)
				return _basePageInfos[i].Name;
		}
		return string.Empty;
	}

	public void Initialize(Transform _wndRoot)
	{
		// The parameter shadows the field, so this. is needed to store it.
		this._wndRoot = _wndRoot;
	}

	public bool IsShowPopup(string popupClassName)
	{
		BasePopup popup;
		// False for an empty name, a popup never requested through GetBasePopup (child copies are
		// not looked at), or one that was destroyed.
		if (string.IsNullOrEmpty(popupClassName) || !_popups.TryGetValue(popupClassName, out popup) || popup == null)
			return false;

		// Both tests must pass. An active popup flagged closed, or an inactive one not flagged,
		// both count as not shown.
		return popup.gameObject.activeSelf && !popup.IsClosed;
	}

	public BasePopup GetBasePopup(string popupClassName)
	{
		if (string.IsNullOrEmpty(popupClassName))
			return null;

		BasePopup popup;
		// A missing or destroyed entry is replaced by a fresh copy.
		if (!_popups.TryGetValue(popupClassName, out popup) || popup == null)
		{
			popup = createPopup(popupClassName);
			// Nothing is cached on failure, so the next request tries to load the prefab again.
			if (popup == null)
				return null;

			// The indexer is used because a destroyed entry may still hold the key, and Add would
			// throw on it.
			_popups[popupClassName] = popup;
		}

		// A closed popup leaves the window root (BasePopup.OnClosePopup), so it is put back.
		attach(popup.transform);
		// A popup made by this call is still inactive here.
		return popup;
	}

	/// <summary>
	/// A child popup that is not open is reused; otherwise a new copy is made, so the same popup can
	/// stand twice beside its parent (as the inventory's two detail panels do).
	/// </summary>
	public BasePopup GetBaseChildPopup(string popupClassName)
	{
		if (string.IsNullOrEmpty(popupClassName))
			return null;

		List<BasePopup> list;
		// The first request for a name creates its empty list.
		if (!_childPopups.TryGetValue(popupClassName, out list))
		{
			list = new List<BasePopup>();
			_childPopups[popupClassName] = list;
		}

		// Destroyed copies are dropped first, so the Find below never reads gameObject from a
		// destroyed object.
		list.RemoveAll(p => p == null);
		// A copy is free only when it is both flagged closed and inactive. Example: with copies A
		// and B open, a third request makes C; once A closes and is hidden, the next request gets
		// A back.
		BasePopup popup = list.Find(p => p.IsClosed && !p.gameObject.activeSelf);
		if (popup == null)
		{
			popup = createPopup(popupClassName);
			if (popup == null)
				return null;

			// The list grows by at most one copy per call, and only when no free copy exists.
			list.Add(popup);
		}

		attach(popup.transform);
		return popup;
	}

	public BasePage GetBasePage(string pageClassName)
	{
		if (string.IsNullOrEmpty(pageClassName))
			return null;

		BasePage page;
		// A cached page is returned as it is, without the re-parenting that popups get.
		if (_pages.TryGetValue(pageClassName, out page) && page != null)
			return page;

		GameObject go = instantiate(PAGE_PATH + pageClassName);
		// A missing prefab leaves go null, which becomes an empty array so it takes the same
		// warning path as a prefab with no page class.
		BasePage[] pages = go != null ? go.GetComponents<BasePage>() : new BasePage[0];
		if (pages.Length == 0)
		{
			Debug.LogWarning("UIWndMgr: no page class for " + pageClassName);
			// The object is destroyed so a failed load leaves nothing under the window root.
			if (go != null)
				Destroy(go);
			return null;
		}

		// Pages start hidden: BasePage.Show only runs its show step on a hidden page.
		page = pages[0];
		go.SetActive(false);
		// The indexer overwrites a destroyed page's entry.
		_pages[pageClassName] = page;
		return page;
	}

	BasePopup createPopup(string popupClassName)
	{
		GameObject go = instantiate(POPUP_PATH + popupClassName);
		if (go == null)
			return null;

		// Only the popup's own class makes it a popup; a prefab without one opens nothing.
		BasePopup[] popups = go.GetComponents<BasePopup>();
		// GetComponents also finds subclasses of BasePopup. When a prefab has several, the first
		// one is used.
		if (popups.Length == 0)
		{
			Debug.LogWarning("UIWndMgr: no popup class for " + popupClassName);
			// Removes the copy made under the window root, since nothing will ever reference it.
			Destroy(go);
			return null;
		}

		// The popup's panel takes the depth band that LobbyMgr gives each stacked popup.
		if (go.GetComponent<UIPanel>() == null)
			go.AddComponent<UIPanel>();

		// Kept hidden so the popup does not appear until its caller opens it.
		go.SetActive(false);
		return popups[0];
	}

	GameObject instantiate(string path)
	{
		// Resources.Load returns null when no prefab sits at the path, and that null is passed
		// back to every caller.
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
			return null;

		// This Instantiate overload keeps the prefab's local transform under the parent. With
		// _wndRoot null, the copy is made at the scene root.
		GameObject go = (GameObject)Instantiate(prefab, _wndRoot);
		// Drops the "(Clone)" suffix Unity adds, so the object is named after its prefab, which is
		// also its class name.
		go.name = prefab.name;
		return go;
	}

	void attach(Transform t)
	{
		// Skipped when there is no root or the object is already under it. Passing false keeps the
		// local position, rotation and scale rather than the world ones.
		if (_wndRoot != null && t.parent != _wndRoot)
			t.SetParent(_wndRoot, false);
	}
}
