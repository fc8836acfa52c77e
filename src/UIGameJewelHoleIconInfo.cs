/*
 * Shows one jewel socket in a scroll list in one of three states: a jewel icon, an empty slot
 * showing an add sprite, or locked with neither. Each Init method records the parent UI and slot
 * index for the click handler to report later.
 */
using UnityEngine;

public class UIGameJewelHoleIconInfo : UIScrollListBase
{
	[SerializeField] private UIGameJewelItemIconInfo    _jewelItemIcon = null;
	[SerializeField] private UISprite	      	        _sprAdd        = null;

	private	int	        _holeIndex  = 0;
	private	GameObject	_parentUI	= null;

	public void InitEmpty(GameObject parentUI, int holeIndex)
	{
		_parentUI	= parentUI;
		_holeIndex	= holeIndex;

        _jewelItemIcon.gameObject.SetActive(false);
        _sprAdd.gameObject.SetActive(true);
	}

    public void InitLock(GameObject parentUI, int holeIndex)
    {
        _parentUI = parentUI;
        _holeIndex = holeIndex;

        _jewelItemIcon.gameObject.SetActive(false);
        _sprAdd.gameObject.SetActive(false);
    }

    public void InitByDataID(GameObject parentUI, int jewelID, int holeIndex)
    {
        _parentUI = parentUI;
        _holeIndex = holeIndex;

        _jewelItemIcon.gameObject.SetActive(true);
        // Icon display is delegated entirely to the child jewel icon component, which looks up the
        // jewel by its data ID.
        _jewelItemIcon.InitByDataID(parentUI, jewelID);

        _sprAdd.gameObject.SetActive(false);
    }

    public void InitByIID(GameObject parentUI, long jewelIdx, int holeIndex)
	{
		_parentUI	= parentUI;
		_holeIndex	= holeIndex;

        _jewelItemIcon.gameObject.SetActive(true);
        _jewelItemIcon.InitByIID(parentUI, jewelIdx);

        _sprAdd.gameObject.SetActive(false);
	}

	/// <summary>
	/// A click tells the parent which slot was pressed; a null parent makes the click do nothing.
	/// </summary>
	public void OnClick_JewelHole()
	{
		if (null == _parentUI)
			return;

		_parentUI.SendMessage("onClickJewelHole", _holeIndex, SendMessageOptions.DontRequireReceiver);
	}
}
