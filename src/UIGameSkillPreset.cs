/*
 * Shows up to four saved mask-and-skill presets for the active character class behind tab toggles.
 * Init chooses the starting tab, either the one passed in or the one remembered in PlayerPrefs,
 * and calls RefreshUI. RefreshUI clears the cached preset slots, refills them from
 * NetModule.Preset_GetList and draws the selected tab through showMaksAndSkills. Tab clicks only
 * redraw from the cache. ApplyPreset pushes the tab's mask and skills into UserInfo and sends
 * Mask_Use, and OnDestroy runs it before releasing references. Nothing draws until Init has run.
 */
using UnityEngine;

public class UIGameSkillPreset : MonoBehaviour
{
	[SerializeField]
	private UIToggle[] _toggleButtons;
	
	[SerializeField]
	private UILabel _presetName;
	[SerializeField]
	private UILabel _metaInfo;
	
	[SerializeField]
	private UIGameMaskItemIconInfo _maskItemInfo;
	[SerializeField]
	private UILabel _maskName;
	[SerializeField]
	private UISprite _maskImage;
	
	[SerializeField]
	private UIGameSkillIconInfo[] _activeSkillInfos;
	[SerializeField]
	private UIGameSkillIconInfo[] _passiveSkillInfos;

	// 기본 프리셋
	private masquerade_netmodule.Res_Preset_GetList _resBaseLastUseSkillMask;
	/// <summary>
	/// Indexed by slot: entry i holds the preset whose mSaveType is i + 1. RefreshUI creates four
	/// entries.
	/// </summary>
	private CharPresetInfo[] _lastUseSkillMask;

	/// <summary>
	/// Makes RefreshUI do nothing before Init and after OnDestroy.
	/// </summary>
	private bool _initialized = false;
	/// <summary>
	/// Slot last drawn, and also the index written to PlayerPrefs.
	/// </summary>
	private short _showPresetIndex = 0;
	/// <summary>
	/// Selected tab, -1 until Init. ApplyPreset and refreshPresetCP read this value rather than
	/// _showPresetIndex.
	/// </summary>
	private short _tabIndex = -1;

	#region Public Functions

	public short CurPresetIndex
	{
		get
		{
			return _tabIndex;
		}
	}

	public int CurPresetCP
	{
		get
		{
			// Out-of-range tabs report 0 instead of indexing the slots. This includes -1 before
			// Init, where the first test short-circuits.
			if (CurPresetIndex < 0 || CurPresetIndex >= _lastUseSkillMask.Length)
			{
				return 0;
			}
			else
			{
				// Reads CharPresetInfo.CP, which recomputes after RefreshUI has reset it to -1.
				return _lastUseSkillMask[CurPresetIndex].CP;
			}
		}
	}

	/// <param name="startTabIndex">음수인 경우 PlayerPrefs에서 인덱스를 가져와 초기화한다.</param>
	public void Init(short startTabIndex = -1)
	{
		if (startTabIndex < 0)
		{
			// The key is per character class, and showMaksAndSkills writes it back, so each class
			// reopens on its last viewed tab. The default is 0.
			_tabIndex = (short)PlayerPrefs.GetInt("stage_presetindex_" + GameMgr.Inst.UserInfo.ActiveCharacterClass, 0);
		}
		else
		{
			_tabIndex = startTabIndex;
		}
		
		_initialized = true;
		RefreshUI();
	}
	#endregion // Public Functions

	void OnDestroy()
	{
        // Commits the selected tab to UserInfo and sends Mask_Use before teardown. ApplyPreset
        // returns early if RefreshUI never built the slots.
        ApplyPreset();

		for(int i=0; i < _toggleButtons.Length; i++) 		
			_toggleButtons[i] = null; 		
		_toggleButtons = null;
		
		_presetName = null;
		_metaInfo = null;
		
		_maskItemInfo = null;
		if (_maskName != null)
			_maskName = null;
		if (_maskImage != null)
			_maskImage = null;
		
		for(int i=0; i < _activeSkillInfos.Length; i++) 		
			_activeSkillInfos[i] = null; 		
		_activeSkillInfos = null; 

		for(int i=0; i < _passiveSkillInfos.Length; i++) 		
			_passiveSkillInfos[i] = null; 		
		_passiveSkillInfos = null; 
		
		_resBaseLastUseSkillMask = null; 
		_lastUseSkillMask = null; 

		_initialized = false;
	}

	public void RefreshUI()
	{
		if (!_initialized) 
			return;

		// A remembered tab past the user's preset count falls back to the first. For example, with
		// 2 presets tab 3 becomes 0.
		if (GameMgr.Inst.UserInfo.Preset_NumberofPreset - 1 < _tabIndex)
			_tabIndex = 0;

		// preset toggle
		for(int i=0; i<_toggleButtons.Length; i++) 
		{
			_toggleButtons[i].Set(_tabIndex == i);
			// Tabs beyond the user's preset count lose their collider, so they can't be clicked,
			// and are forced off.
			if (GameMgr.Inst.UserInfo.Preset_NumberofPreset <= i)
			{
				_toggleButtons[i].GetComponent<BoxCollider>().enabled = false;
				_toggleButtons[i].Set(false);
			}
		}

		if (_lastUseSkillMask == null)
		{
			// Four slots, one per OnClick_Tab handler. The array is kept and reused on later
			// refreshes.
			_lastUseSkillMask = new CharPresetInfo[4];
		}
		
		for(int i=0; i<_lastUseSkillMask.Length; i++) 
		{ 
			// Existing slots are cleared in place. CP = -1 drops the cached total so it is
			// recomputed. The fixed indices require two active and three passive skill IDs per
			// preset.
			if (_lastUseSkillMask[i] != null)
			{
				_lastUseSkillMask[i].CP = -1;
				_lastUseSkillMask[i].MaskAndSkills.mSaveType = 0;
				_lastUseSkillMask[i].MaskAndSkills.mPresetName = "";
				_lastUseSkillMask[i].MaskAndSkills.mMaskID = 0;
				_lastUseSkillMask[i].MaskAndSkills.mActiveSkillID[0] = 0;
				_lastUseSkillMask[i].MaskAndSkills.mActiveSkillID[1] = 0;
				_lastUseSkillMask[i].MaskAndSkills.mPassiveSkillID[0] = 0;
				_lastUseSkillMask[i].MaskAndSkills.mPassiveSkillID[1] = 0;
				_lastUseSkillMask[i].MaskAndSkills.mPassiveSkillID[2] = 0;
			} 
		}
		
		// A null result leaves every slot in its cleared state.
		_resBaseLastUseSkillMask = NetModule.Preset_GetList();
		if (_resBaseLastUseSkillMask != null) 
		{			
			int slotIndex = -1;
			for(int i=0; i<_resBaseLastUseSkillMask.mListLastUseSkillMask.Count; i++) 
			{
				// mSaveType is 1-based and must be 1 to 4 here. For example, mSaveType 3 fills
				// slot 2.
				slotIndex = _resBaseLastUseSkillMask.mListLastUseSkillMask[i].mSaveType - 1;
				
				if (_lastUseSkillMask[slotIndex] == null)
				{
					_lastUseSkillMask[slotIndex] = new CharPresetInfo();
				}
				_lastUseSkillMask[slotIndex].MaskAndSkills = _resBaseLastUseSkillMask.mListLastUseSkillMask[i];

				// Each saved active ID is replaced by the Data.Index of the skill UserInfo finds
				// for it, or by 0 when none is found.
				for (int j = 0; j < _lastUseSkillMask[slotIndex].MaskAndSkills.mActiveSkillID.Length; j++)
				{
					ActiveSkill_Client activeSkillClient = GameMgr.Inst.UserInfo.GetActiveSkillByID(_lastUseSkillMask[slotIndex].MaskAndSkills.mActiveSkillID[j]);
					if (activeSkillClient != null)
					{
						_lastUseSkillMask[slotIndex].MaskAndSkills.mActiveSkillID[j] = activeSkillClient.Data.Index;
					}
					else
					{
						_lastUseSkillMask[slotIndex].MaskAndSkills.mActiveSkillID[j] = 0;
					}
				}
				
				for (int j = 0; j < _lastUseSkillMask[slotIndex].MaskAndSkills.mPassiveSkillID.Length; j++)
				{
					// Passive IDs are mapped the same way through GetSupportSkillByID.
					PassiveSkill_Client supportSkillClient = GameMgr.Inst.UserInfo.GetSupportSkillByID(_lastUseSkillMask[slotIndex].MaskAndSkills.mPassiveSkillID[j], false);
					if (supportSkillClient != null)
					{
						_lastUseSkillMask[slotIndex].MaskAndSkills.mPassiveSkillID[j] = supportSkillClient.Data.Index;
					}
					else
					{
						_lastUseSkillMask[slotIndex].MaskAndSkills.mPassiveSkillID[j] = 0;
					}
				}

				MaskItem_Client maskClient = GameMgr.Inst.UserInfo.GetItemMgr().GetMaskItemByID(_lastUseSkillMask[slotIndex].MaskAndSkills.mMaskID);
				if (maskClient != null)
				{
					maskClient.CP = -1;
				}
			} 
		}

		for (int i=0; i < _lastUseSkillMask.Length; i++)
		{
			// Slots with no saved preset get an empty CharPresetInfo, so any of the four can be
			// indexed without null checks.
			if (_lastUseSkillMask[i] == null)
			{
				_lastUseSkillMask[i] = new CharPresetInfo();
			}
		}

		showMaksAndSkills(_tabIndex);
	}

	private void showMaksAndSkills(short index)
	{
		_showPresetIndex = index;
		// Saving here makes the drawn tab the one Init restores next time.
		PlayerPrefs.SetInt("stage_presetindex_" + GameMgr.Inst.UserInfo.ActiveCharacterClass, _showPresetIndex);

		_presetName.text = _lastUseSkillMask[_showPresetIndex].MaskAndSkills.mPresetName;

		MaskItem_Client maskClient = GameMgr.Inst.UserInfo.GetItemMgr().GetMaskItemByID(_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mMaskID);
		if (maskClient != null)
		{
			_maskItemInfo.Init(gameObject, maskClient, false);
			
			if (_maskName != null)
				_maskName.text = Singleton<DataMgr>.Inst.GetStringNameData(maskClient.Data.StringIndex);
			
			if (_maskImage != null)
			{
				// Star grade 0 shows the default skin. Grade n uses unlock skin n-1, so grade 2
				// reads Reward_UnlockSkin_Index[1].
				SkinItemData skData = Singleton<DataMgr>.Inst.GetSkinItemData(maskClient.StarGrade == 0 ? maskClient.Data.Default_Skin : maskClient.Data.Reward_UnlockSkin_Index[maskClient.StarGrade - 1]);
				if (skData != null)
				{
					// Only the text after the last '/' of the resource path becomes the sprite
					// name. A path without '/' is used whole, because LastIndexOf returns -1.
					GameUIMgr.Inst.SetItemIcon(skData.ResourceName.Substring(skData.ResourceName.LastIndexOf("/") + 1), ref _maskImage);
				}
				else
				{
					_maskImage.spriteName = string.Empty;
				}
			}
		}
		else
		{
			_maskItemInfo.InitEmpty();
			if (_maskName != null)
			{
				_maskName.text = string.Empty;
			}
			if (_maskImage != null)
			{
				_maskImage.spriteName = string.Empty;
			}
		}

		// One exclusivity flag is computed from the whole active ID list and passed to every
		// active icon.
		bool isExclusive = GameMgr.Inst.UserInfo.ShouldEquipActiveSkill(_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mActiveSkillID);
		for (int i = 0; i < _activeSkillInfos.Length; i++)
		{
			// Icons and IDs share index i, so the icon arrays must not be longer than the preset's
			// ID arrays.
			if (_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mActiveSkillID[i] == 0)
			{
				_activeSkillInfos[i].InitEmpty(gameObject, false, isExclusive);
			}
			else
			{
				// An icon that fails to initialize clears its ID in the cached preset, so a later
				// ApplyPreset sends 0 for that skill.
				if (_activeSkillInfos[i].InitActiveSkill(gameObject, _lastUseSkillMask[_showPresetIndex].MaskAndSkills.mActiveSkillID[i], false, isExclusive) == false)
				{
					_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mActiveSkillID[i] = 0;
				}
			}
		}
		
		isExclusive = GameMgr.Inst.UserInfo.ShouldEquipPassiveSkill(_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mPassiveSkillID);
		for (int i = 0; i < _passiveSkillInfos.Length; i++)
		{
			if (_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mPassiveSkillID[i] == 0)
			{
				_passiveSkillInfos[i].InitEmpty(gameObject, false, isExclusive);
			}
			else
			{
				if (_passiveSkillInfos[i].InitPassiveSkill(gameObject, _lastUseSkillMask[_showPresetIndex].MaskAndSkills.mPassiveSkillID[i], false, isExclusive) == false)
				{
					_lastUseSkillMask[_showPresetIndex].MaskAndSkills.mPassiveSkillID[i] = 0;
				}
			}
		}
		// refreshPresetCP reads _tabIndex, which equals index at every call shown.
		refreshPresetCP();
	}

	private void selectEquipOtherSkill()
	{
		// Passes this object and the drawn slot index to the CharPreset popup.
		LobbyMgr.Inst.OpenUIPopup(BASE_POPUP.CharPreset, new object[]{gameObject, _showPresetIndex});
	}
	
	#region Events
	public void OnClick_Tab1()
	{
		// Each tab handler ignores a click on the tab already selected and otherwise redraws from
		// the cache without refetching.
		if (_tabIndex == 0)
			return;
		
		_tabIndex = 0;
		showMaksAndSkills(_tabIndex);
	}
	
	public void OnClick_Tab2()
	{
		if (_tabIndex == 1)
			return;
		
		_tabIndex = 1;
		showMaksAndSkills(_tabIndex);
	}
	
	public void OnClick_Tab3()
	{
		if (_tabIndex == 2)
			return;
		
		_tabIndex = 2;
		showMaksAndSkills(_tabIndex);
	}
	
	public void OnClick_Tab4()
	{
		if (_tabIndex == 3)
			return;
		
		_tabIndex = 3;
		showMaksAndSkills(_tabIndex);
	}

	public void ApplyPreset()
	{
		// Skips when the game manager is gone or the slots were never built.
		if (GameMgr.Inst == null || _lastUseSkillMask == null)
		{
			return;
		}

		// UserInfo's selection is rebuilt in full: the mask first, then, after ResetSelectedSkill,
		// exactly two active and three passive IDs, zeros included.
		GameMgr.Inst.UserInfo.SelectedMaskID = _lastUseSkillMask[_tabIndex].MaskAndSkills.mMaskID;

		GameMgr.Inst.UserInfo.ResetSelectedSkill();
		GameMgr.Inst.UserInfo.AddSelectedActiveSkill(new int[]{
			_lastUseSkillMask[_tabIndex].MaskAndSkills.mActiveSkillID[0],
			_lastUseSkillMask[_tabIndex].MaskAndSkills.mActiveSkillID[1]});
		GameMgr.Inst.UserInfo.AddSelectedSupportSkill(new int[]{
			_lastUseSkillMask[_tabIndex].MaskAndSkills.mPassiveSkillID[0],
			_lastUseSkillMask[_tabIndex].MaskAndSkills.mPassiveSkillID[1],
			_lastUseSkillMask[_tabIndex].MaskAndSkills.mPassiveSkillID[2]});

		int maskId = _lastUseSkillMask[_tabIndex].MaskAndSkills.mMaskID;
		masquerade_netmodule.ResBase res = NetModule.Mask_Use(maskId);
		// Mask_Use is sent first. Local active-mask and character-slot info change only when the
		// item manager finds the mask.
		MaskItem_Client maskClient = GameMgr.Inst.UserInfo.GetItemMgr().GetMaskItemByID(maskId);
		if (maskClient != null)
		{
			GameMgr.Inst.UserInfo.GetItemMgr().ActiveMaskID = maskId;
			GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskID = maskId;
			GameMgr.Inst.UserInfo.ActiveCharacterSlot.Info.mUseMaskLevel = (byte)maskClient.StarGrade;
		}
	}
	
	public void OnClick_Preset()
	{
		// Marks the tab's mask as active before the inventory popup opens with this object.
		GameMgr.Inst.UserInfo.GetItemMgr().ActiveMaskID = _lastUseSkillMask[_tabIndex].MaskAndSkills.mMaskID;
		
		LobbyMgr.Inst.OpenUIPopup(BASE_POPUP.Inventory, new object[]{
			gameObject
		});
	}
	
	private void onChangedCharPreset()
	{
		// Rebuilds everything, refetching the preset list.
		RefreshUI();
	}
	
	#endregion // Events
	
	#region Utils
	
	private void refreshPresetCP()
	{
		// Adds thousands separators, e.g. 12345 becomes 12,345 under a comma-grouping culture.
		_metaInfo.text = _lastUseSkillMask[_tabIndex].CP.ToString("#,0");
	} 
	#endregion // Utils
}
