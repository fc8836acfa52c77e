/*
 * Renders one row of an item selection list and reports taps to a parent object. Init colors the
 * name by item type and star level. Equipment and jewels count as a single unit, while other items
 * use their stack count. Init subtracts usedCount from that count, clamping at zero; the result
 * drives the select and disabled overlays. Any exception inside Init is logged and Init returns
 * false. OnClick_Select sends onSelectItemCountSimpleInfo to the parent through SendMessage, with
 * a GameItemCountSimpleInfoArg describing the row and the item.
 */
using UnityEngine;


public class UIGameItemCountSimpleInfo : UIScrollListBase
{
	[SerializeField] private UIBaseItemIconInfo _itemIcon;
	[SerializeField] private UILabel _itemName;
	[SerializeField] private GameObject _goEquipJewel;
	[SerializeField] private UILabel _lblEnhanceLv;
	[SerializeField] private UILabel _lblMeta;
	[SerializeField] private UISprite _sprElement;
	[SerializeField] private GameObject _goEtc;
	[SerializeField] private UILabel _etcItemCount;
	[SerializeField] private GameObject _goBadge;

	[SerializeField] private UISprite _sprSelect;
	[SerializeField] private UISprite _sprDisable;

	private BaseItem_Client _itemBaseClient;
	private int _count;
	private GameObject _parentUI;
	private GameItemCountSimpleInfoArg _arg = new GameItemCountSimpleInfoArg();


	public bool Init(GameObject parentUI, BaseItem_Client itemClient, int usedCount)
	{
		try
		{
			_parentUI = parentUI;
			_itemBaseClient = itemClient;

			string colorHex = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorHexBy(_itemBaseClient.ItemType, _itemBaseClient.StarLevel);
			// A hex color prefix is added before the name, and "[-]" ends the NGUI color tag after
			// it.
			_itemName.text = Text.Str(colorHex, _itemBaseClient.Name, "[-]");

			if (_itemBaseClient.ItemType == ItemType.Equipment || _itemBaseClient.ItemType == ItemType.Jewel)
			{
				if (_goEtc != null)
					_goEtc.SetActive(false);
				if (_goEquipJewel != null)
					_goEquipJewel.SetActive(true);

				if (_itemBaseClient.ItemType == ItemType.Equipment)
					_lblEnhanceLv.text = (_itemBaseClient.EnhanceLevel > 0) ? Text.Str("+", _itemBaseClient.EnhanceLevel) : string.Empty;
				else
					_lblEnhanceLv.text = string.Empty;

				if (_sprElement != null)
				{
					if (_itemBaseClient.ItemType == ItemType.Jewel)
						_sprElement.gameObject.SetActive(true);
					else
						_sprElement.gameObject.SetActive(false);
				}

				// Equipment or a jewel counts as one, so usedCount 1 leaves 0 and shows the row as
				// disabled.
				_count = 1;
				_count -= usedCount;
				if (_count < 0)
					_count = 0;
			}
			else
			{
				if (_goEquipJewel != null)
					_goEquipJewel.SetActive(false);
				_goEtc.SetActive(true);

				// For example, 10 held with 3 used leaves 7, shown as "x 7"; 1500 remaining shows
				// a thousands separator.
				_count = _itemBaseClient.ItemCnt;
				_count -= usedCount;
				if (_count < 0)
					_count = 0;

				_etcItemCount.text = Text.Str("x ", _count.ToString("#,0"));
			}

			if (_sprSelect != null)
				_sprSelect.gameObject.SetActive(usedCount > 0);
			if (_sprDisable != null)
				_sprDisable.gameObject.SetActive(_count <= 0);

			if (_goBadge != null)
				_goBadge.SetActive(Singleton<UIBadgeMgr>.Inst.CheckNewItemIdx(itemClient.ItemIdx));

			return true;
		}
		catch (System.Exception e)
		{
			// Any failure, such as a null item or an unassigned label, ends here, and Init returns
			// false.
			CrashReportToolWrapper.LogHandledException(e);
		}

		return false;
	}


	public void OnClick_Select()
	{
		if (_count <= 0)
			return;

		// The confirm handler runs directly with YES, without showing a message box.
		onConfirmUseItem(MSGBOX_RESULT.YES);
	}


	private void onConfirmUseItem(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			if (_parentUI != null)
			{
				_arg.Index = ListItem.Index;
				_arg.ItemDataID = _itemBaseClient.ItemID;
				_arg.ItemIdx = _itemBaseClient.ItemIdx;
				// Count carries the full held count, not the remaining count after usedCount.
				_arg.Count = _itemBaseClient.ItemCnt;
				// DontRequireReceiver keeps this silent when the parent has no matching method.
				_parentUI.SendMessage("onSelectItemCountSimpleInfo", _arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}


/// <summary>
/// Holds the tapped row's list index and the item's data ID, instance index and held count.
/// </summary>
public struct GameItemCountSimpleInfoArg
{
	public int Index;
	public int ItemDataID;
	public long ItemIdx;
	public int Count;
}
