/*
 * Static helpers shared by the game's screens, in several groups. Packed item and skill IDs are
 * read and rewritten with decimal digit arithmetic, and character status bit flags are set,
 * cleared and tested by group. NGUI reward icon lists are filled and resized, and currency
 * balances are checked against caps with a message box. The rest handles social-login callbacks,
 * language codes, the version stamp of the local data files and asset bundle tags. The class keeps
 * no state of its own: it reads and writes the GameMgr user info, DataMgr formula and string
 * tables, and GameUIMgr popups through their singletons.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Obfuscation;
using masquerade_netmodule;

//////////////////////////////////////////////////////////////////////////
/// 전역함수 모음 클래스
//////////////////////////////////////////////////////////////////////////
public class GlobalFunction
{
	/// <summary>
	/// How many reward icons a screen's reward panel holds (ShowRewardItemList's maxCnt).
	/// </summary>
	public static class RewardItemlistType
	{
		public const int CHESTBOX = 6;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 버전 문자열을 만들어서 반환합니다.
	//////////////////////////////////////////////////////////////////////////
	public static string GetVersionString()
	{
		// The three parts appear in a fixed order: bundle version, revision, then
		// BranchInfo.ISZSN. For example, the values 1.2, 500 and X give "Ver:1.2(500)(X)".
		return string.Format("Ver:{0}({1})({2})", CurrentBundleVersion.BundleVersion, CurrentBundleVersion.SvnRevision, BranchInfo.ISZSN);
	}
		
	//////////////////////////////////////////////////////////////////////////
	/// MAC Address를 반환합니다. (개발전용)
	//////////////////////////////////////////////////////////////////////////
	public static string GetMacAddress()
	{
		string strMAC = string.Empty;
		return strMAC;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 해상도 별로 NGUI의 스케일을 조정합니다.
	//////////////////////////////////////////////////////////////////////////
	public static Vector3 GetNGUIScaleByResolution()
	{
		// NGUI가 원하는 스케일대로 나오지 않는 해상도에서는
		// 스크립트로 강제로 스케일을 조정해 줍니다.
		
		UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
		// When a UIRoot is present in the scene, its own scale wins and nothing is computed.
		// FindObjectOfType returns just one root, even if the scene holds several.
		if (uiRoot != null)
		{
			return uiRoot.transform.localScale;
		}

		// Fallback, uniform on all three axes. For a 1920x1080 screen, ratio is about 1.778, and
		// 1280 / 1.778 = 720, so each axis gets 2 / 720, about 0.00278.
		float fTargetWidth = 1280;
		Vector2 screen = NGUITools.screenSize;
		float ratio = screen.x / screen.y;
		return new Vector3(2f / (fTargetWidth / ratio), 2f / (fTargetWidth / ratio), 2f / (fTargetWidth / ratio));
	}

	//////////////////////////////////////////////////////////////////////////
	/// 해당 문자열로 구성된 파일이름을 반환하는 함수
	//////////////////////////////////////////////////////////////////////////
	public static string GetFilePathToFileName(string filePath, string extension)
	{
		// Example: "ui/icons/sword.png" with ".png" splits into "ui", "icons" and "sword.png", and
		// returns "sword.png".
		string[] arrFullFilePath = filePath.Split('/');		// 포맷경로를 '/'로 파싱
		foreach (string item in arrFullFilePath)
		{
			// The match is a plain substring test anywhere in a segment, so the first segment that
			// merely contains the extension wins, even a folder name. An empty extension matches
			// the first segment.
			if (item.IndexOf(extension) != -1)				// 파일이름 추출
			{
				return item;
			}
		}
		// No segment contains the extension, so callers get an empty string rather than null.
		return string.Empty;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 레이어를 설정합니다.
	//////////////////////////////////////////////////////////////////////////
	public static void SetLayerInChildren(GameObject obj, int layer)
	{
		if (null == obj)
		{
			return;
		}
		
		// Passing true includes inactive children, and the result also holds obj's own Transform,
		// so the root object's layer changes too.
		Transform[] trans = obj.GetComponentsInChildren<Transform>(true);
		for (int i = 0 ; i < trans.Length ; ++i)
		{
			trans[i].gameObject.layer = layer;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 캐릭터 상태 정보를 설정합니다.
	//////////////////////////////////////////////////////////////////////////
	public static void SetStatus(ref STATUS status, STATUS value)
	{
		// Bits in ALL_STATUS_MASK act as independent flags that can stack, so they are ORed in
		// without clearing anything else.
		if ((value & STATUS.ALL_STATUS_MASK) > 0)
		{
			status |= value;
			return;
		}
		
		// 아래 스테이트는 하나만 켜질 수 있는 스테이트 입니다.
		if ((value & STATUS.AIR_STATUS_MASK) > 0)
		{
			// The states in the air, land, minor and major groups are mutually exclusive, so the
			// whole group is cleared before the new bit is set. Only the first group that value
			// touches is cleared, in the order air, land, minor, major.
			status &= ~STATUS.AIR_STATUS_MASK;
		}
		else if ((value & STATUS.LAND_STATUS_MASK) > 0)
		{
			status &= ~STATUS.LAND_STATUS_MASK;
		}
		else if ((value & STATUS.MINOR_STATUS_MASK) > 0)
		{
			status &= ~STATUS.MINOR_STATUS_MASK;
		}
		else if ((value & STATUS.MAJOR_STATUS_MASK) > 0)
		{
			status &= ~STATUS.MAJOR_STATUS_MASK;
		}
		
		// A value outside every mask skips all the clearing above and is simply ORed in.
		status |= value;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 캐릭터 상태 정보를 제거합니다.
	//////////////////////////////////////////////////////////////////////////
	public static void RemoveStatus(ref STATUS status, STATUS value)
	{
		// Clears every bit of value. Bits that were not set stay cleared, and no error is raised.
		status &= ~value;					// 넘어온 상태 값을 제거합니다.
											
		// Whenever the removed value carries any minor bit, IDLE is switched on, even if status
		// did not hold that bit beforehand.
		if ((value & STATUS.MINOR_STATUS_MASK) > 0)				// 마지막으로, Minor 상태가 제거 되었을 때
		{
			status |= STATUS.IDLE;					// IDLE 상태를 넣어준다.
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 캐릭터 상태 플래그를 체크합니다.
	//////////////////////////////////////////////////////////////////////////
	public static bool IsStatus(STATUS status, Status value)
	{
		// Adapts the Status type by a plain cast, so both overloads test the same bits.
		return IsStatus(status, (STATUS)value);
	}

	public static bool IsStatus(STATUS status, STATUS value)
	{
		// For stacking flags, every bit in value must be set in status. Other flags in status do
		// not matter.
		if ((value & STATUS.ALL_STATUS_MASK) > 0)
		{
			return (status & value) == value;
		}
		else if ((value & STATUS.AIR_STATUS_MASK) > 0)
		{
			// For an exclusive group, the group's bits in status must equal value exactly. If
			// status holds a different air state, the test is false even when value's bit
			// overlaps.
			return (status & STATUS.AIR_STATUS_MASK) == value;
		}
		else if ((value & STATUS.LAND_STATUS_MASK) > 0)
		{
			return (status & STATUS.LAND_STATUS_MASK) == value;
		}
		else if ((value & STATUS.MINOR_STATUS_MASK) > 0)
		{
			return (status & STATUS.MINOR_STATUS_MASK) == value;
		}
		else if ((value & STATUS.MAJOR_STATUS_MASK) > 0)
		{
			return (status & STATUS.MAJOR_STATUS_MASK) == value;
		}
		
		// A value that touches no mask, including zero, always tests false.
		return false;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// CC 상태인지 확인합니다.
	//////////////////////////////////////////////////////////////////////////
	public static bool IsInCCStatus(STATUS status)
	{
		// Relies on the numeric order of the minor states: any minor state whose value is at or
		// above INCC counts as crowd control.
		return (status & STATUS.MINOR_STATUS_MASK) >= STATUS.INCC;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 아이템별 성급을 알아냅니다. ID 마지막 0~9: 강화수치, 10~19: 성급, 20~29: 종류
	//////////////////////////////////////////////////////////////////////////
	public static int GetItemStarLevel(int index)
	{
		// The star grade is the thousands digit. For example, ID 123405012 gives 5012 % 10000 =
		// 5012, and 5012 / 1000 = 5.
		return (index % 10000) / 1000;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 아이템별 성급을 변경합니다. ID 마지막 0~9: 강화수치, 10~19: 성급, 20~29: 종류
	//////////////////////////////////////////////////////////////////////////
	public static int GetChangedItemStarLevel(int itemID, int starLevel)
	{
		// This keeps everything above the star digit and the last three enhance digits, and swaps
		// only the thousands digit. For example, (123405012, 6) gives 123400000 + 6000 + 12 =
		// 123406012. A starLevel of 10 or more carries into the higher digits.
		return ((itemID / 10000) * 10000) + (starLevel * 1000) + (itemID % 1000);
	}

	//////////////////////////////////////////////////////////////////////////
	/// The enhance level an item id carries: its last three digits (GetChangedItemEnhanceLevel
	/// writes them), as BaseItem_Client.EnhanceLevel reads it.
	//////////////////////////////////////////////////////////////////////////
	public static int GetItemEnhanceLevel(int itemID)
	{
		// For example, ID 123406012 gives 12. This reads the same digits that
		// GetChangedItemEnhanceLevel writes.
		return itemID % 1000;
	}

	//////////////////////////////////////////////////////////////////////////
	/// EXP로 아이템의 강화 레벨을 구합니다.
	/// 1. maxLv을 몇개의 강화 레벨로 나누는가.	:: enhanceCount
	/// 2. 강화 레벨당 EXP가 몇인가.				:: expPerEnhanceLv
	/// 3. 강화 레벨당 EXP * 강화 레벨				:: 새로운 온전한 강화 레벨
	//////////////////////////////////////////////////////////////////////////
	public static int	GetItemEnhanceLevel(int starGrade, int exp)
	{
		// Zero or negative EXP is clamped to level 1, so levels start at 1, not 0.
		if (exp <= 0)
		{
			return 1;
		}
		// Integer division floors. With 100 EXP per level, EXP 250 gives 250 / 100 + 1 = 3. A
		// per-level formula value of 0 would make this int division throw DivideByZeroException.
		return ((exp) / GetItemEnhanceExpPerStarGrade(starGrade)) + 1;
	}

	//////////////////////////////////////////////////////////////////////////
	/// level로 아이템의 강화 수치만큼 EXP를 구합니다.
	//////////////////////////////////////////////////////////////////////////
	public static int	GetItemEnhanceExpByLevel(int starGrade, int level)
	{
		// This is the inverse of the EXP-to-level overload. With 100 EXP per level, level 3 needs
		// 100 * 2 = 200 EXP, and GetItemEnhanceLevel(starGrade, 200) returns 3 again. Level 1
		// needs 0 EXP.
		return GetItemEnhanceExpPerStarGrade(starGrade) * (level - 1);
	}

	//////////////////////////////////////////////////////////////////////////
	/// 성급에 따른 강화 수치 레벨 당 EXP를 구한다.
	//////////////////////////////////////////////////////////////////////////
	public static int	GetItemEnhanceExpPerStarGrade(int starGrade)
	{
		// Star grades 1 to 7 each read their own formula entry from DataMgr, and the float result
		// is truncated to int.
		switch (starGrade)
		{
			case 1:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_1);
			case 2:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_2);
			case 3:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_3);
			case 4:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_4);
			case 5:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_5);
			case 6:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_6);
			case 7:		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_7);
		}
		// Any grade outside 1 to 7, including 0 or a negative, falls back to the grade 1 rate.
		return (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.EXPPER_LV_1);
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 아이템별 강화레벨을 변경합니다. ID 마지막 0~9: 강화수치, 10~19: 성급, 20~29: 종류
	//////////////////////////////////////////////////////////////////////////
	public static int GetChangedItemEnhanceLevel(int itemID, int enhanceLevel)
	{
		// This drops the last three digits and adds the new level. For example, (123406012, 15)
		// gives 123406000 + 15 = 123406015. A level of 1000 or more carries into the star digit.
		return ((itemID / 1000) * 1000) + enhanceLevel;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 스킬별 강화레벨을 알아냅니다. ID 마지막 0~2: 강화수치, 3: 스택, 4: 종류
	//////////////////////////////////////////////////////////////////////////
	public static int GetSkillLevel(int index)
	{
		// The skill level is the last three digits. For example, 41003 gives 3.
		return index % 1000;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 스킬별 스택을 알아냅니다. ID 마지막 0~2: 강화수치, 3: 스택, 4: 종류
	//////////////////////////////////////////////////////////////////////////
	public static int GetSkillStack(int index)
	{
		// The stack count is the thousands digit. For example, 41003 gives 1003 / 1000 = 1.
		return (index % 10000) / 1000;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 성급을 계산합니다.
	//////////////////////////////////////////////////////////////////////////
	public static int CalcMinStarGrade(params int[] equipItemIDlist)
	{
		// With no IDs passed, the result is 0 rather than the starting cap.
		if (equipItemIDlist.Length <= 0)
		{
			return 0;
		}
		
		// Starting at 7 caps the result, so a star digit of 8 or 9 still reports 7. For example,
		// IDs with stars 5, 3 and 6 return 3.
		int minStarGrade = 7;
		for (int i = 0; i < equipItemIDlist.Length; ++i)
		{
			minStarGrade = Mathf.Min(minStarGrade, GetItemStarLevel(equipItemIDlist[i]));
		}
		return minStarGrade;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 아이템의 종류를 알아냅니다. (ITEM ID 앞자리 1~3만 해당되며 4~9은 테스트)
	//////////////////////////////////////////////////////////////////////////
	public static ITEMTYPE GetItemType(int itemID)
	{
		// The type is the digit or digits above the hundred-millions place. For example, 700000004
		// / 100000000 gives 7, and a value of 1000000000 or more gives 10 or higher.
		return (ITEMTYPE)(itemID / 100000000);
	}

	//////////////////////////////////////////////////////////////////////////
	/// 장비 강화 가능여부 체크
	/// @param equippedItemID		장착아이템 ID
	//////////////////////////////////////////////////////////////////////////
	public static bool IsCanEquipmentEnhance(int equippedItemID, int upgradeMaxLv)
	{
		// Enhancing is allowed while the last three digits are below the cap. For example, ID
		// ...012 with a cap of 15 returns true, and ...015 returns false.
		if ((equippedItemID % 1000) < upgradeMaxLv)
		{
			return true;
		}
		return false;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 장비 승급 가능여부 체크
	/// @param equippedItemID		장착아이템 ID
	//////////////////////////////////////////////////////////////////////////
	public static bool IsCanEquipmentUpgrade(int equippedItemID, int upgradeMaxLv, int overMaxLv)
	{
		// Promotion needs the enhance digits to be at the cap (or above it) and the star digit to
		// be under overMaxLv. For example, ID ...5015 with caps 15 and 7 returns true.
		if ((equippedItemID % 1000) < upgradeMaxLv)
		{
			return false;	// 현재 강화 단계가 강화 최대치가 아니면 승급안된다.
		}

		if (GlobalFunction.GetItemStarLevel(equippedItemID) >= overMaxLv)
		{
			return false;	// 이미 최대 승급 단계이므로 리턴
		}
		return true;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 장비 초월 가능여부 체크
	/// @param equippedItemID		장착아이템 ID
	//////////////////////////////////////////////////////////////////////////
	public static bool IsCanEqupmentTranscendence(int equippedItemID, int upgradeMaxLv, int overMaxLv)
	{
		// Uses exactly the same two tests as IsCanEquipmentUpgrade, so the same ID and caps give
		// the same answer for both.
		if ((equippedItemID % 1000) < upgradeMaxLv)
		{
			return false;	// 현재 강화 단계가 강화 최대치가 아니면 초월할 수 없다.
		}
				
		if (GlobalFunction.GetItemStarLevel(equippedItemID) >= overMaxLv)
		{
			return false;	// 이미 최대 초월 단계이므로 리턴
		}
		return true;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 캐릭터 스킨 리소스 경로를 만드는 함수
	//////////////////////////////////////////////////////////////////////////
	public static string MakeSkinResourcePath(CharacterClass charClass)
	{
		switch(charClass)
		{
			case CharacterClass.Lambast:
				return "Player/lambast";
			case CharacterClass.Phaedra:
				return "Player/phaedra";
			case CharacterClass.Reaper:
				return "Player/reaper";
		}
		// Any class not listed above, including None, gets the "Monster" path.
		return "Monster";
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 아이템 리스트를 UI에 보여주는 함수
	//////////////////////////////////////////////////////////////////////////
	public static void ShowAcquireItemList(int maxCnt, Transform parent, ref List<UIGameItemSimpleIconInfo> listItemIcon, ItemPocketData.ITEMGROUP[] ITEMGROUP)
	{
		// A null group array returns before touching the icons, so they keep whatever they showed
		// before.
		if (ITEMGROUP == null)
		{
			return;
		}

		// The list is passed by ref so that a list created here replaces the caller's null and is
		// reused on the next call.
		if (listItemIcon == null)
		{
			listItemIcon = new List<UIGameItemSimpleIconInfo>();
		}
		
		int visibleCnt = 0;
		
		// The loop ends either when maxCnt icons are shown or when the groups run out, whichever
		// comes first.
		for (int i = 0; visibleCnt < maxCnt && i < ITEMGROUP.Length; ++i)
		{
			// NONE ends the whole scan with break, not continue, so every group after the first
			// NONE is ignored.
			if (ITEMGROUP[i].ItemType == ITEMTYPE.NONE)	// 갯수 설정이 없으면 출력하지 않는다.
			{
				break;
			}
			
			// Entries with index 0 are skipped, except event money, which is shown even with index
			// 0.
			if (ITEMGROUP[i].ItemIndex == 0 && ITEMGROUP[i].ItemType != ITEMTYPE.EVENT_MONEY)
			{					// 아이템 ID가 0인 것은 표시하지 않고 넘어간다.
				continue;
			}					
			
			// An icon is loaded for each processed entry until the list holds maxCnt. Because
			// visibleCnt rises at most once per entry and stays below maxCnt, the slot at
			// visibleCnt always exists below.
			if (listItemIcon.Count < maxCnt)
			{
				UIGameItemSimpleIconInfo itemSimpleIcon = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(parent);
				listItemIcon.Add(itemSimpleIcon);
			}
			
			// If InitByItemType fails, the slot is hidden and visibleCnt does not advance, so the
			// next entry overwrites the same slot.
			if (listItemIcon[visibleCnt].InitByItemType(ITEMGROUP[i].ItemType, ITEMGROUP[i].ItemIndex, ITEMGROUP[i].Amount_Min))
			{
				listItemIcon[visibleCnt].gameObject.SetActive(true);
				listItemIcon[visibleCnt].OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
				++visibleCnt;		// 1개라도 지급되었다면 보여진 갯수 1 증가
			}
			else
			{
				listItemIcon[visibleCnt].gameObject.SetActive(false);
				listItemIcon[visibleCnt].OnClickItemIcon = null;
			}
		}
		
		// Icons left over from an earlier, longer call are hidden but kept in the list for reuse.
		for (int i = visibleCnt ; i <listItemIcon.Count ; ++i)
		{
			listItemIcon[i].gameObject.SetActive(false);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 보상타입 아이템을 UI에 보여주는 함수
	//////////////////////////////////////////////////////////////////////////
	public static void ShowRewardItem(Transform parent, ref UIGameItemSimpleIconInfo itemIcon, REWARDTYPE rewardType, int count, long itemIdx = 0, int itemID = 0)
	{
		if (itemIcon == null)
		{
			// A null icon is loaded under parent and written back through ref, so repeated calls
			// reuse one icon.
			itemIcon = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(parent);
		}
		
		// If loading fails as well, the method returns without showing anything.
		if (itemIcon == null)
		{
			return;
		}
		
		itemIcon.gameObject.SetActive(true);
		itemIcon.InitByRewardType(rewardType, count, itemIdx, itemID);
		// Every reward shown this way gets the equipment tooltip on click, whatever the reward
		// type.
		itemIcon.OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
	}
	
	/// <summary>
	/// Sells the junk items held that can be sold for their gold (Item_Sell), as the field map does
	/// on entry.
	/// </summary>
	public static void ExchanageJunkItem()
	{
		// Collects the consumables that are JunkItem_Client and marked IsSell, and sells each
		// one's whole stack count in a single request.
		List<SellItem> sellList = new List<SellItem>();
		List<BaseItem_Client> items = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetConsumableItemList();
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] is JunkItem_Client && items[i].IsSell)
				sellList.Add(new SellItem { mItemIdx = items[i].ItemIdx, mCount = items[i].ItemCnt });
		}
		// When nothing qualifies, no server request is sent.
		if (sellList.Count == 0)
			return;

		Res_Item_Sell res = NetModule.Item_Sell(sellList);
		// A null response or a nonzero result leaves gold and inventory untouched.
		if (res == null || res.mResult != 0)
			return;
		// Gold is replaced by the server's total, not increased by a locally computed sale price.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mGameMoney;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ItemVersion = res.mItemVersion;
		// Each changed item reported by the server is deducted locally by its count.
		for (int i = 0; i < res.mListChangeItem.Count; i++)
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().ConsumeMaterial(res.mListChangeItem[i].mItemIdx, res.mListChangeItem[i].mCount);
	}

	//////////////////////////////////////////////////////////////////////////
	// 보상 타입 아이템 리스트를 모두 보여 주는 공통 처리 코드 ( 쪼개기 와 개별 &일반 지급에 해당 )
	// =>updateItem 만 하지만 , itemList 에서 레드결과는 빼주고 새로운 백업 리스트를 만들어 보여줌.
	//////////////////////////////////////////////////////////////////////////
	public static void ShowRewardItemList(int maxCnt, Transform parent, ref List<UIGameItemSimpleIconInfo> listItemIcon, long itemVersion,
		List<ItemInfo_Equip> resEquipList, List<ItemInfo> resEtcList, List<int> resMaskList, int gold = 0, int ruby = 0 )
	{
		// 현재 리스트에 없는 합쳐진 아이템으로 인벤에 추가하면서, 기존재한 개별 리스트는 지워지고 최종 백업리스트를 받는다
		List<ItemInfo> newAndMergeItemList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetItemInfoListByDeductMyInven(resEtcList);
		// GetItemInfoListByDeductMyInven has already run on the inventory as it stood before
		// AddListItem adds these rewards. Swapping the two calls would run it on an inventory that
		// already holds them.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().AddListItem(itemVersion, resEquipList, resEtcList, resMaskList);

		// For example, maxCnt 6 (CHESTBOX), 2 equips, 3 merged items, 1 mask entry and gold 100
		// give 7, which is capped to 6.
		int itemCount = 0;
		itemCount += resEquipList.Count;
		itemCount += newAndMergeItemList.Count;
		itemCount += resMaskList.Count;

		if (gold > 0)
		{
			itemCount++;
		}
		if (ruby > 0)
		{
			itemCount++;
		}
		if ( maxCnt < itemCount )
		{
			itemCount = maxCnt;
		}

		if (listItemIcon == null)
		{
			listItemIcon = new List<UIGameItemSimpleIconInfo>();
		}

		for (int i = 0; i < itemCount ; i++ )
		{
			// Grows the icon list up to itemCount and never shrinks it. Extra icons from earlier
			// calls are hidden at the end.
			if (listItemIcon.Count < i + 1)
			{
				UIGameItemSimpleIconInfo itemSimpleIcon = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIGameItemSimpleIconInfo(parent);
				listItemIcon.Add(itemSimpleIcon);
			}
		}
		int visibleCnt = 0;

		#region 장비
		for (int i = 0; i < resEquipList.Count; i++)
		{
			// Once every slot is used, later rewards are dropped from view. Equipment fills first,
			// then consumables, then gold and ruby.
			if (visibleCnt >= listItemIcon.Count) break;

			listItemIcon[visibleCnt].gameObject.SetActive(true);
			listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.ITEM, (int)resEquipList[i].mCnt, resEquipList[i].mIdx, resEquipList[i].mID);
			listItemIcon[visibleCnt].OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
			visibleCnt++;
		}
		#endregion 장비

		#region 소모품, 재료
		for (int i = 0; i < newAndMergeItemList.Count; ++i)
		{
			if (visibleCnt >= listItemIcon.Count) break;
			
			listItemIcon[visibleCnt].gameObject.SetActive(true);

			// IDs 700000000 to 700000004 are drawn as currencies in this order: gold, ruby, action
			// point, topaz, event money. All other IDs are drawn as normal items.
			if (700000000 <= newAndMergeItemList[i].mID && newAndMergeItemList[i].mID <= 700000004)
			{
				switch (newAndMergeItemList[i].mID)
				{
					case 700000000:
					listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.GOLD, (int)newAndMergeItemList[i].mCnt);
					break;
				case 700000001:
					listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.RUBY, (int)newAndMergeItemList[i].mCnt);
					break;
				case 700000002:
					listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.ACTIONPOINT, (int)newAndMergeItemList[i].mCnt);
					break;
				case 700000003:
					listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.TOPAZ, (int)newAndMergeItemList[i].mCnt);
					break;
				case 700000004:
					listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.EVENT_MONEY, (int)newAndMergeItemList[i].mCnt);
					break;
				}
			}
			else
			{
				listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.ITEM, (int)newAndMergeItemList[i].mCnt, newAndMergeItemList[i].mIdx, newAndMergeItemList[i].mID);
			}
			
			if (700000000 <= newAndMergeItemList[i].mID && newAndMergeItemList[i].mID <= 700000004)
			{
				// Currency icons get no click handler, so tapping them opens no tooltip.
				listItemIcon[visibleCnt].OnClickItemIcon = null;
			}
			else
			{
				listItemIcon[visibleCnt].OnClickItemIcon = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.OpenSimpleEquipItemTooltip;
			}
			
			visibleCnt++;
		}
		#endregion 소모품, 재료

		#region 별도 재화(골드,루비)
		// Separate gold and ruby amounts come after the items, and each takes one slot only if a
		// slot is left.
		if (gold != 0 && visibleCnt < listItemIcon.Count)
		{
			listItemIcon[visibleCnt].gameObject.SetActive(true);
			listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.GOLD, gold);
			listItemIcon[visibleCnt].OnClickItemIcon = null;
			visibleCnt++;
		}
		if (ruby != 0 && visibleCnt < listItemIcon.Count)
		{
			listItemIcon[visibleCnt].gameObject.SetActive(true);
			listItemIcon[visibleCnt].InitByRewardType(REWARDTYPE.RUBY, ruby);
			listItemIcon[visibleCnt].OnClickItemIcon = null;
			visibleCnt++;
		}
		#endregion 별도 재화(골드,루비)

		// Clears both the visibility and the handler on unused slots, so a hidden icon keeps no
		// stale tooltip.
		for (int i = visibleCnt; i < listItemIcon.Count; ++i)
		{
			listItemIcon[i].gameObject.SetActive(false);
			listItemIcon[i].OnClickItemIcon = null;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	/// 잠금해제
	//////////////////////////////////////////////////////////////////////////
	public static bool IsLockContent(FORMULA formula)
	{
		int spotLv = (int)Singleton<DataMgr>.Inst.GetFormulaValue(formula);
		// A formula value of 0 means the content is never locked.
		if (spotLv == 0)
		{
			return false;
		}
		else if (spotLv > 200000)	// 데이터상 모험레벨 20으로 되있는 것을 해금으로 판단한다.
		{
			// Values above 200000 always report locked, without looking up any spot.
			return true;
		}
		
		// The formula value is scaled to a spot ID. For example, 12 becomes 120000, which is then
		// looked up in the user's spots.
		spotLv *= 10000;
		SpotInfo_Client spotInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FindSpot(spotLv);
		// The content counts as unlocked only when that spot exists, has info and has a clear
		// level above 0. A missing spot reports locked.
		if (spotInfo != null && spotInfo.Info != null && spotInfo.Info.mClearLevel > 0)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	/// Second Character User Index 가져오기
	//////////////////////////////////////////////////////////////////////////
	public static long GetMyUserIndexBySecondClass(CharacterClass charClass)
	{
		// Lambast, Phaedra and Reaper map to 101, 102 and 103. Any other class returns 0, which
		// GetMyClassBySecondUserIndex maps back to None.
		switch (charClass)
		{
		case CharacterClass.Lambast:
			return 101;
		case CharacterClass.Phaedra:
			return 102;
		case CharacterClass.Reaper:
			return 103;
		}
		return 0;
	}

	public static CharacterClass GetMyClassBySecondUserIndex(long idx)
	{
		long secondIndex = idx;
		// This reverses GetMyUserIndexBySecondClass. For example, 102 - 101 = 1 gives Phaedra.
		// Anything outside 101 to 103 gives None.
		if (secondIndex >= 101 && secondIndex <= 103)
		{
			switch (secondIndex - 101)
			{
			case 0:
				return CharacterClass.Lambast;
			case 1:
				return CharacterClass.Phaedra;
			case 2:
				return CharacterClass.Reaper;
			}
		}
		return CharacterClass.None;
	}

	//////////////////////////////////////////////////////////////////////////
	/// PlayerPrefs의 bool 불러오기
	//////////////////////////////////////////////////////////////////////////
	public static bool GetPlayerPrefsBool(string key, bool defaultValue = false)
	{
		if (string.IsNullOrEmpty(key))
		{
			// An empty or null key returns false even when defaultValue is true.
			return false;
		}

		// The value is stored as an int. Any nonzero value reads as true, and a missing key reads
		// as defaultValue.
		return PlayerPrefs.GetInt(key, ((defaultValue == true) ? 1 : 0)) == 0 ? false : true;
	}

	//////////////////////////////////////////////////////////////////////////
	/// PlayerPrefs의 bool 설정하기
	//////////////////////////////////////////////////////////////////////////
	public static void SetPlayerPrefsBool(string key, bool value)
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		// Writes 1 or 0. An empty or null key writes nothing.
		PlayerPrefs.SetInt(key, ((value == true) ? 1 : 0));
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 능력치에 따른 숫자 표현방식에 맞추어 문자열 가져오기
	//////////////////////////////////////////////////////////////////////////
	public static string ChangeAbilityToString(ABILITY ability, float value)
	{
		AbilityData _dataAbility = Singleton<DataMgr>.Inst.GetAbilityData(ability);
		if (_dataAbility == null)
		{
			// If the ability has no data entry, the text is "0" rather than an empty string.
			return "0";
		}
		
		switch (_dataAbility.numbertype)
		{
		case NUMBERTYPE.INT:
			// Whole numbers with thousands separators. For example, 12345.6 becomes "12,346".
			return value.ToString("#,0");
		case NUMBERTYPE.PERCENT:
			// The ratio is scaled by 100 with one decimal place and no "%" sign. For example,
			// 0.1234 becomes "12.3".
			return (value*100).ToString("#,0.0");			// % 표시 능력치
		}

		return "0";
	}

	//////////////////////////////////////////////////////////////////////////
	/// 능력치에 따른 숫자 표현방식에 맞추어 문자열 가져오기
	//////////////////////////////////////////////////////////////////////////
	public static string ChangeAbilityToStringWithCompare(ABILITY ability, float value, float compValue)
	{
		if ( value < compValue )
		{
			// The difference is negative here, so its own minus sign appears. The result is
			// wrapped in parentheses with the bad color, and "[-]" closes the NGUI color tag.
			return "(" + ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByBadAbil() + ChangeAbilityToString(ability, value - compValue) + "[-])";
		}
		else if ( value > compValue )
		{
			// The "+" is added by hand here, since a positive difference formats without a sign.
			// Equal values fall through to an empty string.
			return "(" + ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodAbil() + "+" + ChangeAbilityToString(ability, value - compValue) + "[-])";
		}
		return string.Empty;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 비교결과에 따라 색깔이 변하여 표시되는 문장
	//////////////////////////////////////////////////////////////////////////
	public static string ChangeTextColorWithCompare(float value, float compValue, bool percentValue)
	{
		if (value < compValue)
		{
			// Formats the value itself, not the difference. Percent mode scales by 100 and appends
			// "%". For example, 0.25 becomes "25.0%".
			return ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByBadAbil() + (percentValue ? (value * 100).ToString("#,0.0") + "%" : value.ToString("#,0")) + "[-]";
		}
		else if (value > compValue)
		{
			return ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodAbil() + (percentValue ? (value * 100).ToString("#,0.0") + "%" : value.ToString("#,0")) + "[-]";
		}
		return (percentValue ? (value * 100).ToString("#,0.0") + "%" : value.ToString("#,0"));
	}
	
	public static string GetSubAbilColor(ABILITY abilType, int starGrade, float value)
	{
		RandomOptionData DataRndStatus = Singleton<DataMgr>.Inst.GetRandomOptionDataByType(abilType, starGrade);
		if (DataRndStatus != null)
		{
			// The threshold lies 80% of the way from min to max. For example, min 10 and max 20
			// give 0.2 * 10 + 0.8 * 20 = 18. A value of 18 or less takes the GoodFixed color, and
			// above 18 the Fixed color.
			float j = 0.2f * DataRndStatus.Ability_MinValue + 0.8f * DataRndStatus.Ability_MaxValue;
			if (value <= j) {
				return ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByGoodFixedSubAbil();
			} else {
				return ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorByFixedSubAbil();
			}
		}
		// With no random-option data, this returns a black NGUI color tag.
		return "[000000]";
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 파괴콤보 스프라이트 가져오기
	//////////////////////////////////////////////////////////////////////////
	public static string SpriteNameByStageCombo(STAGECOMBO stageCombo)
	{
		switch(stageCombo)
		{
		case STAGECOMBO.GOOD:
			return "c_good";
		case STAGECOMBO.GREAT:
			return "c_great";
		case STAGECOMBO.AMAZING:
			return "c_amazing";
		case STAGECOMBO.PERFECT:
			return "c_perfect";
		}
		// Combo grades that are not listed get an empty sprite name.
		return string.Empty;
	}

	//////////////////////////////////////////////////////////////////////////
	/// FXStuff 깨우기 (FXStuff은 기본 정보니 FXStuff[] 별도 함수 적용못함)
	//////////////////////////////////////////////////////////////////////////
	public static void AwakeFXStuff(FXStuff fxStuff)
	{
		if (fxStuff == null)
		{
			return;
		}

		// Warms up both the particle and the sound arrays of one entry. Null arrays are ignored
		// further down.
		AwakeParticleStuffs(fxStuff.Fx);
		AwakeSoundStuffs(fxStuff.Snd);
	}

	//////////////////////////////////////////////////////////////////////////
	/// FXStuffs 깨우기
	//////////////////////////////////////////////////////////////////////////
	public static void AwakeFXStuffs(FXStuff[] fxStuffs)
	{
		if (fxStuffs == null)
		{
			return;
		}

		for (int i = 0; i < fxStuffs.Length; ++i)
		{
			// Null entries are skipped, so a sparse array does not stop the loop.
			if (fxStuffs[i] == null)
			{
				continue;
			}

			AwakeParticleStuffs(fxStuffs[i].Fx);
			AwakeSoundStuffs(fxStuffs[i].Snd);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// ParticleStuffs 깨우기
	//////////////////////////////////////////////////////////////////////////
	public static void AwakeParticleStuffs(ParticleStuff[] particleStuffs)
	{
		if (particleStuffs == null)
		{
			return;
		}
		
		for (int i = 0; i < particleStuffs.Length; ++i)
		{
			if (particleStuffs[i] == null)
			{
				continue;
			}
			AwakeParticleStuff(particleStuffs[i]);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// ParticleStuff 깨우기
	//////////////////////////////////////////////////////////////////////////
	public static void AwakeParticleStuff(ParticleStuff particleStuff)
	{
		if (particleStuff == null)
		{
			return;
		}

		if (particleStuff.ParticleObj == null)
		{
			return;
		}
		
		// Loads the particle without an owner or skill, then hands it straight to Recycle. No
		// reference is kept here.
		EffectGameObject obj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadParticle(particleStuff.ParticleObj, (CommonChar)null, (SkillComp)null, false);

		if (obj != null)
		{
			obj.gameObject.Recycle();
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// SoundStuffs 깨우기
	//////////////////////////////////////////////////////////////////////////
	public static void AwakeSoundStuffs(SoundStuff[] soundStuffs)
	{
		if (soundStuffs == null)
		{
			return;
		}
		
		for (int i = 0; i < soundStuffs.Length; ++i)
		{
			if (soundStuffs[i] == null)
			{
				continue;
			}
			AwakeSoundStuff(soundStuffs[i]);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// SoundStuff 깨우기
	//////////////////////////////////////////////////////////////////////////
	public static void AwakeSoundStuff(SoundStuff soundStuff)
	{
		if (soundStuff == null)
		{
			return;
		}

		// A null sound name is skipped. An empty name is still passed on.
		if (soundStuff.SoundName == null)
		{
			return;
		}
		
		// Plays the effect sound at volume 0 through AudioMgr.
		ImmortalMonoBehaviourSingleton<AudioMgr>.Inst.AwakeEFMPlay(soundStuff.SoundName, 0f);
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 해당 재화가 부족한지 확인
	//////////////////////////////////////////////////////////////////////////
	public static bool CheckGoodsInSufficient(CURRENCY currency, int price)
	{
		// Returns true when the balance covers price. When it does not, the method shows a message
		// and returns false.
		switch (currency)
		{
		case CURRENCY.RUBY:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < price)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
				return false;
			}
			break;
		case CURRENCY.GOLD:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold < price)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxGoldInSufficient();
				return false;
			}
			break;
		case CURRENCY.TOPAZ:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz < price)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105029), GetStringByGoods(currency)), MODAL_TYPE.OK, null);
				return false;
			}
			break;
		case CURRENCY.GUILDPOINT:
			// Guild points always fail, whatever the price, and show the shortage message.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105029), GetStringByGoods(currency)), MODAL_TYPE.OK, null);
			return false;
		case CURRENCY.FRIENDSHIPPOINT:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint < price)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(105029), GetStringByGoods(currency)), MODAL_TYPE.OK, null);
				return false;
			}
			break;
		case CURRENCY.EVENT_MONEY:
			if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney < price )
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox( string.Format(Singleton<DataMgr>.Inst.GetStringNameData( 105029 ), GetStringByGoods(currency) ), MODAL_TYPE.OK, null );
				return false;
			}
			break;
		}
		
		// Currencies without a case here pass without any check.
		return true;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 해당 재화가 꽉찬지 확인 - 재화 획득 시 (addAmount가 있으면 획득 예상중)
	//////////////////////////////////////////////////////////////////////////
	public static bool CheckFullGoodsByTakeReward(CURRENCY currency, int addAmount = 0)
	{
		bool result = false;
		switch (currency)
		{
		case CURRENCY.RUBY:
			// The cap counts as full when the balance plus the expected gain reaches it. For
			// example, if the cap were 1000, balance 990 plus 10 reports full.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby + addAmount >= GlobalConst.RUBY_MAX)
			{
				result = true;
			}
			break;
		case CURRENCY.GOLD:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold + addAmount >= GlobalConst.GOLD_MAX)
			{
				result = true;
			}
			break;
		case CURRENCY.TOPAZ:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz + addAmount >= GlobalConst.TOPAZ_MAX)
			{
				result = true;
			}
			break;
		case CURRENCY.FRIENDSHIPPOINT:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint + addAmount >= GlobalConst.FRIENDSHIPPOINT_MAX)
			{
				result = true;
			}
			break;
		case CURRENCY.EVENT_MONEY:
			if ( ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney + addAmount >= GlobalConst.EVENT_MONEY_MAX )
			{
				result = true;
			}
			break;
		}
		
		// The full message appears once, only when result is true. Currencies without a case
		// return false silently.
		if (result)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111240), GetStringByGoods(currency)), MODAL_TYPE.OK, null);
		}
		
		return result;
	}
	
	public static bool CheckFullGoodsByTakeReward(REWARDTYPE rewardType, int addAmount = 0)
	{
		bool result = false;
		switch (rewardType)
		{
		case REWARDTYPE.GOLD:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold + addAmount >= GlobalConst.GOLD_MAX)
			{
				result = true;
			}
			break;
		case REWARDTYPE.RUBY:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby + addAmount >= GlobalConst.RUBY_MAX)
			{
				result = true;
			}
			break;
		case REWARDTYPE.TOPAZ:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz + addAmount >= GlobalConst.TOPAZ_MAX)
			{
				result = true;
			}
			break;
		case REWARDTYPE.ACTIONPOINT:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina + addAmount >= GlobalConst.ACTIONPOINT_MAX)
			{
				result = true;
			}
			break;
		case REWARDTYPE.FRIENDSHIPPOINT:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint + addAmount >= GlobalConst.FRIENDSHIPPOINT_MAX)
			{
				result = true;
			}
			break;
		case REWARDTYPE.EVENT_MONEY:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney + addAmount >= GlobalConst.EVENT_MONEY_MAX)
			{
				result = true;
			}
			break;
		}
		
		if (result)	// 진짜차있으면!
		{
			// A full balance shows a modal OK box and returns true without the near-full check
			// below.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(111240), GetStringByGoods(rewardType)), MODAL_TYPE.OK, null);
			return true;
		}
		
		// 9할 차있으면 그냥 메시지 출력 조심해서 건다.
		bool eightRatio = false;
		switch (rewardType)
		{
		case REWARDTYPE.GOLD:
			// The near-full warning compares only the current balance, ignoring addAmount, with
			// 90% of the cap. For example, with a cap of 1000, 950 warns and 900 does not.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold > 1 * GlobalConst.GOLD_MAX * 0.9f)
			{
				eightRatio = true;
			}
			break;
		case REWARDTYPE.RUBY:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby > 1 * GlobalConst.RUBY_MAX * 0.9f)
			{
				eightRatio = true;
			}
			break;
		case REWARDTYPE.TOPAZ:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz > 1 * GlobalConst.TOPAZ_MAX * 0.9f)
			{
				eightRatio = true;
			}
			break;
		case REWARDTYPE.ACTIONPOINT:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina > 1 * GlobalConst.ACTIONPOINT_MAX * 0.9f)
			{
				eightRatio = true;
			}
			break;
		case REWARDTYPE.FRIENDSHIPPOINT:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint > 1 * GlobalConst.FRIENDSHIPPOINT_MAX * 0.9f)
			{
				eightRatio = true;
			}
			break;
		case REWARDTYPE.EVENT_MONEY:
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney > 1 * GlobalConst.EVENT_MONEY_MAX * 0.9f)
			{
				eightRatio = true;
			}
			break;
		}
		
		if (eightRatio)
		{
			// This is only a system message, and the method still returns false, so the caller
			// goes ahead with the reward.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(100210), GetStringByGoods(rewardType), GetMaxAmountByGoods(rewardType)));
		}
		
		return false;
	}
	
	//////////////////////////////////////////////////////////////////////////
	/// 해당 재화가 꽉찬지 확인 - 재화 소모 액션 시
	/// - 여러 종류의 재화가 증가하는 경우에도 처리해줍니다.
	//////////////////////////////////////////////////////////////////////////
	public static bool CheckFullGoodsByContentAction(DelegateMsgBoxResult onDelegateMsgBoxResult, params REWARDTYPE[] types)
	{
		// Scans types in order and stops at the first one already at or over its cap. Gains are
		// not added in this pass.
		REWARDTYPE setFull = REWARDTYPE.NONE;
		for (int i = 0; i < types.Length; ++i)
		{
			if (setFull != REWARDTYPE.NONE)
			{
				break;
			}
			
			switch (types[i])
			{
			case REWARDTYPE.GOLD:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold >= GlobalConst.GOLD_MAX)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.RUBY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby >= GlobalConst.RUBY_MAX)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.TOPAZ:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz >= GlobalConst.TOPAZ_MAX)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.FRIENDSHIPPOINT:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint >= GlobalConst.FRIENDSHIPPOINT_MAX)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.ACTIONPOINT:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina >= GlobalConst.ACTIONPOINT_MAX)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.EVENT_MONEY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney >= GlobalConst.EVENT_MONEY_MAX)
				{
					setFull = types[i];
				}
				break;
			}
		}
		
		if (setFull != REWARDTYPE.NONE)	// 진짜차있으면!
		{
			// A YESNO box passes the player's answer to onDelegateMsgBoxResult. The true return
			// lets the caller wait for that answer instead of going ahead.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(100200), GetStringByGoods(setFull)), MODAL_TYPE.YESNO, onDelegateMsgBoxResult);
			return true;
		}
		
		setFull = REWARDTYPE.NONE;
		// The second pass warns about the first type above 90% of its cap. Only gold, ruby, topaz
		// and event money are checked here.
		for (int i = 0; i < types.Length; ++i)
		{
			if (setFull != REWARDTYPE.NONE)
			{
				break;
			}
			
			switch (types[i])
			{
			case REWARDTYPE.GOLD:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold > 1 * GlobalConst.GOLD_MAX * 0.9f)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.RUBY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby > 1 * GlobalConst.RUBY_MAX * 0.9f)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.TOPAZ:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz > 1 * GlobalConst.TOPAZ_MAX * 0.9f)
				{
					setFull = types[i];
				}
				break;
			case REWARDTYPE.EVENT_MONEY:
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney > 1 * GlobalConst.EVENT_MONEY_MAX * 0.9f)
				{
					setFull = types[i];
				}
				break;
			}
		}
		
		// If types is empty, or nothing is near full, no message is shown and the result is false.
		if (setFull != REWARDTYPE.NONE)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SystemMessage(string.Format(Singleton<DataMgr>.Inst.GetStringNameData(100210), GetStringByGoods(setFull), GetMaxAmountByGoods(setFull)));
		}
		return false;
	}
	
	/// <summary>
	/// Supplies the cap shown in the near-full message. Types without a cap return 0.
	/// </summary>
	public static int GetMaxAmountByGoods(REWARDTYPE rewardType)
	{
		switch (rewardType)
		{
		case REWARDTYPE.GOLD:				return GlobalConst.GOLD_MAX;
		case REWARDTYPE.RUBY:				return GlobalConst.RUBY_MAX;
		case REWARDTYPE.TOPAZ:				return GlobalConst.TOPAZ_MAX;
		case REWARDTYPE.ACTIONPOINT:		return GlobalConst.ACTIONPOINT_MAX;
		case REWARDTYPE.FRIENDSHIPPOINT:	return GlobalConst.FRIENDSHIPPOINT_MAX;
		case REWARDTYPE.EVENT_MONEY:		return GlobalConst.EVENT_MONEY_MAX;
		}
		
		return 0;
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 탑재화(Local 사용금지)
	//////////////////////////////////////////////////////////////////////////
	public static string GetStringByGoods(CURRENCY currencyType)
	{
		// Looks up each currency's display name from the DataMgr string table. Unlisted currencies
		// return an empty string.
		switch (currencyType)
		{
		case CURRENCY.RUBY:				return Singleton<DataMgr>.Inst.GetStringNameData(102251);
		case CURRENCY.GOLD:				return Singleton<DataMgr>.Inst.GetStringNameData(102252);
		case CURRENCY.TOPAZ:			return Singleton<DataMgr>.Inst.GetStringNameData(102255);
		case CURRENCY.GUILDPOINT:		return Singleton<DataMgr>.Inst.GetStringNameData(102254);
		case CURRENCY.FRIENDSHIPPOINT:	return Singleton<DataMgr>.Inst.GetStringNameData(102253);
		case CURRENCY.EVENT_MONEY:		return Singleton<DataMgr>.Inst.GetStringNameData( 700000004 );
		}
		return string.Empty;
	}
	public static string GetStringByGoods(REWARDTYPE rewardType)
	{
		switch (rewardType)
		{
		case REWARDTYPE.GOLD:				return Singleton<DataMgr>.Inst.GetStringNameData(102252);
		case REWARDTYPE.RUBY:				return Singleton<DataMgr>.Inst.GetStringNameData(102251);
		case REWARDTYPE.TOPAZ:				return Singleton<DataMgr>.Inst.GetStringNameData(102255);
		case REWARDTYPE.ACTIONPOINT:		return Singleton<DataMgr>.Inst.GetStringNameData(120002);
		case REWARDTYPE.FRIENDSHIPPOINT:	return Singleton<DataMgr>.Inst.GetStringNameData(102253);
		case REWARDTYPE.EVENT_MONEY:		return Singleton<DataMgr>.Inst.GetStringNameData( 700000004 );
		}
		return string.Empty;
	}

	//////////////////////////////////////////////////////////////////////////
	/// 캐릭터 닉네임 특수문자 체크
	//////////////////////////////////////////////////////////////////////////
	public static bool IsNickName(string nickName)
	{
		int len = 0;
		for (int i = 0; i < nickName.Length ; i++)
		{
			// A letter or digit counts toward the length, except for characters in the range 12592
			// to 12687, which are allowed but not counted.
			if (Char.IsLetterOrDigit(nickName[i].ToString(),0) == true)
			{
				if (nickName[i] >= 12592 && nickName[i] <= 12687)
				{ }
				else
				{
					len++;
				}
			}
			else
			{
				// Any other character is accepted only in the OtherLetter category and does not
				// add to the length. Anything else, such as "!" or a space, fails at once.
				if (Char.GetUnicodeCategory(nickName[i]) == System.Globalization.UnicodeCategory.OtherLetter)
				{
				}
				else
				{
					return false;
				}
			}
		}
		// The counted length must be 2 to 10. For example, "a" fails with 1, and "ab12" passes
		// with 4.
		if (len < 2 || len > 10)
		{
			return false;
		}
		return true;
	}

	//////////////////////////////////////////////////////////////////////////
	// Push Setting Desc By HIVE
	//////////////////////////////////////////////////////////////////////////
	public static void Push_DescriptionByHIVE()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo == null)
		{
			// Loads the push settings first when they are missing, because the fields below are
			// read from them.
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.GetPushSettingInfo();
		}

		// Push, sound and vibration all follow the single mPushAll setting. Only the value 1
		// counts as on.
		bool arg_usePushOption = ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mPushAll == 1) ? true : false);
		bool arg_useSoundOption = ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mPushAll == 1) ? true : false);
		bool arg_useVibrateOption = ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mPushAll == 1) ? true : false);
		// The two operation options are always sent as off. Notice and night push follow their own
		// settings.
		bool arg_operationGCMOption = false;
		bool arg_operationLocalOption = false;
		bool arg_useNoticeOption = ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mNotice == 1) ? true : false);
		bool arg_useNightOption = ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.GameSetting.PushSettingInfo.mNightPush == 1) ? true : false);

		// The settings are sent through HiveMgr, with CallBack_Push_Description as the completion
		// handler.
		ImmortalMonoBehaviourSingleton<HiveMgr>.Inst.Push_Description(
			arg_usePushOption,
			arg_useSoundOption,
			arg_useVibrateOption,
			arg_operationGCMOption,
			arg_operationLocalOption,
			arg_useNoticeOption,
			arg_useNightOption,
			new VelraRia.CompletionHandler(CallBack_Push_Description));
	}

	public static void CallBack_Push_Description(VelraRia.Parameter arg, VelraRia.Error err)
	{
		Dictionary<string, object> listSetting = arg as Dictionary<string, object>;

		// 푸쉬
		bool arg_usePushOption = listSetting.ContainsKey("usePush") ? (bool)listSetting["usePush"] : false;
		// 사운드
		bool arg_useSoundOption = listSetting.ContainsKey("sound") ? (bool)listSetting["sound"] : false;
		// 진동
		bool arg_useVibrateOption = listSetting.ContainsKey("vibrate") ? (bool)listSetting["vibrate"] : false;
		// 운영 공지
		bool arg_operationGCMOption = listSetting.ContainsKey("operationGCM") ? (bool)listSetting["operationGCM"] : false;
		// 게임 소식
		bool arg_operationLocalOption = listSetting.ContainsKey("operationLocal") ? (bool)listSetting["operationLocal"] : false;
		// 푸쉬 : 공지
		bool arg_useNoticeOption = listSetting.ContainsKey("useNotice") ? (bool)listSetting["useNotice"] : false;
		// 푸쉬 : 타임
		bool arg_useNightOption = listSetting.ContainsKey("useNight") ? (bool)listSetting["useNight"] : false;
	}

	/**
	 * @brief 페이스북으로 로그인 후 친구 정보로 로그인을 통보
	 */
	public static void CallBack_LoginByFacebook(VelraRia.Parameter arg, VelraRia.Error err)
	{
		// An error, a null argument, a missing service, a non-"facebook" service or an empty uid
		// each end the handler without contacting the game server.
		if (err != null)
		{
			return;
		}
		if (arg == null)
		{
			return;
		}

		string service = arg.ContainsKey("service") ? arg["service"] as string : null;
		if (service == null)
		{
			return;
		}
		if (!service.Equals("facebook"))
		{
			return;
		}

		if (arg.ContainsKey("uid") == false)
		{
			return;
		}

		string facebookId = arg["uid"] as string;
		if (string.IsNullOrEmpty(facebookId) == true)
		{
			return;
		}

		// Sends the Facebook ID to the game server. A null response is treated as a dropped
		// connection.
		Res_SNS_Facebook_Login ret = NetModule.SNS_Facebook_Login(new Req_SNS_Facebook_Login { mFacebookID = facebookId } );
		if (ret == null)
		{
			// 서버에서 강퇴되었습니다.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return;
		}

		// 기타 에러.
		if (ret.mResult != 0)
		{
			// A nonzero result shows the server's error code and skips the lobby update.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			return;
		}

		// The success notice is sent only in the lobby. Outside it, the server call still happens
		// but no UI is told.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.IsLobby() == true)
		{
			if (MonoBehaviourSingleton<LobbyMgr>.Inst.IsShowUIPopupBy("UIPopupFriends") == true)
			{	// 친구 팝업 갱신
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupFriends", "successFacebookLogin", null);
			}
			else
			{
				// When the friends popup is not open, the notice goes to LobbyMgr.
				// DontRequireReceiver avoids an error when nothing handles it.
				MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessage("successFacebookLogin", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/**
	 * @brief 단말에서 페이스북 계정으로 초대한 사용자 목록을 서버로 응용프로그램에 전송할때 요청한 서버의 목록 처리.
	 */
	public static void CallBack_InviteMeListByFaceBook(VelraRia.Parameter arg, VelraRia.Error err)
	{
		if (err != null)
		{
			return;
		}

		// Unlike the login handler, this does not check arg for null before calling ContainsKey.
		string service = arg.ContainsKey("service") ? arg["service"] as string : null;
		if (service == null)
		{
			return;
		}
		if (!service.Equals("facebook"))
		{
			return;
		}

		List<HiveFriendInfo> listFriendInfo = new List<HiveFriendInfo>();
		List<object> listFriends = null;

		// "other" is read before "game". If both are present, only "other" is used.
		if (arg.ContainsKey("other"))
		{
			listFriends = arg["other"] as List<object>;
		}
		else if(arg.ContainsKey("game"))
		{
			listFriends = arg["game"] as List<object>;
		}

		if (listFriends != null)
		{
			// Each element is cast to a dictionary by the foreach, so a non-dictionary element
			// throws InvalidCastException. Each key read with the indexer must also be present.
			foreach (Dictionary<string, object> info in listFriends)
			{
				HiveFriendInfo _info;
				_info = new HiveFriendInfo();
				_info.FacebookID = info["facebookId"] as string;
				_info.NickName = info["nickName"] as string;
				_info.ProfileImageURL = info["profileImageURL"] as string;
				_info.Country = info["country"] as string;
				listFriendInfo.Add(_info);
			}
		}
		// 초대정보.
		else if (arg.ContainsKey("receivedInvite"))
		{
			// Invites are read only when neither friend list was found. Only this branch passes
			// its results to netModule_InviteMeListByFacebook.
			listFriends = arg["receivedInvite"] as List<object>;	// 문서에는 list로 오는데 hive sdk에는 dic으로 매핑해준다.
			if (listFriends == null)
			{
				return;
			}
			foreach (Dictionary<string, object> info in listFriends)	// dic을 list라고 생각해서 list로 정리해준다.
			{
				HiveFriendInfo _info;
				_info = new HiveFriendInfo();

				if (info.ContainsKey("message"))
				{
					_info.Message = info["message"] as string;
				}
				if (info.ContainsKey("created_time"))
				{
					_info.CreateTime = info["created_time"] as string;
				}
				if (info.ContainsKey("application"))
				{
					// Each of "application", "to" and "from" becomes a list with at most one name.
					// The list stays empty when the value is not a dictionary.
					_info.AppList = new List<NameInfo>();
					Dictionary<string, object> tmpInfo = info["application"] as Dictionary<string, object>;
					if (tmpInfo != null)
					{
						NameInfo nInfo;
						nInfo = new NameInfo();
						if (tmpInfo.ContainsKey("id"))
						{
							nInfo.Id = tmpInfo["id"] as string;
						}
						if (tmpInfo.ContainsKey("name"))
						{
							nInfo.Name = tmpInfo["name"] as string;
						}
						_info.AppList.Add(nInfo);
					}
				}
				if (info.ContainsKey("to"))
				{
					_info.ToList = new List<NameInfo>();
					Dictionary<string, object> tmpInfo = info["to"] as Dictionary<string, object>;
					if (tmpInfo != null)
					{
						NameInfo nInfo;
						nInfo = new NameInfo();
						if (tmpInfo.ContainsKey("id"))
						{
							nInfo.Id = tmpInfo["id"] as string;
						}
						if (tmpInfo.ContainsKey("name"))
						{
							nInfo.Name = tmpInfo["name"] as string;
						}
						_info.ToList.Add(nInfo);
					}
				}
				if (info.ContainsKey("from"))
				{
					_info.FromList = new List<NameInfo>();
					Dictionary<string, object> tmpInfo = info["from"] as Dictionary<string, object>;
					if (tmpInfo != null)
					{
						NameInfo nInfo;
						nInfo = new NameInfo();
						if (tmpInfo.ContainsKey("id"))
						{
							nInfo.Id = tmpInfo["id"] as string;
						}
						if (tmpInfo.ContainsKey("name"))
						{
							nInfo.Name = tmpInfo["name"] as string;
						}
						_info.FromList.Add(nInfo);
					}
				}
				listFriendInfo.Add(_info);
			}
			netModule_InviteMeListByFacebook(listFriendInfo);	// 초대정보는 기존의 인터페이스로 메시지보냄.
		}
	}

	private static void netModule_InviteMeListByFacebook(List<HiveFriendInfo> friendsList)
	{
		// Only the first invite's first sender is used. An empty list, a missing sender or an
		// empty sender ID sends nothing.
		if (friendsList == null || friendsList.Count <= 0)
		{
			return;
		}

		if (friendsList[0].FromList == null || friendsList[0].FromList.Count <= 0 || string.IsNullOrEmpty(friendsList[0].FromList[0].Id))
		{
			return;
		}

		// Reports the inviter's Facebook ID to the game server. Failures are handled the same way
		// as in CallBack_LoginByFacebook.
		Res_SNS_Facebook_NotifyInviter ret = NetModule.SNS_Facebook_NotifyInviter(new Req_SNS_Facebook_NotifyInviter { mInviterFacebookID = friendsList[0].FromList[0].Id });

		if (ret == null)
		{
			// 서버에서 강퇴되었습니다.
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return;
		}

		// 기타 에러.
		if (ret.mResult != 0)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(ret.mResult);
			return;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	/// ISO 639-1, 639-2, 3166-1 공통
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	/// DEVICE 언어 테이블에 따라서 단말의 언어에 따른 처리를 해준다.
	//////////////////////////////////////////////////////////////////////////
	public static string ISO639_1_by_device_lang(SystemLanguage lang)
	{
		switch (lang)
		{
			case SystemLanguage.Korean:		return "ko";
			case SystemLanguage.English:	return "en";
			case SystemLanguage.Japanese:	return "ja";
			case SystemLanguage.ChineseSimplified:	return "zh";
			// Both Chinese variants share the two-letter code, unlike ISO3166_1_by_device_lang,
			// which returns "cn" or "tw".
			case SystemLanguage.ChineseTraditional:	return "zh";	// iso639-1,2 가 다름.
			case SystemLanguage.French:		return "fr";
			case SystemLanguage.German:		return "de";
			case SystemLanguage.Spanish:	return "es";
			case SystemLanguage.Vietnamese:	return "vi";
			case SystemLanguage.Indonesian:	return "id";
			case SystemLanguage.Russian:	return "ru";
			case SystemLanguage.Portuguese:	return "pt";
			case SystemLanguage.Thai:		return "th";
			default:						return "ko";	// 기본값은 한국어!
		}
	}
	public static string ISO639_2_by_device_lang(SystemLanguage lang)
	{
		switch (lang)
		{
			case SystemLanguage.Korean:		return "kor";
			case SystemLanguage.English:	return "eng";
			case SystemLanguage.Japanese:	return "jpn";
			case SystemLanguage.ChineseSimplified:	return "zho";
			case SystemLanguage.ChineseTraditional:	return "zho";
			case SystemLanguage.French:		return "fra";
			case SystemLanguage.German:		return "deu";
			case SystemLanguage.Spanish:	return "spa";
			case SystemLanguage.Vietnamese:	return "vie";
			case SystemLanguage.Indonesian:	return "ind";
			case SystemLanguage.Russian:	return "rus";
			case SystemLanguage.Portuguese:	return "por";
			case SystemLanguage.Thai:		return "tha";
			// Unlisted languages fall back to Korean, as in the other two mappings.
			default:						return "kor";	// 기본값은 한국어!
		}
	}
	public static string ISO3166_1_by_device_lang(SystemLanguage lang)
	{
		switch (lang)
		{
			case SystemLanguage.Korean:		return "kr";
			case SystemLanguage.English:	return "us";
			case SystemLanguage.Japanese:	return "jp";
			case SystemLanguage.ChineseSimplified:	return "cn";
			// These are region codes, so English maps to "us" and Vietnamese to "vn", not to the
			// language code.
			case SystemLanguage.ChineseTraditional:	return "tw";
			case SystemLanguage.French:		return "fr";
			case SystemLanguage.German:		return "de";
			case SystemLanguage.Spanish:	return "es";
			case SystemLanguage.Vietnamese:	return "vn";
			case SystemLanguage.Indonesian:	return "id";
			case SystemLanguage.Russian:	return "ru";
			case SystemLanguage.Portuguese:	return "pt";
			case SystemLanguage.Thai:		return "th";
			default:						return "kr";	// 기본값은 한국어!
		}
	}

	//////////////////////////////////////////////////////////////////////////
	/// 버전확인 ( GameData, StringData ) - Zip File 해쉬값 가져오기
	//////////////////////////////////////////////////////////////////////////
	/// 게임데이터 버전
	//////////////////////////////////////////////////////////////////////////
	public static long GetGameDataVersion()
	{
		// The file lives under the persistent data path. A missing file reports version 0 instead
		// of throwing.
		string filePath = GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/GameData.bytes";
		
		if (File.Exists(filePath) == false)
		{
			return 0;
		}

		using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
		{
			byte[] bytes = new byte[fs.Length];
			// The whole file is read into memory before decryption, since the version sits inside
			// the decrypted content.
			fs.Read(bytes, 0, (int)fs.Length);
			fs.Close();

			// decrypt GameData.bytes
			byte[] decrypted = Obfuscation.Util.Decrypt(bytes);

			// read game data version
			using (MemoryStream memoryStream = new MemoryStream(decrypted))
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// The version is the first eight bytes of the decrypted data, read as a
				// little-endian Int64.
				return binaryReader.ReadInt64();
			}
		}
	}

	public static string GetGameDataMD5()
	{
		string filePath = GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/GameData.bytes";
		
		// Hashes the file as stored on disk, without decrypting it first, so its result can change
		// even when the version does not.
		return Util.FindMD5HexStringWithFilePath(filePath);
	}

	//////////////////////////////////////////////////////////////////////////
	/// 문자열 데이터 버전
	//////////////////////////////////////////////////////////////////////////
	public static long GetStringDataVersion()
	{
		string filePath = GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/StringData.bytes";

		// Follows the same steps as GetGameDataVersion: a missing file gives 0, and otherwise the
		// leading Int64 of the decrypted bytes is returned.
		if (File.Exists(filePath) == false)
		{
			return 0;
		}

		using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
		{
			byte[] bytes = new byte[fs.Length];
			fs.Read(bytes, 0, (int)fs.Length);
			fs.Close();
			
			// decrypt StringData.bytes
			byte[] decrypted = Obfuscation.Util.Decrypt(bytes);
			
			// read string data version
			using (MemoryStream memoryStream = new MemoryStream(decrypted))
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				return binaryReader.ReadInt64();
			}
		}
	}
	
	public static string GetStringDataMD5()
	{
		string filePath = GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/StringData.bytes";

		return Util.FindMD5HexStringWithFilePath(filePath);
	}

	#region -
	//////////////////////////////////////////////////////////////////////////
	//	번들이름에 따른 태그 생성
	//////////////////////////////////////////////////////////////////////////
	public static AssetBundleTag MakeAssetBundleTag(string assetBundleName)
	{
		try {
			// Any failure, such as no matching enum member or a null bundle name throwing inside
			// MakeAssetBundleTagString, gives none. Enum.Parse is case-sensitive, and it also
			// accepts a numeric string such as "3".
			return (AssetBundleTag)System.Enum.Parse(typeof(AssetBundleTag), MakeAssetBundleTagString(assetBundleName));
		} catch (System.Exception) {
			return AssetBundleTag.none;
		}
	}
	//////////////////////////////////////////////////////////////////////////
	//	번들이름으로 태그명 영문제한으로 바꾸기, 특수문자를 _로 치환
	//////////////////////////////////////////////////////////////////////////
	public static string MakeAssetBundleTagString(string assetBundleName)
	{
		// Lowercasing comes first, so the tag matches only lowercase enum member names.
		assetBundleName = assetBundleName.ToLower();
		char[] convertChars = assetBundleName.ToCharArray();
		
		for (int i = 0 ; i < assetBundleName.Length; i++)
		{
			// Only '.', ',', '-', space and '/' become '_'. For example, "UI/Main-Atlas.unity3d"
			// becomes "ui_main_atlas_unity3d". Other symbols are kept as they are.
			if ( (assetBundleName[i] == '.') || (assetBundleName[i] == ',') || (assetBundleName[i] == '-') ||
				(assetBundleName[i] == ' ') || (assetBundleName[i] == '/') )
			{
				convertChars[i] = '_';
			}
		}

		return new string(convertChars);
	}
	#endregion
}
