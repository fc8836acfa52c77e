/*
 * Popup that shows a remaining count and the ruby price for resetting arena play, and performs the
 * reset when charge is clicked. The price comes from a level-based formula, both for display and
 * for checking the player's rubies. On success, the server's counts replace the local ones,
 * listeners get onRefreshPVPTicket, and the popup closes.
 */
using UnityEngine;

public class UIArenaChargeSearchingPoint : BasePopup
{
	public UILabel	ChargeCountLabel		= null;
	public UILabel	ChargeRubyPriceLabel	= null;

	bool			_isOnClick_Charge		= false;

	private void OnDestroy()
	{
		ChargeCountLabel		= null;
		ChargeRubyPriceLabel	= null;
	}

	public override bool Init (params object[] paramList)
	{
		base.Init (paramList);

		try
		{
			_isFakePage				= false;

			// paramList[0] must be a boxed int; anything else throws, and Init returns false.
			ChargeCountLabel.text	= ((int)paramList[0]).ToString();

			ChargeRubyPriceLabel.text	= Singleton<DataMgr>.Inst.GetFormulaValueByLevel(Formula.Arena_Daily_Play_Reset_Ruby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel()).ToString();

			return true;
		}
		catch(System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	public void OnClick_Charge()
	{
		// Blocks a second click while the request is pending. Every exit below clears the flag
		// again.
		if(_isOnClick_Charge)	return;
		_isOnClick_Charge	= true;

		// Uses the same formula and level as the displayed price, so the check matches what the
		// label shows.
		if(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < Singleton<DataMgr>.Inst.GetFormulaValueByLevel(Formula.Arena_Daily_Play_Reset_Ruby, ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetLevel()))
		{
			_isOnClick_Charge	= false;
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
			return ;
		}

		masquerade_netmodule.Res_PVP_ResetTicket result		= NetModule.PVP_ResetTicket();


		_isOnClick_Charge	= false;

		// A null result is treated as a lost connection, and a non-zero mResult as a server error
		// code.
		if(result == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowDisconnectedMsgbox(false);
			return;
		}

		if(result.mResult != 0)
		{
			ShowServerErrorMessageBox(result.mResult);
			return;
		}

		// Local user info is overwritten with the server's values rather than adjusted.
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby							= result.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaMaxBrowsingCount			= result.mMaxBrowsingCount;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaRemainBrowsingCount		= result.mRemainBrowsingCount;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ArenaRemainResetTicketcount	= result.mRemainResetTicketcount;

		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToAll("onRefreshPVPTicket", null);

		if(MonoBehaviourSingleton<LobbyMgr>.Inst != null)
			MonoBehaviourSingleton<LobbyMgr>.Inst.CloseUIPopup (this);
	}

}
