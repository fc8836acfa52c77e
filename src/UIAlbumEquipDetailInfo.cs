using UnityEngine;

/// <summary>
/// The album's panel of one equipment of a mask's slots: its icon, name and main ability.
/// </summary>
public class UIAlbumEquipDetailInfo : MonoBehaviour
{
	[SerializeField] private UIGameItemIconInfo _itemIcon = null;
	[SerializeField] private UILabel _lblName = null;
	[SerializeField] private UIGameAbilitySimpleInfo _mainAbility = null;

	public void Init(int maskId, int equipItemId)
	{
		EquipItemData equipData = Singleton<DataMgr>.Inst.GetEquipItemData(equipItemId);
		if (equipData == null)
		{
			_itemIcon.InitEmpty();
			_lblName.text = string.Empty;
			return;
		}

		_itemIcon.InitByDataID(null, equipItemId, false, false);
		_lblName.text = Singleton<DataMgr>.Inst.GetStringNameData(equipData.StringIndex);
		_mainAbility.Init(equipData.MainAbility_Type, equipData.StarGrade, equipData.MainAbility_Value_Max);
	}
}
