/*
 * Drives the lobby's top bar: the currency and ticket labels, the stamina and world boss ticket
 * countdowns, and whether the corps battle, world boss, wander shop, buff, post and chat buttons
 * are shown. OnEnterScene fetches the stamina and ticket timers from the server, subscribes the
 * label handlers to UserInfo change events, draws every label once and refreshes the buttons;
 * OnDestroy removes the same subscriptions. Each countdown keeps a server remaining time together
 * with Time.unscaledTime at the moment of the reply, and once-per-second InvokeRepeating callbacks
 * turn that pair into display text, asking the server again when it reaches zero. Friendship
 * points, topaz, corps battle tickets and event money share one label and icon, and
 * _curEtcCurrency decides which handler may write to it.
 */
using System;
using System.Collections;
using masquerade_netmodule;
using UnityEngine;
using Object = UnityEngine.Object;

public class UICityTopMenu : BasePage
{
	[SerializeField]
	private GameObject _goBuffEvent;

	[SerializeField]
	private UILabel _lblCash;

	[SerializeField]
	private UILabel _lblGold;

	[SerializeField]
	private UILabel _lblEtcCurrency;

	[SerializeField]
	private UISprite _sprEtcCurrency;

	[SerializeField]
	private GameObject _goStamina;

	[SerializeField]
	private UILabel _lblStamina;

	[SerializeField]
	private UILabel _lblStaminaRemainTime;

	[SerializeField]
	private GameObject _goWorldBossTicket;

	[SerializeField]
	private UILabel _lblWorldBossTicket;

	[SerializeField]
	private UILabel _lblWorldBossTicketRemainTime;

	[SerializeField]
	private NSUIBadgeButton _btnCorpsBattle;

	[SerializeField]
	private UIButton _btnWanderShop;

	[SerializeField]
	private UILabel _lblWanderShopRemainTime;

	[SerializeField]
	private NSUIBadgeButton _btnPost;

	[SerializeField]
	private NSUIBadgeButton _btnChat;

	[SerializeField]
	private UIButton _btnWorldBoss;

	/// <summary>
	/// Loaded from the CORPSBATTLETICKET_AUTORECOVERY_MAX formula in OnEnterScene and used only as
	/// the denominator of the corps battle ticket text; the colour thresholds use
	/// GlobalConst.TICKET_CORPSBATTLE_MAX instead.
	/// </summary>
	private int _CORPSBATTLETICKET_AUTORECOVERY_MAX;

	/// <summary>
	/// Every click handler except OnClickBuffEvent and OnClick_OpenWanderShop does nothing while
	/// this is false.
	/// </summary>
	private bool _enableMenu = true;

	/// <summary>
	/// Stamina countdown state: the remaining seconds reported by the server and the unscaledTime
	/// when that reply arrived, always written together by requestNetModuleStamina.
	/// </summary>
	private float _reaminTimeForStamina;

	private float _saveStaminaRealTime;

	/// <summary>
	/// The same remaining-time and snapshot pair for the next world boss ticket, written by
	/// requestNetModuleWorldBossTicket.
	/// </summary>
	private float _reaminTimeForWorldBossTicket;

	private float _saveWorldBossTicketRealTime;

	/// <summary>
	/// The wander shop's remaining time and its unscaledTime snapshot, set in
	/// onRefreshWanderShopInfo and read by invokeUpdate and showCorpsBattleMenu.
	/// </summary>
	private float _saveRemainTime;

	private float _saveRealTime;

	/// <summary>
	/// Chooses which of the four shared-label handlers writes _lblEtcCurrency; OnEnterScene
	/// replaces this starting value through showEtcDefaultCurrency.
	/// </summary>
	private CURRENCY _curEtcCurrency = CURRENCY.FRIENDSHIPPOINT;

	private void enableMenu()
	{
		_enableMenu = true;
	}

	private void disableMenu()
	{
		_enableMenu = false;
	}

	private void OnDestroy()
	{
		// The null checks guard teardown, when GameMgr or its UserInfo may already be gone; the
		// removals pair with the subscriptions made in OnEnterScene.
		StopAllCoroutines();
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst != null && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo != null)
		{
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnRuby -= onRuby;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnGold -= onGold;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnFriendPoint -= onFriendPoint;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnStamina -= onStamina;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnTopaz -= onTopaz;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnCorpsBattleTicket -= onTicketCropsBattle;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnWorldBossTicket -= onWorldBossTicket;
			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnEventMoney -= onEventMoney;
		}
	}

	protected override void OnEnterScene()
	{
		_btnCorpsBattle.gameObject.SetActive(false);
		if (_goBuffEvent != null)
		{
			_goBuffEvent.SetActive(false);
		}
		// Read before the handlers below run, because onTicketCropsBattle prints it as the
		// denominator.
		_CORPSBATTLETICKET_AUTORECOVERY_MAX = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CORPSBATTLETICKET_AUTORECOVERY_MAX);
		// Both requests store fresh remaining times and snapshots before onStamina and
		// onWorldBossTicket format them a few lines later.
		requestNetModuleStamina();
		requestNetModuleWorldBossTicket();
		// Shows the stamina panel, hides the ticket panel and starts the stamina countdown.
		showWorldBossTicket(show: false);
		// Each call adds one subscription; OnDestroy takes them off again.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnRuby += onRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnGold += onGold;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnFriendPoint += onFriendPoint;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnStamina += onStamina;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnTopaz += onTopaz;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnCorpsBattleTicket += onTicketCropsBattle;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnWorldBossTicket += onWorldBossTicket;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.OnEventMoney += onEventMoney;
		// The events fire only on later changes, so each handler is run once here to fill its
		// label with the current value.
		onRuby();
		onGold();
		onStamina();
		// Must come before the four shared-label handlers so _curEtcCurrency and the icon are
		// already set when they run.
		showEtcDefaultCurrency();
		onFriendPoint();
		onTopaz();
		onTicketCropsBattle();
		onWorldBossTicket();
		onEventMoney();
		onRefreshUI();
		MonoBehaviourSingleton<LobbyMgr>.Inst.OnFinishedInitScenes();
		_enableMenu = true;
	}

	private void hideBuffEventUI()
	{
		if (_goBuffEvent != null)
		{
			_goBuffEvent.SetActive(value: false);
		}
	}

	private void refreshBuffEvent()
	{
		if (_goBuffEvent != null)
		{
			// Shown only in the lobby and while at least one buff remains.
			bool active = LobbyInfo.General_CityInfo.mListBuff.Count > 0 && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby;
			_goBuffEvent.SetActive(active);
			if (active)
			{
				// Stopping by name before starting keeps a single countdown running; Unity's
				// string-based StopCoroutine only stops coroutines started with the same string.
				StopCoroutine("checkEventBuffRemainTime");
				StartCoroutine("checkEventBuffRemainTime");
			}
		}
	}

	/// <summary>
	/// Once per second decrements every buff's mRemainTime and drops the ones at zero, hiding the
	/// buff UI when the list empties. The wait comes first, so the first decrement happens one
	/// second after start.
	/// </summary>
	private IEnumerator checkEventBuffRemainTime()
	{
		while (LobbyInfo.General_CityInfo.mListBuff.Count > 0)
		{
			yield return new WaitForSeconds(1f);
			for (int i = 0; i < LobbyInfo.General_CityInfo.mListBuff.Count; i++)
			{
				LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime--;
				if (LobbyInfo.General_CityInfo.mListBuff[i].mRemainTime <= 0)
				{
					LobbyInfo.General_CityInfo.mListBuff.RemoveAt(i);
					// Stepping back keeps the element that shifted into slot i from being skipped.
					// Example: with buffs A at 1 and B at 5, A reaches 0 and is removed, i returns
					// to 0, and B is then decremented to 4 in the same pass.
					i--;
				}
			}
		}
		if (LobbyInfo.General_CityInfo.mListBuff.Count <= 0 && _goBuffEvent != null)
		{
			_goBuffEvent.SetActive(value: false);
		}
	}

	public void OnClickBuffEvent()
	{
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowUITooltipBuff();
	}

	private void onRuby()
	{
		// Exceptions are logged through CrashReportToolWrapper and do not reach the code that
		// raised the event.
		try
		{
			// At 90% of RUBY_MAX or more the number gets the "goods sufficient" colour; with a
			// maximum of 1000, a value of 900 would be coloured and 899 plain. The "#,0" format
			// adds group separators and no decimals.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby >= 0.9f * GlobalConst.RUBY_MAX)
			{
				_lblCash.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString("#,0"));
			}
			else
			{
				_lblCash.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby.ToString("#,0");
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void onGold()
	{
		try
		{
			// Same 90% rule as onRuby, measured against GOLD_MAX.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold >= 0.9f * GlobalConst.GOLD_MAX)
			{
				_lblGold.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold.ToString("#,0"));
			}
			else
			{
				_lblGold.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold.ToString("#,0");
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void onFriendPoint()
	{
		try
		{
			// Writes only while friendship points own the shared label, so the event can fire at
			// any time without overwriting another currency.
			if (_curEtcCurrency == CURRENCY.FRIENDSHIPPOINT)
			{
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint >= 0.9f * GlobalConst.FRIENDSHIPPOINT_MAX)
				{
					_lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString("#,0"));
				}
				else
				{
					_lblEtcCurrency.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.FriendPoint.ToString("#,0");
				}
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void onTopaz()
	{
		try
		{
			// Same ownership check as onFriendPoint, for topaz.
			if (_curEtcCurrency == CURRENCY.TOPAZ)
			{
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz >= 0.9f * GlobalConst.TOPAZ_MAX)
				{
					_lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz.ToString("#,0"));
				}
				else
				{
					_lblEtcCurrency.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Topaz.ToString("#,0");
				}
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void onTicketCropsBattle()
	{
		try
		{
			if (_curEtcCurrency == CURRENCY.CORPSBATTLETICKET)
			{
				// Three tiers: at or above the maximum the count uses the max-stamina colour, at
				// 90% or more the goods colour, otherwise plain. "[-]" is NGUI markup that ends
				// the colour before the "/max" part.
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle >= GlobalConst.TICKET_CORPSBATTLE_MAX)
				{
					_lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorMaxStamina(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle.ToString("#,0"), "[-]/", _CORPSBATTLETICKET_AUTORECOVERY_MAX);
				}
				else if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle >= 0.9f * GlobalConst.TICKET_CORPSBATTLE_MAX)
				{
					_lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorGoodsSufficient(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle.ToString("#,0"), "[-]/", _CORPSBATTLETICKET_AUTORECOVERY_MAX);
				}
				else
				{
					_lblEtcCurrency.text = Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.TicketCropsBattle.ToString("#,0"), "[-]/", _CORPSBATTLETICKET_AUTORECOVERY_MAX);
				}
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void onEventMoney()
	{
		try
		{
			if (_curEtcCurrency == CURRENCY.EVENT_MONEY)
			{
				// The shown value is capped at EVENT_MONEY_MAX, so a larger balance prints as the
				// cap.
				_lblEtcCurrency.text = ((ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney >= GlobalConst.EVENT_MONEY_MAX) ? GlobalConst.EVENT_MONEY_MAX : ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.EventMoney).ToString("#,0");
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void showEtcCurrency(CURRENCY currency)
	{
		// Sets the owner first, then runs all four handlers; each returns without writing unless
		// it matches, so only the chosen currency's value reaches the label.
		_curEtcCurrency = currency;
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetIconByCurrency(currency, ref _sprEtcCurrency);
		onFriendPoint();
		onTopaz();
		onTicketCropsBattle();
		onEventMoney();
	}

	private void showEtcDefaultCurrency()
	{
		// Event money is shown when mEventMoneyOn is exactly 1; any other value shows corps battle
		// tickets.
		showEtcCurrency((LobbyInfo.General_CityInfo.mEventMoneyOn != 1) ? CURRENCY.CORPSBATTLETICKET : CURRENCY.EVENT_MONEY);
	}

	private void onStamina()
	{
		try
		{
			// At or above the auto-recovery cap no refill is pending, so the timer label is
			// cleared.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina >= ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max)
			{
				_lblStamina.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorMaxStamina(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina.ToString("#,0"), "[-]/", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max);
				_lblStaminaRemainTime.text = string.Empty;
			}
			else
			{
				_lblStamina.text = Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina.ToString("#,0"), "/", ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max);
				// Below the cap the timer comes from the stored remaining time and snapshot,
				// formatted by getRemainTime.
				_lblStaminaRemainTime.text = getRemainTime(Util.GetRemainTimeByRealTime(_reaminTimeForStamina, _saveStaminaRealTime));
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	/// <summary>
	/// Switches between the stamina panel and the world boss ticket panel and restarts the matching
	/// countdown with no delay and a one-second period. Only the countdown being started is
	/// cancelled first; the other one is not touched here.
	/// </summary>
	private void showWorldBossTicket(bool show)
	{
		_goStamina.SetActive(!show);
		_goWorldBossTicket.SetActive(show);
		if (show)
		{
			if (IsInvoking("invokeTimeCountDownForWorldBossTicket"))
			{
				CancelInvoke("invokeTimeCountDownForWorldBossTicket");
			}
			InvokeRepeating("invokeTimeCountDownForWorldBossTicket", 0f, 1f);
		}
		else
		{
			if (IsInvoking("invokeTimeCountDown"))
			{
				CancelInvoke("invokeTimeCountDown");
			}
			InvokeRepeating("invokeTimeCountDown", 0f, 1f);
		}
	}

	private void onWorldBossTicket()
	{
		try
		{
			// The cap is read from the formula table on every call and truncated to int.
			int ticketMax = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_MAX);
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket >= ticketMax)
			{
				_lblWorldBossTicket.text = Text.Str(ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorMaxStamina(), ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket.ToString("#,0"), "[-]/", ticketMax);
				_lblWorldBossTicketRemainTime.text = string.Empty;
			}
			else
			{
				_lblWorldBossTicket.text = Text.Str(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket.ToString("#,0"), "/", ticketMax);
				_lblWorldBossTicketRemainTime.text = getRemainTime(Util.GetRemainTimeByRealTime(_reaminTimeForWorldBossTicket, _saveWorldBossTicketRealTime));
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	/// <summary>
	/// Stops the stamina and ticket countdowns while the object is inactive; showWorldBossTicket is
	/// what starts them again.
	/// </summary>
	private void OnDisable()
	{
		if (IsInvoking("invokeTimeCountDown"))
		{
			CancelInvoke("invokeTimeCountDown");
		}
		if (IsInvoking("invokeTimeCountDownForWorldBossTicket"))
		{
			CancelInvoke("invokeTimeCountDownForWorldBossTicket");
		}
	}

	/// <summary>
	/// Runs each second while stamina is below the cap. When the computed time reaches zero it asks
	/// the server again, which stores a new snapshot for the next tick; if that request fails, the
	/// request cancels this repeat, so it does not retry every second.
	/// </summary>
	private void invokeTimeCountDown()
	{
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina < ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActionPoint_AutoRecovery_Max)
		{
			float remainTimeByRealTime = Util.GetRemainTimeByRealTime(_reaminTimeForStamina, _saveStaminaRealTime);
			_lblStaminaRemainTime.text = getRemainTime(remainTimeByRealTime);
			if (remainTimeByRealTime <= 0f)
			{
				requestNetModuleStamina();
			}
		}
	}

	/// <summary>
	/// Formats seconds as minutes:seconds, with the seconds padded to two digits. Example: 125.7
	/// gives 2 minutes and (int)5.7 = 5, so "2:05". Negative input gives an empty string; zero
	/// gives "0:00".
	/// </summary>
	private string getRemainTime(float remainTime)
	{
		if (remainTime < 0f)
		{
			return string.Empty;
		}
		return Text.Str((int)(remainTime / 60f), ":", ((int)(remainTime % 60f)).ToString("00"));
	}

	private bool requestNetModuleStamina()
	{
		// A null reply is treated as a lost connection and a nonzero mResult as a server error;
		// both stop the stamina countdown, show a message box and return false.
		Res_Stage_GetStamina res_Stage_GetStamina = NetModule.Stage_GetStamina();
		if (res_Stage_GetStamina == null)
		{
			if (IsInvoking("invokeTimeCountDown"))
			{
				CancelInvoke("invokeTimeCountDown");
			}
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			return false;
		}
		if (res_Stage_GetStamina.mResult != 0)
		{
			if (IsInvoking("invokeTimeCountDown"))
			{
				CancelInvoke("invokeTimeCountDown");
			}
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Stage_GetStamina.mResult);
			return false;
		}
		// The server value is multiplied by 0.001 before storing, while the world boss ticket time
		// below is stored unscaled; getRemainTime reads whatever is stored as seconds.
		_reaminTimeForStamina = res_Stage_GetStamina.mRemainTime * 0.001f;
		_saveStaminaRealTime = Time.unscaledTime;
		// The server's stamina count overwrites the local value.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Stamina = res_Stage_GetStamina.mStamnia;
		return true;
	}

	private void invokeTimeCountDownForWorldBossTicket()
	{
		// Same flow as invokeTimeCountDown, for world boss tickets; the int ticket count is
		// compared with the float formula value directly.
		if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket < Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_TICKET_MAX))
		{
			float remainTimeByRealTime = Util.GetRemainTimeByRealTime(_reaminTimeForWorldBossTicket, _saveWorldBossTicketRealTime);
			_lblWorldBossTicketRemainTime.text = getRemainTime(remainTimeByRealTime);
			if (remainTimeByRealTime <= 0f)
			{
				requestNetModuleWorldBossTicket();
			}
		}
	}

	private void setRemainTimeForWorldBossTicket(int time)
	{
		_reaminTimeForWorldBossTicket = time;
	}

	private bool requestNetModuleWorldBossTicket()
	{
		// Same failure handling as requestNetModuleStamina, but it cancels the world boss ticket
		// countdown instead.
		Res_Worldboss_GetMyTicketInfo res_Worldboss_GetMyTicketInfo = NetModule.Worldboss_GetMyTicketInfo();
		if (res_Worldboss_GetMyTicketInfo == null)
		{
			if (IsInvoking("invokeTimeCountDownForWorldBossTicket"))
			{
				CancelInvoke("invokeTimeCountDownForWorldBossTicket");
			}
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			return false;
		}
		if (res_Worldboss_GetMyTicketInfo.mResult != 0)
		{
			if (IsInvoking("invokeTimeCountDownForWorldBossTicket"))
			{
				CancelInvoke("invokeTimeCountDownForWorldBossTicket");
			}
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_Worldboss_GetMyTicketInfo.mResult);
			return false;
		}
		_reaminTimeForWorldBossTicket = res_Worldboss_GetMyTicketInfo.mRemainAddTicketTime;
		_saveWorldBossTicketRealTime = Time.unscaledTime;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.WorldBossTicket = res_Worldboss_GetMyTicketInfo.mRemainTicket;
		return true;
	}

	private void onRefreshUI()
	{
		// Recomputes the corps battle, wander shop, post badge and world boss button from current
		// data; the first two make server requests.
		onRefreshCorpsBattle();
		onRefreshWanderShopInfo();
		checkPostBadge();
		checkWorldBossButton();
	}

	private void onRefreshCorpsBattle()
	{
		try
		{
			// Without an active character the button stays hidden and no request is made.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID == 0)
			{
				_btnCorpsBattle.gameObject.SetActive(false);
			}
			else
			{
				// The list is requested only when no popup is open and the city info reports a
				// corps battle; every path that does not reach the return below ends at the hide
				// call after this block.
				if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() && LobbyInfo.General_CityInfo.mCorpsBattleExist == 1)
				{
					Res_CorpsBattle_GetList res_CorpsBattle_GetList = NetModule.CorpsBattle_GetList();
					if (res_CorpsBattle_GetList != null && res_CorpsBattle_GetList.mResult == 0 && res_CorpsBattle_GetList.mListCorpBattleInfo.Count > 0)
					{
						// Cached on LobbyMgr so showCorpsBattleMenu can decide visibility later
						// without another request.
						MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle = res_CorpsBattle_GetList.mListCorpBattleInfo;
						if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle(res_CorpsBattle_GetList.mListCorpBattleInfo))
						{
							_btnCorpsBattle.gameObject.SetActive(true);
							return;
						}
					}
				}
				_btnCorpsBattle.gameObject.SetActive(false);
			}
		}
		catch (Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
	}

	private void showCorpsBattleMenu(bool show)
	{
		// Recomputes the visibility of four top-bar elements from cached state only, with no
		// server calls. All four hide while any popup is open, and the buff UI does not check
		// MySpace here.
		_btnCorpsBattle.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() && Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle(MonoBehaviourSingleton<LobbyMgr>.Inst.ListCorpsBattle));
		// The wander shop button also needs time left, computed from the snapshot saved by
		// onRefreshWanderShopInfo.
		_btnWanderShop.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() && LobbyInfo.General_CityInfo.mExistWanderShop > 0 && Util.GetRemainTimeByRealTime(_saveRemainTime, _saveRealTime) > 0f);
		// Level alone decides whether the world boss button may appear; checkWorldBossButton may
		// then hide it again when there is no new boss for the badge.
		bool active = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && !MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() && ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mLevel >= (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.WB_DISPLAYBADGE_LEVEL);
		_btnWorldBoss.gameObject.SetActive(active);
		if (active)
		{
			checkWorldBossButton();
		}
		if (_goBuffEvent != null)
		{
			_goBuffEvent.SetActive(!MonoBehaviourSingleton<LobbyMgr>.Inst.IsExistOpenPopup() && LobbyInfo.General_CityInfo.mListBuff.Count > 0);
		}
	}

	private void checkWorldBossButton(bool saveWorldBossIDToLocal = false)
	{
		// Shown only in the lobby when GameUIMgr reports a new world boss; the flag is passed
		// through unchanged, and OnClickWorldBoss is the caller that sets it true.
		_btnWorldBoss.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsNewWorldBossForBadge(saveWorldBossIDToLocal));
	}

	public void OnClickShopGoldPlus()
	{
		if (_enableMenu)
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
			// An open shop is closed first so the reopened shop starts on the requested category;
			// clicking ruby while the shop is on gold reopens it on ruby.
			if (!(popup == null) && !popup.IsClosed)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
			}
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.GOLD);
		}
	}

	public void OnClickShopRubyPlus()
	{
		if (_enableMenu)
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
			if (!(popup == null) && !popup.IsClosed)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
			}
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.RUBY);
		}
	}

	public void OnClickShopStaminaPlus()
	{
		if (_enableMenu)
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupShop");
			if (!(popup == null) && !popup.IsClosed)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup("UIPopupShop");
			}
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupShop", SHOPCATEGORY.FUNCTIONAL);
		}
	}

	public void OnClickCropsBattle()
	{
		if (_enableMenu)
		{
			// Both branches hide the button; the popup opens only when an active character exists.
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterID == 0)
			{
				_btnCorpsBattle.gameObject.SetActive(false);
			}
			else
			{
				_btnCorpsBattle.gameObject.SetActive(false);
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattle");
			}
		}
	}

	public void OnClickWorldBoss()
	{
		if (_enableMenu)
		{
			checkWorldBossButton(saveWorldBossIDToLocal: true);
			_btnWorldBoss.gameObject.SetActive(false);
			MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWorldBoss");
		}
	}

	public void OnClickPost()
	{
		if (_enableMenu)
		{
			BasePopup popup = MonoBehaviourSingleton<LobbyMgr>.Inst.GetUIPopupBy("UIPopupPost");
			// Unlike the shop buttons, an already open post popup is left as it is rather than
			// reopened.
			if (!(popup != null) || popup.IsClosed)
			{
				MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupPost");
			}
		}
	}

	private void checkPostBadge()
	{
		onSetPostBadge(LobbyInfo.General_CityInfo.mNonReadPostCnt);
	}

	private void onSetPostBadge(int count)
	{
		_btnPost.SetBadgeCount(count);
	}

	public void OnClickChatting()
	{
		if (_enableMenu)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowChat();
		}
	}

	public void ShowBadgeChat(int count)
	{
		// Zero or a negative count turns the badge off instead of showing a number.
		if (count <= 0)
		{
			_btnChat.ShowBadegeNew(flag: false);
			return;
		}
		if (count > 99)
		{
			// Counts above 99 show as 99; a count of 150 displays 99.
			count = 99;
		}
		_btnChat.SetBadgeCount(count);
	}

	private void onRefreshWanderShopInfo()
	{
		// A missing button skips the whole refresh, including the server request.
		if (!(_btnWanderShop == null))
		{
			if (LobbyInfo.General_CityInfo.mExistWanderShop <= 0)
			{
				_btnWanderShop.gameObject.SetActive(false);
				return;
			}
			Res_WanderShop_ViewStatusInfo res_WanderShop_ViewStatusInfo = NetModule.WanderShop_ViewStatusInfo();
			if (res_WanderShop_ViewStatusInfo == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox();
			}
			else if (res_WanderShop_ViewStatusInfo.mResult != 0)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res_WanderShop_ViewStatusInfo.mResult);
			}
			else
			{
				// Any running timer is cancelled before the reply is applied; a new one starts
				// only when time remains, so a zero reply leaves no timer running.
				if (IsInvoking("invokeUpdate"))
				{
					CancelInvoke("invokeUpdate");
				}
				if (res_WanderShop_ViewStatusInfo.mRemainTime > 0)
				{
					_saveRemainTime = res_WanderShop_ViewStatusInfo.mRemainTime;
					_saveRealTime = Time.unscaledTime;
					InvokeRepeating("invokeUpdate", 0f, 1f);
				}
				// Visible only in the lobby with time left; the remaining time is stored without
				// scaling, unlike stamina's.
				_btnWanderShop.gameObject.SetActive(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.MySpace == MYSPACE.Lobby && res_WanderShop_ViewStatusInfo.mRemainTime > 0);
			}
		}
	}

	/// <summary>
	/// Each second hides the button and stops itself once the time has run out; otherwise it writes
	/// the remaining time to the label.
	/// </summary>
	private void invokeUpdate()
	{
		float remainTimeByRealTime = Util.GetRemainTimeByRealTime(_saveRemainTime, _saveRealTime);
		if (remainTimeByRealTime <= 0f)
		{
			_btnWanderShop.gameObject.SetActive(false);
			if (IsInvoking("invokeUpdate"))
			{
				CancelInvoke("invokeUpdate");
			}
		}
		else
		{
			_lblWanderShopRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTimeByRealTime);
		}
	}

	public void OnClick_OpenWanderShop()
	{
		// Hiding the button does not stop invokeUpdate, which from then on only updates the label
		// text or hides the button again.
		_btnWanderShop.gameObject.SetActive(false);
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIWanderMerchant");
	}
}
