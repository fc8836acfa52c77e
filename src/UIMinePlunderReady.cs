/// <summary>
/// Popup that takes a plunder-mine record and a mine index as its first two Init parameters and
/// hands both to its TargetInfo view for display. The plunder click opens UIPopupMinePlunderStart
/// with the same pair plus a trailing 0. A failed cast or a missing parameter is logged, and Init
/// then returns false.
/// </summary>
public class UIMinePlunderReady : BasePopup
{
	public UIMinePlunderTargetInfo TargetInfo;

	private masquerade_netmodule.PlunderMineInfo _plunderMineInfo;

	private long _mineIdx;

	private void OnDestroy()
	{
		TargetInfo = null;
		_plunderMineInfo = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		try
		{
			_plunderMineInfo = (masquerade_netmodule.PlunderMineInfo)paramList[0];
			_mineIdx = (long)paramList[1];
			TargetInfo.Init(_plunderMineInfo, _mineIdx);
			return true;
		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	public override void OnTop()
	{
	}

	public void OnClick_Plunder()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupMinePlunderStart", _plunderMineInfo, _mineIdx, 0);
	}
}
