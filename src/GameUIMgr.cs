using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using masquerade_netmodule;

/// <summary>
/// The UI that lives across scenes: message boxes, the loading cover, the system notice line,
/// tooltips, the chat panel, the repeat-battle cover, plus the text colours and icon names that the
/// screens share. Its boxes are children of this object, hidden until shown.
/// </summary>
public class GameUIMgr : ImmortalMonoBehaviourSingleton<GameUIMgr>
{
	const int STRING_DISCONNECTED = 99997;

	/// <summary>
	/// Seconds a system notice stays on screen.
	/// </summary>
	const float SYSTEM_MESSAGE_TIME = 3f;

	/// <summary>
	/// Seconds the repeat-battle cover counts before the stage starts again.
	/// </summary>
	const float REPEAT_BATTLE_WAIT = 3f;

	const string KEY_WORLDBOSS_BADGE = "WorldBossID_Badge";
	const string KEY_WORLDBOSS_LOBBY = "WorldBossID_Lobby";

	#region inspector

	[SerializeField]
	private UIMsgBox _uiMsgBox;

	[SerializeField]
	private UIMsgBoxGoods _uiMsgBoxGoods;

	[SerializeField]
	private UIMsgBoxGoodsInSufficient _uiMsgBoxGoodsInSufficient;

	[SerializeField]
	private UIMsgBoxBuyItem _uiMsgBoxBuyItem;

	[SerializeField]
	private UIMsgBoxBuyItemDouble _uiMsgBoxBuyItemDouble;

	[SerializeField]
	private UIMsgBoxMaterial _uiMsgBoxMaterial;

	[SerializeField]
	private GameObject _goLoading;

	[SerializeField]
	private UILabel _lblSystemMessage;

	[SerializeField]
	private UILabel _lblTooltipTitle;

	[SerializeField]
	private UILabel _lblTooltipContent;

	[SerializeField]
	private UITooltipEquipItemDetailInfo _tooltipEquipItemDetailInfo;

	[SerializeField]
	private UIChat _uiChat;

	/// <summary>
	/// The repeat-battle cover.
	/// </summary>
	[SerializeField]
	private BoxCollider _colRepeatBattle;

	[SerializeField]
	private GameObject _goReview;

	public UITextColorOption UITextColorOption = new UITextColorOption();

	#endregion

	DefaultDelegate _onCloseTooltip;

	List<GameObject> _listTweener = new List<GameObject>();

	bool _isRequestingChat;
	List<ChatInfo> _listRecvChat = new List<ChatInfo>();
	int _badgeGuildChat;
	int _badgeWhisperChat;

	StageData _repeatStageData;
	Coroutine _coRepeatBattle;

	/// <summary>
	/// Runs from Awake and once more from GameMgr.Start; only the first call hides the boxes, as a
	/// prefab would have them hidden.
	/// </summary>
	public override void InitInAwake()
	{
		if (_initialized)
			return;

		hideAll();
		_initialized = true;
	}

	void hideAll()
	{
		_uiMsgBox.gameObject.SetActive(false);
		_uiMsgBoxGoods.gameObject.SetActive(false);
		_uiMsgBoxGoodsInSufficient.gameObject.SetActive(false);
		_uiMsgBoxBuyItem.gameObject.SetActive(false);
		_uiMsgBoxBuyItemDouble.gameObject.SetActive(false);
		_uiMsgBoxMaterial.gameObject.SetActive(false);
		_goLoading.SetActive(false);
		_lblSystemMessage.gameObject.SetActive(false);
		showTooltip(false);
		_tooltipEquipItemDetailInfo.gameObject.SetActive(false);
		_uiChat.gameObject.SetActive(false);
		_colRepeatBattle.gameObject.SetActive(false);
		_goReview.SetActive(false);
	}

	/// <summary>
	/// Hides every box, cover and panel of this manager and ends a repeat battle (on a restart of
	/// the game).
	/// </summary>
	public void CloseAllOpenedUI()
	{
		CancelInvoke("hideSystemMessage");
		OnClick_StopRepeatBattle();
		_onCloseTooltip = null;
		hideAll();
	}

	#region message box

	public void ShowMessageBox(int msgID, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null, bool showBlackScreen = false)
	{
		ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(msgID), type, onDelegateMsgBoxResult, showBlackScreen);
	}

	public void ShowMessageBox(string msg, MODAL_TYPE type = MODAL_TYPE.OK, DelegateMsgBoxResult onDelegateMsgBoxResult = null, bool showBlackScreen = false)
	{
		_uiMsgBox.Show(msg, type, onDelegateMsgBoxResult, showBlackScreen);
	}

	/// <summary>
	/// A server result code is also the id of its message in the string table. A code with no
	/// string shows the number. With isGameEnd the answer ends the game after the callback.
	/// </summary>
	public void ShowServerErrorMessageBox(int result, DelegateMsgBoxResult onDelegateMsgBoxResult = null, bool showBlackScreen = false, bool isGameEnd = false)
	{
		string msg = Singleton<DataMgr>.Inst.GetStringNameData(result);
		if (string.IsNullOrEmpty(msg))
			msg = result.ToString();

		ShowMessageBox(msg, MODAL_TYPE.OK, delegate(MSGBOX_RESULT answer)
		{
			if (onDelegateMsgBoxResult != null)
				onDelegateMsgBoxResult(answer);
			if (isGameEnd)
				Application.Quit();
		}, showBlackScreen);
	}

	/// <summary>
	/// The connection is lost, so the session is gone: the answer restarts the game, which leads
	/// back to the title and its sign-in (like the lobby's own 99997 box, LobbyMgr
	/// onFinishedInitLobbyMgr).
	/// </summary>
	public void ShowDisconnectedMsgbox(bool showBlackScreen = false)
	{
		ShowMessageBox(STRING_DISCONNECTED, MODAL_TYPE.OK, onDisconnected, showBlackScreen);
	}

	void onDisconnected(MSGBOX_RESULT result)
	{
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.RestartGame();
	}

	/// <summary>
	/// Only tells of the lost connection; the player stays where they are.
	/// </summary>
	public void ShowAlertDisconnectedMsgbox()
	{
		ShowMessageBox(STRING_DISCONNECTED, MODAL_TYPE.OK);
	}

	public void ShowMessageBox_GameEnd(int msgID, MODAL_TYPE type)
	{
		ShowMessageBox_GameEnd(Singleton<DataMgr>.Inst.GetStringNameData(msgID), type);
	}

	/// <summary>
	/// A YES (or the OK button) ends the game; NO closes the box.
	/// </summary>
	public void ShowMessageBox_GameEnd(string msg, MODAL_TYPE type)
	{
		ShowMessageBox(msg, type, onGameEnd);
	}

	void onGameEnd(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
			Application.Quit();
	}

	public void ShowMsgBoxGoldInSufficient()
	{
		_uiMsgBoxGoodsInSufficient.ShowGoldMsg();
	}

	public void ShowMsgBoxRubyInSufficient()
	{
		_uiMsgBoxGoodsInSufficient.ShowRubyMsg();
	}

	public void ShowMsgBoxStaminaInSufficient()
	{
		_uiMsgBoxGoodsInSufficient.ShowStaminaMsg();
	}

	/// <summary>
	/// The price is shown with the currency's icon; a currency with no price kind of its own
	/// (NONE, CASH, ...) is shown as free.
	/// </summary>
	public void ShowMsgBoxBuyItem(CURRENCY currency, string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		switch (currency)
		{
		case CURRENCY.RUBY:
			_uiMsgBoxBuyItem.ShowRubyMsg(productName, price, onDelegateMsgBoxResult);
			break;
		case CURRENCY.GOLD:
			_uiMsgBoxBuyItem.ShowGoldMsg(productName, price, onDelegateMsgBoxResult);
			break;
		case CURRENCY.TOPAZ:
			_uiMsgBoxBuyItem.ShowTopazMsg(productName, price, onDelegateMsgBoxResult);
			break;
		case CURRENCY.GUILDPOINT:
			_uiMsgBoxBuyItem.ShowGuildPointMsg(productName, price, onDelegateMsgBoxResult);
			break;
		case CURRENCY.FRIENDSHIPPOINT:
			_uiMsgBoxBuyItem.ShowFriendPointMsg(productName, price, onDelegateMsgBoxResult);
			break;
		case CURRENCY.EVENT_MONEY:
			_uiMsgBoxBuyItem.ShowEventMoneyMsg(productName, price, onDelegateMsgBoxResult);
			break;
		default:
			_uiMsgBoxBuyItem.ShowFreeMsg(productName, onDelegateMsgBoxResult);
			break;
		}
	}

	/// <summary>
	/// The older currency kinds, matched by name (their numbers differ from CURRENCY's).
	/// </summary>
	public void ShowMsgBoxBuyItem(Currency currency, string productName, int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		CURRENCY target = CURRENCY.NONE;
		switch (currency)
		{
		case Currency.Ruby: target = CURRENCY.RUBY; break;
		case Currency.Gold: target = CURRENCY.GOLD; break;
		case Currency.Cash: target = CURRENCY.CASH; break;
		case Currency.GuildPoint: target = CURRENCY.GUILDPOINT; break;
		case Currency.FriendShipPoint: target = CURRENCY.FRIENDSHIPPOINT; break;
		}
		ShowMsgBoxBuyItem(target, productName, price, onDelegateMsgBoxResult);
	}

	public void ShowMsgBoxBuyItemDouble(string productName, CURRENCY currency1, int price1, CURRENCY currency2, int price2, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_uiMsgBoxBuyItemDouble.ShowMsgCostume(productName, currency1, currency2, price1, price2, onDelegateMsgBoxResult);
	}

	/// <summary>
	/// Tells what is missing; the box has one button and reports to nobody.
	/// </summary>
	public void ShowMsgBoxMaterial(int msgID, int matItemID, int curMatCnt, int needMatCnt, int curGoldCnt, int needGoldCnt)
	{
		ShowMsgBoxMaterial(msgID, matItemID, curMatCnt, needMatCnt, curGoldCnt, needGoldCnt, MODAL_TYPE.OK, null);
	}

	public void ShowMsgBoxMaterial(int msgID, int matItemID, int curMatCnt, int needMatCnt, int curGoldCnt, int needGoldCnt, MODAL_TYPE type, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_uiMsgBoxMaterial.Show(msgID, matItemID, curMatCnt, needMatCnt, curGoldCnt, needGoldCnt, type, onDelegateMsgBoxResult);
	}

	public void ShowMsgBoxRuby(string msg, int curRuby, int needRuby, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_uiMsgBoxGoods.ShowRubyMsg(msg, curRuby, needRuby, onDelegateMsgBoxResult);
	}

	public void ShowMsgBoxWanderShopRefresh(int price, DelegateMsgBoxResult onDelegateMsgBoxResult)
	{
		_uiMsgBoxBuyItem.ShowWanderShopRefresh(price, onDelegateMsgBoxResult);
	}

	/// <summary>
	/// Shows the notice line; a newer notice replaces it and restarts its time.
	/// </summary>
	public void SystemMessage(string msg)
	{
		_lblSystemMessage.text = msg;
		_lblSystemMessage.gameObject.SetActive(true);
		CancelInvoke("hideSystemMessage");
		Invoke("hideSystemMessage", SYSTEM_MESSAGE_TIME);
	}

	void hideSystemMessage()
	{
		_lblSystemMessage.gameObject.SetActive(false);
	}

	#endregion

	#region loading

	public void ShowLoading()
	{
		_goLoading.SetActive(true);
	}

	public void HideLoading()
	{
		_goLoading.SetActive(false);
	}

	#endregion

	#region tooltip

	public void ShowUITooltipEquipItemDetailInfo(long itemIdx)
	{
		showEquipItemTooltip(itemIdx);
	}

	bool showEquipItemTooltip(long itemIdx)
	{
		_tooltipEquipItemDetailInfo.gameObject.SetActive(true);
		if (_tooltipEquipItemDetailInfo.Init(Vector3.zero, itemIdx, false, null, hideEquipItemTooltip))
			return true;

		hideEquipItemTooltip();
		return false;
	}

	void hideEquipItemTooltip()
	{
		_tooltipEquipItemDetailInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// An item icon's click: an owned equipment item gets the equipment tooltip, anything else the
	/// item tooltip.
	/// </summary>
	public void OpenSimpleEquipItemTooltip(long itemIdx, int itemID)
	{
		if (itemIdx != 0 && showEquipItemTooltip(itemIdx))
			return;

		ShowUITooltipItemDetailInfo(itemID);
	}

	public void ShowUITooltipItemDetailInfo(int itemID)
	{
		ItemBaseData itemData = Singleton<DataMgr>.Inst.GetItemData(itemID);
		showTooltip(Singleton<DataMgr>.Inst.GetItemName(itemID),
			itemData != null ? Singleton<DataMgr>.Inst.GetStringDescData(itemData.StringIndex) : string.Empty, null);
	}

	public void ShowUITooltipItemSimpleInfo(long itemIdx, int itemID, int count)
	{
		showTooltip(Singleton<DataMgr>.Inst.GetItemName(itemID), Text.Str("x ", count.ToString("#,0")), null);
	}

	/// <summary>
	/// Names the boss of the first corps battle whose troops are all beaten, with its remaining
	/// time; shows nothing when no boss waits.
	/// </summary>
	public void ShowUITooltipBoss()
	{
		if (MonoBehaviourSingleton<LobbyMgr>.Inst == null || MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle == null)
			return;

		foreach (CorpBattleInfo info in MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle)
		{
			if (info.mRemainNPCCnt > 0)
				continue;

			CorpsBattleData corpsBattleData = Singleton<DataMgr>.Inst.GetCorpsBattleData(info.mCorpBattleID);
			NPCData npcData = corpsBattleData != null ? Singleton<DataMgr>.Inst.GetNPCData(corpsBattleData.BossIndex) : null;
			if (npcData == null)
				continue;

			showTooltip(Singleton<DataMgr>.Inst.GetStringNameData(npcData.StringIndex), GetStringRemainTime(info.mRemainTime), null);
			return;
		}
	}

	/// <summary>
	/// The remaining time of each running city buff, one a line.
	/// </summary>
	public void ShowUITooltipBuff()
	{
		List<string> lines = new List<string>();
		foreach (City_BuffInfo buff in LobbyInfo.General_CityInfo.mListBuff)
		{
			lines.Add(GetStringRemainTime(buff.mRemainTime));
		}
		showTooltip(string.Empty, string.Join("\n", lines.ToArray()), null);
	}

	public void ShowUITooltipLevelUp(int level, DefaultDelegate onClose)
	{
		showTooltip(Text.Str("Lv.", level), string.Empty, onClose);
	}

	public void ShowUITooltipOpenContent(string title, string content, DefaultDelegate onClose)
	{
		showTooltip(title, content, onClose);
	}

	void showTooltip(string title, string content, DefaultDelegate onClose)
	{
		_lblTooltipTitle.text = title;
		_lblTooltipContent.text = content;
		_onCloseTooltip = onClose;
		showTooltip(true);
	}

	void showTooltip(bool show)
	{
		_lblTooltipTitle.gameObject.SetActive(show);
		_lblTooltipContent.gameObject.SetActive(show);
	}

	/// <summary>
	/// The tooltip's close button. The tooltip hides before its callback runs, so the callback may
	/// show the next one.
	/// </summary>
	public void OnClick_CloseTooltip()
	{
		showTooltip(false);
		DefaultDelegate onClose = _onCloseTooltip;
		_onCloseTooltip = null;
		if (onClose != null)
			onClose();
	}

	#endregion

	#region text and colour

	public Color GetColorTextOn()
	{
		return Color.white;
	}

	public Color GetColorTextOff()
	{
		return Color.gray;
	}

	/// <summary>
	/// The item name colour tag of a star grade, e.g. "[FFFFFF]" for one star; a grade outside the
	/// colour list gets the one-star colour.
	/// </summary>
	public string GetTextColorHexBy(ITEMTYPE itemType, int starLevel)
	{
		Color[] colors = UITextColorOption.ColorByStarLv;
		if (starLevel <= 0 || starLevel > colors.Length)
			starLevel = 1;
		return colorTag(colors[starLevel - 1]);
	}

	public string GetTextColorHexBy(ItemType itemType, int starLevel)
	{
		return GetTextColorHexBy((ITEMTYPE)itemType, starLevel);
	}

	static string colorTag(Color color)
	{
		return Text.Str("[", Mathf.RoundToInt(color.r * 255f).ToString("X2"), Mathf.RoundToInt(color.g * 255f).ToString("X2"),
			Mathf.RoundToInt(color.b * 255f).ToString("X2"), "]");
	}

	public string GetTextColorByGoodAbil()
	{
		return "[00FF00]";
	}

	public string GetTextColorByBadAbil()
	{
		return "[FF0000]";
	}

	public string GetTextColorByGoodFixedSubAbil()
	{
		return "[00FF00]";
	}

	/// <summary>
	/// Sub abilities rolled near their maximum.
	/// </summary>
	public string GetTextColorByFixedSubAbil()
	{
		return "[FFD700]";
	}

	/// <summary>
	/// A currency close to its cap.
	/// </summary>
	public string GetTextColorGoodsSufficient()
	{
		return "[FF8000]";
	}

	public string GetTextColorMaxStamina()
	{
		return "[00FF00]";
	}

	public string GetTextColorHexUpgradeMaxLevel()
	{
		return "[FFD700]";
	}

	public string GetTextColorHexOverMaxLevel()
	{
		return "[FF8000]";
	}

	public string GetTextEnhanceLevel(int level)
	{
		return Text.Str("+", level);
	}

	public string GetTextReinforceLevel(int level)
	{
		return Text.Str(GetTextColorHexUpgradeMaxLevel(), "+", level, "[-]");
	}

	public string GetTextReforgeLevel(int level)
	{
		return Text.Str("[00FFFF]+", level, "[-]");
	}

	/// <summary>
	/// Hours, minutes and seconds, e.g. 3725.6 seconds gives "01:02:05"; the hours go past 24.
	/// </summary>
	public string GetStringRemainTime(float time)
	{
		int seconds = Mathf.Max(0, (int)time);
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// E.g. ("Lv.", "12", "Name") gives "Lv.12 Name".
	/// </summary>
	public string GetStringUserInfoByLevel(string prefix, string level, string name = "")
	{
		return Text.Str(prefix, level, string.IsNullOrEmpty(name) ? string.Empty : Text.Str(" ", name));
	}

	/// <summary>
	/// The recommended range, red while the value is under it, yellow inside it, green at or over
	/// its top.
	/// </summary>
	public static void SetCPTextWithColor(ref UILabel label, int min, int max, int value)
	{
		string color = value < min ? "[FF0000]" : (value < max ? "[FFFF00]" : "[00FF00]");
		label.text = Text.Str(color, min.ToString("#,0"), " ~ ", max.ToString("#,0"), "[-]");
	}

	private const int STRING_ID_ENHANCE_GUIDE = 105500;

	/// <summary>
	/// Asks the player to raise their power while attack or armor is under the recommended
	/// minimum; empty otherwise.
	/// </summary>
	public static string GetCommentEnhanceGuide(int recommendedAttackMin, int attack, int recommendedArmorMin, int armor)
	{
		if (attack < recommendedAttackMin || armor < recommendedArmorMin)
			return Singleton<DataMgr>.Inst.GetStringNameData(STRING_ID_ENHANCE_GUIDE);
		return string.Empty;
	}

	#endregion

	#region icon

	public void SetItemIcon(string spriteName, ref UISprite sprite)
	{
		sprite.spriteName = spriteName;
	}

	/// <summary>
	/// No atlas exists apart from its name, so only the sprite name is set.
	/// </summary>
	public void SetItemIcon(string atlasName, string spriteName, ref UISprite sprite)
	{
		sprite.spriteName = spriteName;
	}

	public void SetImageByCharacterClass(ref UISprite sprite, CharacterClass charClass)
	{
		sprite.spriteName = Text.Str("char_", charClass.ToString().ToLowerInvariant());
	}

	/// <summary>
	/// The picture of the character's class; an unknown character leaves the sprite as it was.
	/// </summary>
	public void SetImageByCharacterID(ref UISprite sprite, int charID)
	{
		PCData pcData = Singleton<DataMgr>.Inst.GetPCData(charID);
		if (pcData != null)
			SetImageByCharacterClass(ref sprite, pcData.CharacterClass);
	}

	/// <summary>
	/// A badge id is the frame index plus the face in its last three digits (UIPopupChangeFrame);
	/// the sprite shows the frame.
	/// </summary>
	public static void SetFrameAndFace(int badgeID, ref UISprite sprite)
	{
		sprite.spriteName = Text.Str("frame_", badgeID / 1000);
	}

	public void SetGoodsIcon(REWARDTYPE rewardType, ref UISprite sprite)
	{
		switch (rewardType)
		{
		case REWARDTYPE.GOLD: sprite.spriteName = "icon_gold"; break;
		case REWARDTYPE.RUBY: sprite.spriteName = "icon_ruby"; break;
		case REWARDTYPE.TOPAZ: sprite.spriteName = "icon_topaz"; break;
		case REWARDTYPE.ACTIONPOINT: sprite.spriteName = "icon_wing"; break;
		case REWARDTYPE.FRIENDSHIPPOINT: sprite.spriteName = "icon_fp"; break;
		case REWARDTYPE.EVENT_MONEY: sprite.spriteName = "icon_eventmoney"; break;
		default: sprite.spriteName = Text.Str("icon_", rewardType.ToString().ToLowerInvariant()); break;
		}
	}

	/// <summary>
	/// The kinds both enums have share their numbers; the arena point is RewardType's alone.
	/// </summary>
	public void SetGoodsIcon(RewardType rewardType, ref UISprite sprite)
	{
		if (rewardType == RewardType.Arenapoint)
			sprite.spriteName = "icon_arena_point";
		else
			SetGoodsIcon((REWARDTYPE)rewardType, ref sprite);
	}

	public void SetIconByCurrency(CURRENCY currency, ref UISprite sprite)
	{
		switch (currency)
		{
		case CURRENCY.NONE: sprite.spriteName = string.Empty; break;
		case CURRENCY.GOLD: sprite.spriteName = "icon_gold"; break;
		case CURRENCY.RUBY: sprite.spriteName = "icon_ruby"; break;
		case CURRENCY.TOPAZ: sprite.spriteName = "icon_topaz"; break;
		case CURRENCY.GUILDPOINT: sprite.spriteName = "icon_guild_point"; break;
		case CURRENCY.FRIENDSHIPPOINT: sprite.spriteName = "icon_fp"; break;
		case CURRENCY.EVENT_MONEY: sprite.spriteName = "icon_eventmoney"; break;
		default: sprite.spriteName = Text.Str("icon_", currency.ToString().ToLowerInvariant()); break;
		}
	}

	public void SetImageByElementType(ElementType elementType, ref UISprite sprite)
	{
		sprite.spriteName = elementType == ElementType.None ? string.Empty : Text.Str("icon_element_", elementType.ToString().ToLowerInvariant());
	}

	/// <summary>
	/// The icon background of a star grade ("icon_bg_3"), the same name UIGameBeforeComposeIconInfo
	/// builds; jewels have their own.
	/// </summary>
	public void SetImageStarGrade(ITEMTYPE itemType, int starGrade, ref UISprite sprite, bool makePixelPerfect = true)
	{
		if (itemType == ITEMTYPE.JEWEL)
			SetJewelImageStarGrade(starGrade, ref sprite);
		else
			sprite.spriteName = Text.Str("icon_bg_", starGrade);

		if (makePixelPerfect)
			sprite.MakePixelPerfect();
	}

	public void SetImageStarGrade(ItemType itemType, int starGrade, ref UISprite sprite, bool makePixelPerfect = true)
	{
		SetImageStarGrade((ITEMTYPE)itemType, starGrade, ref sprite, makePixelPerfect);
	}

	/// <summary>
	/// Grade 0 is the empty background.
	/// </summary>
	public void SetJewelImageStarGrade(int starGrade, ref UISprite sprite)
	{
		sprite.spriteName = Text.Str("icon_jewel_bg_", starGrade);
	}

	/// <summary>
	/// The ability's icon and its value in the ability's number form (Ability and ABILITY share
	/// their numbers).
	/// </summary>
	public static void SetAbilityValue(Ability ability, float value, ref UISprite sprite, ref UILabel label)
	{
		sprite.spriteName = Text.Str("icon_ability_", ability.ToString().ToLowerInvariant());
		label.text = GlobalFunction.ChangeAbilityToString((ABILITY)ability, value);
	}

	#endregion

	#region tweener

	/// <summary>
	/// The blinking marks that SyncTweener restarts together.
	/// </summary>
	public void AddTweener(GameObject go)
	{
		if (!_listTweener.Contains(go))
			_listTweener.Add(go);
	}

	public void ClearTweener()
	{
		_listTweener.Clear();
	}

	public void SyncTweener()
	{
		foreach (GameObject go in _listTweener)
		{
			if (go == null)
				continue;

			foreach (UITweener tweener in go.GetComponents<UITweener>())
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}
	}

	#endregion

	#region tutorial

	// No tutorial steps exist in this code, so none is ever running or pending, and no tutorial
	// listens to the hooks below.

	public bool IsTutorialing()
	{
		return false;
	}

	public void CheckTutorial(bool isForce = true)
	{
	}

	public void ClearUITutorial()
	{
	}

	public void SaveForceTutorial()
	{
	}

	public void PopupOpenEventByTutorial(System.Type popupType, params object[] paramList)
	{
	}

	public void SendMessageTutorial(string methodName, object value)
	{
	}

	/// <summary>
	/// No stage is named as the tutorial stage, so the player goes to the field map, where the first
	/// stage starts; the lobby is loaded anew as a stage trip would.
	/// </summary>
	public void LoadSceneTutorialStage(int tutorialID)
	{
		LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
		ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadLobby(MYSPACE.Lobby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrentCityTheme(), true);
	}

	#endregion

	#region chat

	public void ShowChat(DelegateBool deleFinish = null)
	{
		_uiChat.gameObject.SetActive(true);
		_uiChat.ShowChat(deleFinish);
	}

	/// <summary>
	/// Starts asking the server for new chat lines every UIChat.IntervalChatUpdate seconds (once;
	/// a lost connection stops it until the next call).
	/// </summary>
	public void CheckStartRequestChat()
	{
		if (_isRequestingChat)
			return;

		_isRequestingChat = true;
		StartCoroutine(requestChat());
	}

	IEnumerator requestChat()
	{
		while (true)
		{
			yield return new WaitForSeconds(_uiChat.IntervalChatUpdate);

			Res_Chat_GetMessage res = NetModule.GetMessageByChat(_uiChat.GetReq_Chat_GetMessage());
			if (res == null)
			{
				_isRequestingChat = false;
				yield break;
			}
			if (res.mResult != 0)
				continue;

			countChatBadge(res.mChatList);
			showChatNotice(res.mChatList);
			_listRecvChat.AddRange(res.mChatList);
			// The panel takes the lines once it has shown its earlier ones; until then they wait
			// here.
			_uiChat.GetMessageByNetModule(ref _listRecvChat);
		}
	}

	/// <summary>
	/// Guild lines and whispers to the player count on their tab's badge unless that tab is open.
	/// </summary>
	void countChatBadge(List<ChatInfo> chatList)
	{
		bool open = _uiChat.gameObject.activeSelf;
		int guild = _badgeGuildChat;
		int whisper = _badgeWhisperChat;
		foreach (ChatInfo info in chatList)
		{
			if (info.mChatType == 101 && !(open && _uiChat.CurTabType == UIChat.TabType.TAB_GUILD))
				++_badgeGuildChat;
			else if (info.mChatType == 202 && !(open && _uiChat.CurTabType == UIChat.TabType.TAB_WHISPER))
				++_badgeWhisperChat;
		}
		if (guild != _badgeGuildChat || whisper != _badgeWhisperChat)
			showChatBadge();
	}

	/// <summary>
	/// Each new line also runs on the chat line of the lobby menus (UIChatNotice), which keeps the
	/// operator notices among them.
	/// </summary>
	void showChatNotice(List<ChatInfo> chatList)
	{
		if (MonoBehaviourSingleton<LobbyMgr>.Inst == null)
			return;

		foreach (ChatInfo info in chatList)
		{
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICityMenu", "OnRefreshChatNotice", info);
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "OnRefreshChatNotice", info);
		}
	}

	void showChatBadge()
	{
		_uiChat.SetGuildChatBadge(_badgeGuildChat);
		_uiChat.SetWhisperChatBadge(_badgeWhisperChat);
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.ShowBadgeChat(_badgeGuildChat + _badgeWhisperChat);
	}

	public void ClearBadgeGuildChat()
	{
		_badgeGuildChat = 0;
		showChatBadge();
	}

	public void ClearBadgeWhisperChat()
	{
		_badgeWhisperChat = 0;
		showChatBadge();
	}

	#endregion

	#region lobby

	/// <summary>
	/// No automatic equipment offer is kept here (its popup has no class), so the check ends at
	/// once; the field map's entry queue waits for this answer.
	/// </summary>
	public void CheckAutoEquipPopup()
	{
		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UIFieldMapMenu", "onConfirmAutoEquip");
	}

	/// <summary>
	/// Shows the store review box; its buttons are OnClick_ReviewYes and OnClick_ReviewNo.
	/// </summary>
	public void ShowReview()
	{
		_goReview.SetActive(true);
	}

	public void OnClick_ReviewYes()
	{
		_goReview.SetActive(false);
		Application.OpenURL(Text.Str("market://details?id=", GlobalConst.AppID));
	}

	public void OnClick_ReviewNo()
	{
		_goReview.SetActive(false);
	}

	/// <summary>
	/// A world boss is new to the top menu's button until the player opens it (save = true).
	/// </summary>
	public bool IsNewWorldBossForBadge(bool saveWorldBossIDToLocal)
	{
		return isNewWorldBoss(KEY_WORLDBOSS_BADGE, saveWorldBossIDToLocal);
	}

	/// <summary>
	/// The same for the lobby's challenge button, which keeps its own record.
	/// </summary>
	public bool IsNewWorldBossForLobby(bool saveWorldBossIDToLocal)
	{
		return isNewWorldBoss(KEY_WORLDBOSS_LOBBY, saveWorldBossIDToLocal);
	}

	bool isNewWorldBoss(string key, bool save)
	{
		int worldBossID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.WorldBossID;
		bool isNew = worldBossID != 0 && PlayerPrefs.GetInt(key, 0) != worldBossID;
		if (save)
		{
			PlayerPrefs.SetInt(key, worldBossID);
			PlayerPrefs.Save();
		}
		return isNew;
	}

	#endregion

	#region repeat battle

	/// <summary>
	/// Turns repeat battle on (for the given stage, or the one it runs) and shows its cover, which
	/// starts the stage again after REPEAT_BATTLE_WAIT seconds until OnClick_StopRepeatBattle.
	/// </summary>
	public void StartRepeatBattle(StageData stageData = null)
	{
		if (stageData != null)
			_repeatStageData = stageData;

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle = true;
		_colRepeatBattle.gameObject.SetActive(true);
		RepeatBattleEnableBoxCollider(false);

		if (_coRepeatBattle != null)
			StopCoroutine(_coRepeatBattle);
		_coRepeatBattle = StartCoroutine(processRepeatBattle());
	}

	/// <summary>
	/// The cover's collider keeps taps off the screen beneath it.
	/// </summary>
	public void RepeatBattleEnableBoxCollider(bool enable)
	{
		_colRepeatBattle.enabled = enable;
	}

	public void OnClick_StopRepeatBattle()
	{
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle = false;
		if (_coRepeatBattle != null)
		{
			StopCoroutine(_coRepeatBattle);
			_coRepeatBattle = null;
		}
		_colRepeatBattle.gameObject.SetActive(false);
	}

	IEnumerator processRepeatBattle()
	{
		yield return new WaitForSeconds(REPEAT_BATTLE_WAIT);
		_coRepeatBattle = null;
		_colRepeatBattle.gameObject.SetActive(false);

		if (!ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsRepeatBattle || _repeatStageData == null)
			yield break;

		if (MonoBehaviourSingleton<LobbyMgr>.Inst != null)
		{
			// In the lobby the start-stage popup is open: its start button starts the stage.
			MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupStartStage", "OnGameStart");
		}
		else
		{
			// In the stage, as the result screen's retry button does: back to the field map with
			// the start-stage popup of the same stage, whose Init starts the next round.
			LobbyInfo.NextLobbyPage = "UIFieldMapMenu";
			LobbyInfo.NextLobbyPopup = "UIPopupStartStage";
			LobbyInfo.NextLobbyPopupParamList = new object[] {
				ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetCurrSpot(), null, _repeatStageData.Index };
			ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadScene("FieldMapUI", false, true);
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.ForceDestroy();
		}
	}

	#endregion
}
