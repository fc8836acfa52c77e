/*
 * On init, replaces the label text with the localized string for StringID and turns each literal
 * backslash-n pair into a line break. An ID of 0 or an empty lookup leaves the text unchanged.
 */
using UnityEngine;
using System;

public class GallevioUILabel : UILabel
{
	public int StringID;

	private SystemLanguage _localizeLanguage = SystemLanguage.Korean;

	protected override void OnInit()
	{
		base.OnInit();
		
		if (StringID == 0)
			return;
		
		string tmp = Singleton<DataMgr>.Inst.GetStringNameData(StringID);
		if (string.IsNullOrEmpty(tmp) == false)
		{
			text = tmp.Replace("\\n", "\n");
		}
	}

	public void ChangeStringID(int id)
	{
		StringID = id;
		OnInit();
	}
}
