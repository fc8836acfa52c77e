/*
 * Fills this popup's name labels from one shop package. Init looks the package up by the
 * serialized _shopPackageID, writes one label per product group entry, and returns false if the
 * package is missing.
 */
using UnityEngine;

public class UIPopupShopFirst : BasePopup
{
	[SerializeField] private int _shopPackageID;
	[SerializeField] private UILabel[] _lblNames;

	public override bool Init(params object[] paramList)
	{ 
		base.Init(paramList);
		_isFakePage = false;
		_isShowBackImage = false;

		ShopPackageData _shopPackageData = Singleton<DataMgr>.Inst.GetShopPackageData(_shopPackageID);
		if (_shopPackageData == null)
		{
			return false;
		}

		// Entry i goes to label i, so _lblNames needs at least as many labels as the package has
		// product groups.
		for (int i = 0; i < _shopPackageData.StructPRODUCTGROUP.Length; ++i)
		{
			switch (_shopPackageData.StructPRODUCTGROUP[i].ProductType)
			{
				case ProductType.Ruby:
					// "#,0" adds group separators, so an amount of 1234567 is put into this type's
					// template as 1,234,567.
					_lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102348), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
					break;
				case ProductType.Gold:
					_lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102347), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
					break;
				case ProductType.ActionPoint:
					_lblNames[i].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(102346), _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0"));
					break;
				default:
					// Any other type shows the item's name, " x" and the amount. A None entry
					// leaves its label unchanged.
					if (_shopPackageData.StructPRODUCTGROUP[i].ProductType != ProductType.None)
					{
						_lblNames[i].text = Singleton<DataMgr>.Inst.GetStringNameData(_shopPackageData.StructPRODUCTGROUP[i].Index) + " x"+ _shopPackageData.StructPRODUCTGROUP[i].Amount.ToString("#,0");
					}
					break;
			}
		}

		return true;
	}
}
