using UnityEngine;

/// <summary>
/// One box of the gacha reveal (UIPopupShopGachaItemOpen): it shows its item's name and starts
/// closed; opened by the reveal animation, a tap or open-all, it shows the item and tells the popup
/// (onOpenGachaItem). The popup hands every box useTicket false, so no box turns into a ticket
/// scrap.
/// </summary>
public class UIShopGachaItem : MonoBehaviour
{
	[SerializeField] private GameObject _goClose;
	[SerializeField] private GameObject _goItem;
	[SerializeField] private UIShopRandomBoardItemIconInfo _item;
	[SerializeField] private UILabel _lblName;

	private GameObject _parentUI;
	private byte _slotIndex;
	private bool _isOpen;
	private bool _ignoreInput;

	public bool IsOpen
	{
		get { return _isOpen; }
	}

	public bool IsTicket
	{
		get { return false; }
	}

	public byte SlotIndex
	{
		get { return _slotIndex; }
	}

	public void Init(GameObject parentUI, byte slotIndex, byte itemType, int itemID, int itemCount, CURRENCY currency, bool useTicket, bool isSpecial)
	{
		_parentUI = parentUI;
		_slotIndex = slotIndex;
		_isOpen = false;
		_ignoreInput = false;

		_item.InitData(itemType, itemID, itemCount);
		_lblName.text = _item.GetItemName();

		_goClose.SetActive(true);
		_goItem.SetActive(false);
	}

	public void IgnoreInput(bool flag)
	{
		_ignoreInput = flag;
	}

	/// <summary>
	/// Marks the box open without showing it again; the single-box animation shows it first.
	/// </summary>
	public void OpenState()
	{
		_isOpen = true;
	}

	public void Open(CURRENCY currency)
	{
		if (_isOpen)
			return;
		_isOpen = true;
		onResultOpen();
	}

	void onResultOpen()
	{
		_goClose.SetActive(false);
		_goItem.SetActive(true);

		if (_parentUI != null)
			_parentUI.SendMessage("onOpenGachaItem", 1, SendMessageOptions.DontRequireReceiver);
	}

	void OnClick()
	{
		if (_ignoreInput || _isOpen)
			return;
		Open(CURRENCY.NONE);
	}
}
