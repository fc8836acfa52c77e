/*
 * One card in the random box result view. It starts closed; a click or an Open call plays a normal
 * or rare effect, shows the item after a fixed delay, and when the effect ends marks the card
 * opened and sends the parent "onOpenRandomBox". When tickets are in use, each later click toggles
 * the card between showing its item and a ticket scrap, telling the parent which way it went.
 * _state holds the stage: 0 closed, 1 opened, 2 ticket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using VelraRia;


public class UIShopRandomBoxItem : MonoBehaviour
{
    #region UI

    [SerializeField] private GameObject _goClose;

    [SerializeField] private NSUIEffect _effOpenNormal;
    [SerializeField] private NSUIEffect _effOpenRare;

    [SerializeField] private GameObject _goItem;
    [SerializeField] private UIShopRandomBoardItemIconInfo _item;
    [SerializeField] private UILabel _lblName;

    [SerializeField] private GameObject _goTicket;

    [SerializeField] private GameObject _goChange;

    #endregion // UI
    
    /// <summary>
    /// Delay before the item shows, timed separately from the open effect.
    /// </summary>
    [SerializeField] private float _openDelayTime = 0.5f;


    #region members..
    private int _state;     //0 : close 1 : opened 2 : ticket;

    private byte _slotIndex;
    private byte _itemType;
    private int _itemID;
    private int _itemCount;
    /// <summary>
    /// Passed to Open as the effect type when the card is clicked, so a value of 1 plays the rare
    /// effect.
    /// </summary>
    private byte _moneyType = 1;

    /// <summary>
    /// When false, clicks on an opened card do nothing.
    /// </summary>
    private bool _useTicket = true;
    #endregion

    private GameObject _parentUI;

    /// <summary>
    /// True from the start of Open until the effect finishes; blocks further opens and clicks.
    /// </summary>
    private bool _isShowingEffect;
    /// <summary>
    /// Set by the parent through IgnoreInput to block clicks without changing state.
    /// </summary>
    private bool _ignoreInput;

    private BoxCollider _boxCollider;



    #region getter..

    public bool IsOpen
    {
        // True for both the opened and ticket states.
        get { return (_state == 0x00) ? false : true; }
    }

    public bool IsTicket
    {
        get { return (_state == 0x02) ? true : false; }
    }

    public byte SlotIndex
    {
        get { return _slotIndex; }
    }

    #endregion // getter..

    private void OnDestroy()
    {
        _goClose = null;

        _effOpenNormal = null;
        _effOpenRare = null;

        _goItem = null;

        _item = null;
        _lblName = null;

        _goTicket = null;

        _goChange = null;

        _parentUI = null;

        _boxCollider = null;
    }

    /// <summary>
    /// Resets the card to closed with effects stopped and the item hidden; the swap control shows
    /// only when tickets are allowed.
    /// </summary>
    public void Init(GameObject parentUI, byte slotIndex, byte itemType, int itemID, int itemCount, byte moneyType, bool useTicket = true)
    {
        _parentUI	= parentUI;
        _slotIndex	= slotIndex;
        _itemType	= itemType;
        _itemID	= itemID;
        _itemCount	= itemCount;

        _moneyType	= moneyType;
        _useTicket	= useTicket;

        // Open clears _isShowingEffect when its effect ends, but Init does not reset it.
        _state = 0x00; _ignoreInput = false;

        _boxCollider = GetComponent<BoxCollider>();

        _item.InitData(_itemType, _itemID, _itemCount);
        _lblName.text = _item.GetItemName();

        _goClose.SetActive(true);
        if (_effOpenNormal != null)
        {
            _effOpenNormal.Stop();
        }
        if (_effOpenRare != null)
        {
            _effOpenRare.Stop();
        }
        _goItem.SetActive(false);

        _goTicket.SetActive(false);

        if (_goChange != null)
        {
            _goChange.SetActive(useTicket);
        }
    }

    public void IgnoreInput(bool flag = true)
    {
        _ignoreInput = flag;
    }

    /// <summary>
    /// Type 1 plays the rare effect and any other type the normal one; if the chosen effect is
    /// unassigned, onResultOpen runs at once.
    /// </summary>
    public void Open(byte type)
    {
        if (_isShowingEffect == true)
        {
            return;
        }
        _isShowingEffect = true;

        // The collider stays off until onResultOpen, so clicks cannot land during the effect.
        _boxCollider.enabled = false;
        StartCoroutine(processOpen(_openDelayTime));
        if (_effOpenNormal != null && type != 1)
        {
            _effOpenNormal.Play(onResultOpen);
        }
        else if (_effOpenRare != null && type == 1)
        {
            _effOpenRare.Play(onResultOpen);
        }
        else
        {
            onResultOpen();
        }
    }

    /// <summary>
    /// Swaps the closed cover for the item after waitTime seconds.
    /// </summary>
    private IEnumerator processOpen(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        _goClose.SetActive(false);
        _goItem.SetActive(true);
        _goTicket.SetActive(false);
    }

    /// <summary>
    /// Called when the effect completes, or directly in Open; marks the card opened, notifies the
    /// parent and turns input back on.
    /// </summary>
    private void onResultOpen()
    {
        _state = 0x01;

        if (_parentUI != null)
        {
            _parentUI.SendMessage("onOpenRandomBox", 1, SendMessageOptions.DontRequireReceiver);
        }

        _isShowingEffect = false;
        _boxCollider.enabled = true;
    }

    /// <summary>
    /// A closed card opens; an opened card converts to a ticket scrap; a ticket card converts back
    /// to its item.
    /// </summary>
    private void OnClick()
    {
        if (_isShowingEffect == true || _ignoreInput == true)
        {
            return;
        }

        if (_state == 0x00)
        {
            Open(_moneyType);
        }
        else
        {
            if (_useTicket == false)
            {
                return;
            }

            if (_state == 0x01)
            {
                UIPopupShopRandomBoxOpen popup = _parentUI.GetComponent<UIPopupShopRandomBoxOpen>();
                if (popup != null)
                {
                    // Counts scraps held, scraps pending in the popup and this card, divided by
                    // the scraps per ticket; e.g. 18 + 1 + 1 = 20 over 10 gives 2, which is
                    // refused only if it exceeds the ticket cap. The check is skipped when the
                    // parent has no popup component.
                    float freeTicketScrap = (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GachaTicketScrapCount + popup.TicketScrapCount + 1) / Singleton<DataMgr>.Inst.GetFormulaValue(Formula.ScrapofTicket_Max);

                    if (freeTicketScrap > Singleton<DataMgr>.Inst.GetFormulaValue(Formula.EventGachaTicket_Max))
                    {
                        ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(102319, MODAL_TYPE.OK);
                        return;
                    }
                }


                // Only reached when the cap check passes or no popup is found.
                _goItem.SetActive(false);
                _goTicket.SetActive(true);
                _state = 0x02;

                if(_parentUI != null)
                {
                    _parentUI.SendMessage("onChangeToTicketScrap", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                // Ticket state turns back into the item, and the parent is told to undo the scrap.
                _goItem.SetActive(true);
                _goTicket.SetActive(false);
                _state = 0x01;

                if (_parentUI != null)
                {
                    _parentUI.SendMessage("onChangeToItem", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
