/*
 * Init ignores its parent object and returns true; its try block holds no work.
 */
using masquerade_netmodule;
using UnityEngine;

public class UICorpsBattleItemRewardInfo : UIScrollListBase
{
	public bool Init(GameObject parentUI)
	{
		try
		{
			return true;
		}
		catch (System.Exception exception)
		{
			CrashReportToolWrapper.LogHandledException(exception);
		}
		return false;
	}
}
