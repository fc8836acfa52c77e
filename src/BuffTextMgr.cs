/*
 * Keeps one floating buff label per character, keyed by the character's instance ID and parented
 * under this object. It also converts world positions into UIRoot coordinates centred on the
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffTextMgr : MonoBehaviourSingleton<BuffTextMgr> {

	Dictionary<int, UIBuffText> _buffTextDic;
	UIRoot _uiroot;
	float _uiroot_width;

	public override void InitInAwake () {
		_uiroot = FindObjectOfType<UIRoot> ();
		// The UI width keeps the screen's aspect ratio: an activeHeight of 720 on a 1920×1080
		// screen gives 1280.
		_uiroot_width = _uiroot.activeHeight * Screen.width / Screen.height;
		if (_buffTextDic == null) {
			_buffTextDic = new Dictionary<int, UIBuffText> ();
		}
	}


	public void AddBuffText(CommonChar targetChar, string buffName)
	{
		// A character that already has a label reuses it, so repeated buffs on one character
		// create no second label.
		if (_buffTextDic.ContainsKey (targetChar.GetInstanceID ()) == true) {
			_buffTextDic [targetChar.GetInstanceID ()].ShowBuffText (targetChar, buffName);
			return;
		}
		else
		{
			UIBuffText buffText = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadBuffText ();
			buffText.ShowBuffText (targetChar, buffName);
			buffText.transform.parent = gameObject.transform;
			buffText.transform.localScale = Vector3.one;
			_buffTextDic.Add (targetChar.GetInstanceID (), buffText);
		}
	}

	public Vector3 Get2DPosFrom3DPos(Vector3 pos3D)
	{
		if( Camera.main == null || Camera.main.enabled == false )
		{
			return Vector3.zero;
		}
		
		Vector3 pos = Camera.main.WorldToScreenPoint(pos3D);
		Vector3 new_pos = Vector3.zero;
		// Screen pixels map to a range centred on zero. For example, x = 1920 on a 1920-wide
		// screen gives 1280 × (1 − 0.5) = 640.
		new_pos.x = _uiroot_width * ( pos.x / Screen.width - 0.5f );
		new_pos.y = _uiroot.activeHeight * ( pos.y / Screen.height - 0.5f );
		return new_pos;
	}

}
