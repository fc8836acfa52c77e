/*
 * Shows the gold won from the tower's gold chest. Init writes the amount passed as the first
 * parameter, hides the box, and starts a coroutine that plays the effects and shows the box after
 * _boxOpenDelay seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIInfiniteTowerGoldBoxDetailInfo : BasePopup
{
	[SerializeField]
	private GameObject _goldBox;
	[SerializeField]
	private UILabel _goldLabel;
	[SerializeField]
	private NSUIEffect _effects;
	[SerializeField]
	private float _boxOpenDelay;

	private void OnDestroy()
	{
		this._goldBox = null;
		this._goldLabel = null;
		this._effects = null;
	}

	public override bool Init(params object[] paramList)
	{
		base.Init(paramList);
		bool result;
		try
		{
			this._isFakePage = false;
			this._goldBox.SetActive(false);
			// An empty parameter list throws here, and Init returns false through the catch.
			this._goldLabel.text = paramList[0].ToString();
			base.StartCoroutine(this.processOpen());
			result = true;
		}
		catch (Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			result = false;
		}
		return result;
	}

	private IEnumerator processOpen()
	{
		this._effects.Play(null);
		yield return new WaitForSeconds(this._boxOpenDelay);
		this._goldBox.SetActive(true);
		yield break;
	}
}
