/*
 * Shows a success popup. Init sets the label from the string ID passed as the first parameter and
 * plays the effect, and the popup closes itself when the effect finishes.
 */
using UnityEngine;

public class UIPopupEquipItemSuccess : BasePopup
{
	// Editor	----------------------------------------------
	[SerializeField] UILabel		_lblSuccess;

	[SerializeField] UISortBehavior	_effSortBehavior;

	[SerializeField] NSUIEffect		_effSuccess;

	// Implement	------------------------------------------
	void OnDestroy()
	{
		_lblSuccess		= null;
		_effSuccess		= null;
	}
	
	public override bool Init(params object[] paramList)
	{
		_effSortBehavior.SetDirty();

		if(_lblSuccess != null)
			_lblSuccess.text = Singleton<DataMgr>.Inst.GetStringNameData((int)paramList[0]);

		if(_effSuccess != null)
			_effSuccess.Play(onFinishEff);
	
		return true;
	}

	void onFinishEff()
	{
		OnClick_Exit();
	}
}
