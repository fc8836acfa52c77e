using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The equipment pieces that a mask can give, shown beside the mask's icon: the mask's name and
/// one icon per piece (item ids); slots past the list are hidden.
/// </summary>
public class UIMaskPartsSimpleInfo : MonoBehaviour
{
	[SerializeField] private UILabel _lblMaskName = null;
	[SerializeField] private UIGameItemIconInfo[] _partIcons = null;

	public void Show(GameObject parentUI, int maskStringIndex, List<int> partItemIDs, UIGameItemIconInfo maskIcon)
	{
		gameObject.SetActive(true);
		if (maskIcon != null)
			transform.position = maskIcon.transform.position;

		_lblMaskName.text = Singleton<DataMgr>.Inst.GetStringNameData(maskStringIndex);
		for (int i = 0; i < _partIcons.Length; ++i)
		{
			bool show = partItemIDs != null && i < partItemIDs.Count;
			_partIcons[i].gameObject.SetActive(show);
			if (show)
				_partIcons[i].InitByDataID(parentUI, partItemIDs[i], false, true);
		}
	}
}
