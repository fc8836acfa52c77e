/*
 * Costume browser popup for the active character class, with three tabs (EVENT, MASK, NORMAL).
 * Each tab is shown in pages of _mannequinCount mannequins, and each mannequin has its own
 * render-texture camera object. Init and onRefreshUI rebuild everything in the same order: fetch
 * the owned costumes from the server, sort the current tab, fill the mannequins, update the owned
 * count and show or hide the paging buttons. Costume_Client pairs static costume data with the
 * server's ownership info, which is null for costumes not owned. The tab handlers reset the page
 * to zero, and exit hides the cameras and notifies other lobby screens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using masquerade;
using masquerade_netmodule;

using EG;
public class UIPopUpCostume : BasePopup
{
	[SerializeField]
    Costum_Item[] _arrCostumItem = null;

	[SerializeField]
    UIToggle[] _toggleButtons = null;

	[SerializeField]
	GameObject _btnNextCostume = null;

	[SerializeField]
	GameObject _btnPrevCostume = null;

	[SerializeField]
	UILabel _lbHaveCostumNum = null;

	/// <summary>
	/// One camera object per mannequin slot, loaded lazily and indexed by slot rather than by list
	/// position.
	/// </summary>
	[SerializeField]
	GameObject[] _goCameraRenderTexture = null;

	/// <summary>
	/// Mannequins per page; it is used as an index bound into _arrCostumItem and
	/// _goCameraRenderTexture, so neither may be shorter.
	/// </summary>
	[SerializeField]
	int _mannequinCount = 0;

	Dictionary<COSTUMETYPE, List<Costume_Client>> _dicCostumeClient = null;
	COSTUMETYPE _selectType = COSTUMETYPE.EVENT;

	/// <summary>
	/// Zero-based page within the current tab's list.
	/// </summary>
	int _selectPage = 0;
	int _haveCostumCount = 0;

    private void OnDestroy()
    {
        _dicCostumeClient = null;
        for(int i = 0; i < _goCameraRenderTexture.Length; i++)
        {
            _goCameraRenderTexture[i] = null;
        }
        for(int j = 0; j < _arrCostumItem.Length; j++)
        {
            _arrCostumItem[j] = null;
        }

        _arrCostumItem = null;
        _goCameraRenderTexture = null;
    }

    //==========================================================================================
    // Method
    //==========================================================================================
    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        SetCostumData();
        SortCostume();
        SetCostumItem();
        SetCostumeCount();
        SetCostumeMove();

        return true;
    }

	public void onRefreshUI(COSTUMETYPE type)
	{
		if(_selectType != type)
		{
			_selectType = type;
		}

        SetCostumData();
        SortCostume();
        SetCostumItem();
		//가지고 잇는 코스튬 표시
		RefreshCostumItem();
		SetCostumeCount();
        SetCostumeMove();
	}

	void SetCostumeCount()
	{
		_haveCostumCount = 0;

		// An entry counts as owned when the server returned info for it.
		for(int i = 0; i < _dicCostumeClient[_selectType].Count; i++)
		{
			if(_dicCostumeClient[_selectType][i].info != null)
			{
                _haveCostumCount++;
			}
		}

		// For 2 owned out of 5 listed, the label is built from 2, "/" and 5.
		_lbHaveCostumNum.text = Text.Str(_haveCostumCount, "/", _dicCostumeClient[_selectType].Count);
	}

    void SetCostumData()
    {
        // On a null or failed response the previous dictionary is kept, or empty lists are used on
        // the first call, and later steps index it directly.
        if(_dicCostumeClient == null)
        {
            _dicCostumeClient = new Dictionary<COSTUMETYPE, List<Costume_Client>>();
            _dicCostumeClient.Add(COSTUMETYPE.EVENT, new List<Costume_Client>());
            _dicCostumeClient.Add(COSTUMETYPE.MASK, new List<Costume_Client>());
            _dicCostumeClient.Add(COSTUMETYPE.NORMAL, new List<Costume_Client>());
        }

        Res_Costume_GetList res = NetModule.General_Costume_GetList();

        if(res == null)
        {
            return;
        }

        if(res.mResult != (int)ResultCode.SUCCESS)
        {
            return;
        }

        List<CostumeInfo> _infoList = res.mCostumeList;
        List<CostumeData> dataList = Singleton<DataMgr>.Inst.GetCostumeDataListSelectClass(ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterClass);
        List<MaskItem_Client> _maskList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetMaskItemList();
        

        // A successful response replaces the whole dictionary, so entries from earlier calls are
        // dropped.
        _dicCostumeClient = new Dictionary<COSTUMETYPE, List<Costume_Client>>();
        _dicCostumeClient.Add(COSTUMETYPE.EVENT, new List<Costume_Client>());
        _dicCostumeClient.Add(COSTUMETYPE.MASK, new List<Costume_Client>());
        _dicCostumeClient.Add(COSTUMETYPE.NORMAL, new List<Costume_Client>());

        for(int i = 0; i < dataList.Count; i++)
        {
            Costume_Client temp = new Costume_Client();
            temp.data = dataList[i];
            // Find yields null when the server list has no matching costume ID, which marks the
            // costume as not owned.
            temp.info = _infoList.Find(delegate(CostumeInfo data)
                {
                    return data.mCostumeID == dataList[i].Index;
                }
            );

            // Costumes of any other type are not placed in any tab.
            switch(dataList[i].Type)
            {
                case COSTUMETYPE.EVENT:
                    _dicCostumeClient[COSTUMETYPE.EVENT].Add(temp);
                    break;
                case COSTUMETYPE.MASK:
                    _dicCostumeClient[COSTUMETYPE.MASK].Add(temp);
                    break;
                case COSTUMETYPE.NORMAL:
                    _dicCostumeClient[COSTUMETYPE.NORMAL].Add(temp);
                    break;
            }
        }
    }

    void SetCostumItem()
    {
        // Fills slots from list index 0, whatever _selectPage is; onRefreshUI then calls
        // RefreshCostumItem to apply the page.
        for(int i = 0; i < _mannequinCount; i++)
        {
            if(_goCameraRenderTexture[i] == null)
            {
                _goCameraRenderTexture[i] = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCameraRenderTextureForCostume();
            }
            _goCameraRenderTexture[i].SetActive(true);
            _goCameraRenderTexture[i].transform.position = Vector3.zero;
            // Each camera gets its own x position so the mannequins do not overlap, e.g. slot 2
            // goes to x = 30 + 10·2 = 50.
            _goCameraRenderTexture[i].transform.position = new Vector3(30 + (10*i), 0, 0);
            
            // When the tab has fewer entries than slots, the first empty slot is hidden and the
            // method returns, leaving later slots as they were.
            if(i >= _dicCostumeClient[_selectType].Count || _dicCostumeClient[_selectType][i] == null)
            {
                _arrCostumItem[i].gameObject.SetActive(false);
                return;
            }

            _arrCostumItem[i].gameObject.SetActive(true);
            _arrCostumItem[i].Setup(_goCameraRenderTexture[i] ,_dicCostumeClient[_selectType][i], this);

        }
    }

	
	/// <summary>
	/// Only the current tab is sorted: in-use costumes (mUse == 1) first, then ascending
	/// ProductRank, then ascending Index.
	/// </summary>
	public void SortCostume()
	{
		_dicCostumeClient[_selectType].Sort(
            delegate(Costume_Client a, Costume_Client b)
            {
                if(a == b)
                {
                    return 0;
                }

                if(a.info != null && a.info.mUse == 1)
                    return -1;

                if(b.info != null && b.info.mUse == 1)
                    return 1;

                if(a.data.ProductRank > b.data.ProductRank)
                {
                    return 1;
                }
                else if(a.data.ProductRank < b.data.ProductRank)
                {
                    return -1;
                }
                else if(a.data.ProductRank == b.data.ProductRank)
                {
                    return a.data.Index.CompareTo(b.data.Index);
                }

                return -1;
            }
        );
	}

	void SetCostumeMove()
	{
		// Paging buttons appear only when the tab holds more than 3 costumes.
		if(_dicCostumeClient[_selectType].Count <= 3)
		{
			_btnNextCostume.SetActive(false);
			_btnPrevCostume.SetActive(false);
		}
		else
		{
			_btnNextCostume.SetActive(true);
			_btnPrevCostume.SetActive(true);
		}
	}
    /// <summary>
    /// Hides every slot, then shows the page's entries; list index i goes to slot i −
    /// _selectPage·_mannequinCount.
    /// </summary>
    public void RefreshCostumItem()
    {
        for(int i = 0; i < _mannequinCount; i++)
        {
            _arrCostumItem[i].gameObject.SetActive(false);
        }

        // With 3 per page and page 1, entries 3, 4 and 5 fill slots 0, 1 and 2.
        for(int i = (_selectPage * _mannequinCount); i < _dicCostumeClient[_selectType].Count; i++)
        {
            if(i - (_selectPage * _mannequinCount) >= _mannequinCount)
            {
                break;
            }

            if(_goCameraRenderTexture[i - (_selectPage * _mannequinCount)] == null)
            {
		        _goCameraRenderTexture[i - (_selectPage * _mannequinCount)] = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadCameraRenderTexture();
            }
			_goCameraRenderTexture[i - (_selectPage * _mannequinCount)].transform.position = Vector3.zero;
			// The x offset here uses the list index, so entry 3 is placed at x = 60.
			_goCameraRenderTexture[i - (_selectPage * _mannequinCount)].transform.position = new Vector3(30 + (10*i), 0, 0);

            if(_dicCostumeClient[_selectType][i] == null)
            {
                _arrCostumItem[i - (_selectPage * _mannequinCount)].gameObject.SetActive(false);
                return;
            }

            _arrCostumItem[i - (_selectPage * _mannequinCount)].gameObject.SetActive(true);
            _arrCostumItem[i - (_selectPage * _mannequinCount)].RefreshCostumeItem(_dicCostumeClient[_selectType][i]);
        }

    }

//==========================================================================================
// Event
//==========================================================================================
	public void OnClick_Next()
    {
        // Advances and wraps to page 0 after the last page: with 7 entries and 3 per page, the
        // pages go 0 → 1 → 2 → 0.
        if(_dicCostumeClient[_selectType].Count/3 > _selectPage + 1)
            _selectPage += 1;
        else if((_dicCostumeClient[_selectType].Count%_mannequinCount > 0) && (_dicCostumeClient[_selectType].Count/_mannequinCount == (_selectPage + 1)))
            _selectPage += 1;
        else
            _selectPage = 0;

        RefreshCostumItem();
    }

    public void OnClick_Prev()
    {
        // From page 0 it wraps to the last page: 7 entries and 3 per page give page 2, and 6
        // entries give page 1.
        if(_selectPage <= 0)
        {
            if(_dicCostumeClient[_selectType].Count % _mannequinCount > 0)
                _selectPage = _dicCostumeClient[_selectType].Count / _mannequinCount;
            else
                _selectPage = (_dicCostumeClient[_selectType].Count / _mannequinCount) -1;
        }
        else
            _selectPage -= 1;

        RefreshCostumItem();
    }

    /// <summary>
    /// Only stores the page; nothing is redrawn until the next refresh.
    /// </summary>
    public void SetSelectPage(int page)
    {
        _selectPage = page;
    }

	public void OnClickEvent()
	{
		// Toggle order is 0 EVENT, 1 NORMAL, 2 MASK, matching these three handlers.
		_toggleButtons[0].value = true;
		_selectPage = 0;
		onRefreshUI(COSTUMETYPE.EVENT);
	}

	public void OnClickNormal()
	{
		_toggleButtons[1].value = true;
		_selectPage = 0;
		onRefreshUI(COSTUMETYPE.NORMAL);
	}

	public void OnClickMask()
	{
		_toggleButtons[2].value = true;
		_selectPage = 0;
		onRefreshUI(COSTUMETYPE.MASK);
	}

	public override void OnClick_Exit()
	{
        // Indexes every camera slot directly, so each one must have been loaded before exit.
        for(int i = 0; i < _goCameraRenderTexture.Length; i++)
        {
            _goCameraRenderTexture[i].SetActive(false);
        }
        // Other lobby screens are told to restore their character and mask mannequins before the
        // popup closes.
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage("UICity","showMyCharacters", null);
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "refreshMaskMannequin", null);
        MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPopup("UIPopupMask", "SetCostumeVisableButton", null);

        base.OnClick_Exit();
	}
}

/// <summary>
/// info is null when the player does not own the costume; data is the static definition.
/// </summary>
public class Costume_Client
{
    public CostumeData data;
    public masquerade_netmodule.CostumeInfo info;
    public Costume_Client()
    {
        data = null;
        info = null;
    }
}
