/*
 * Draws one row of the mask album list. The row shows an icon, a name, a grade progress bar, a
 * featured passive skill, and one slot per unlockable skin with its lock state and skill name.
 * Init caches the mask id and a selection callback. The six skin click handlers later report that
 * id with a star grade of 1 to 6. The skin, lock, skin icon, skill and skill value arrays are
 * indexed in parallel with the mask data's skin and skill unlock arrays, so their lengths must
 * line up.
 */
using UnityEngine;
public class UIAlbumMaskListSimpleInfo : UIScrollListBase
{
	/// <summary>
	/// Callback signature used by the skin click handlers; it receives the row's mask id and the
	/// clicked slot's star grade.
	/// </summary>
	public delegate void DelegateSelectMask(int maskId, int starGrade);

	#region SerializeField

	[SerializeField]
	private UISprite			_maskIcon			= null;
	[SerializeField]
	private UILabel				_maskName			= null;

	[SerializeField]
	private GameObject[]		_masks				= null;
	[SerializeField]
	private UISprite[]			_maskSkinIcons		= null;
	[SerializeField]
	private GameObject[]		_locks				= null;

	[SerializeField]
	private UILabel				_maskSkillName		= null;
	[SerializeField]
	private UISprite			_maskSkillIcon		= null;
	[SerializeField]
	private GameObject[]		_maskSkills			= null;
	[SerializeField]
	private UILabel[]			_maskSkillValue		= null;
	[SerializeField]
	private UIProgressBar		_maskSkillProgress	= null;

	[SerializeField]
	private UILabel				_maskSkillSimpleDesc= null;
	[SerializeField]
	private UILabel				_maskSkillDetailDesc= null;

	#endregion


	#region Private
	/// <summary>
	/// Kept from Init so the click handlers can report which mask the row shows.
	/// </summary>
	private int							_maskId						= 0;
	private DelegateSelectMask			_delegateSelectMask			= null;
	#endregion


	#region Mono

	private void OnDestroy()
	{
		_maskIcon	= null;
		_maskName	= null;
		if(_masks != null)
		{
			for(int i = 0; i < _masks.Length; ++i)
			{
				_masks[i]	= null;
			}
		}
		_masks			= null;
		if(_maskSkinIcons != null)
		{
			for(int i = 0; i < _maskSkinIcons.Length; ++i)
			{
				_maskSkinIcons[i]	= null;
			}
		}
		_maskSkinIcons	= null;
		if(_locks != null)
		{
			for(int i = 0; i < _locks.Length; ++i)
			{
				_locks[i]	= null;
			}
		}
		_locks			= null;
		
		
		_maskSkillName	= null;
		_maskSkillIcon	= null;
		if(_maskSkills != null)
		{
			for(int i = 0; i < _maskSkills.Length; ++i)
			{
				_maskSkills[i]	= null;
			}
		}
		_maskSkills			= null;
		if(_maskSkillValue != null)
		{
			for(int i = 0; i < _maskSkillValue.Length; ++i)
			{
				_maskSkillValue[i]	= null;
			}
		}
		_maskSkillValue		= null;
		_maskSkillProgress	= null;

		_maskSkillSimpleDesc= null;
		_maskSkillDetailDesc= null;
		_delegateSelectMask	= null;
	}

	#endregion


	#region Private

	#endregion


	#region Public

	public void Init(int maskId, int maxStarGrade, DelegateSelectMask delegateSelectMask)
	{
		// Any exception here, such as an index past an array's end, is logged through
		// CrashReportToolWrapper and leaves the row partly filled.
		try
		{
			_maskId	= maskId;
			_delegateSelectMask	= delegateSelectMask;

			MaskData maskData	= Singleton<DataMgr>.Inst.GetMaskData(_maskId);
			// An unknown mask id stops before any widget is touched, so the row keeps its previous
			// content.
			if(maskData == null)
			{
				return ;
			}

			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(maskData.IconName, ref _maskIcon);
			_maskName.text	= Singleton<DataMgr>.Inst.GetStringNameData(maskData.StringIndex);

			// Fraction of skin slots reached. Grade 3 with six slots gives 0.5, and a grade of 0
			// or below gives an empty bar.
			_maskSkillProgress.value	= maxStarGrade > 0 ? (float)maxStarGrade / (float)_masks.Length : 0.0f;

			PassiveSkillData passiveSkillData	= null;
			// The featured skill is the one unlocked at the reached grade. With no grade yet, or
			// no skill at that grade, it falls back to the first non-zero entry as a preview.
			if(maxStarGrade > 0 && maskData.Reward_UnlockSkill_Index[maxStarGrade - 1] > 0)
			{
				passiveSkillData	= Singleton<DataMgr>.Inst.GetPassiveSkillData(maskData.Reward_UnlockSkill_Index[maxStarGrade - 1]);
			}
			else
			{
				for(int i = 0; i < maskData.Reward_UnlockSkill_Index.Length; ++i)
				{
					if(maskData.Reward_UnlockSkill_Index[i] > 0)
					{
						passiveSkillData	= Singleton<DataMgr>.Inst.GetPassiveSkillData(maskData.Reward_UnlockSkill_Index[i]);
						break;
					}
				}

			}
			if(passiveSkillData != null)
			{
				_maskSkillName.text		= Singleton<DataMgr>.Inst.GetStringNameData(passiveSkillData.StringIndex);
				_maskSkillIcon.spriteName	= passiveSkillData.ResourceName;

				_maskSkillSimpleDesc.text		= Singleton<DataMgr>.Inst.GetStringDescData(passiveSkillData.UI_CurSkillInfo_StringIndex);
				_maskSkillDetailDesc.text		= Singleton<DataMgr>.Inst.GetStringDescData(passiveSkillData.StringIndex);

			}
			else
			{
				Debug.LogWarning("##[Warning] Not found passiveSkillData in mask");

				_maskSkillName.text		= string.Empty;
				_maskSkillSimpleDesc.text		= string.Empty;
				_maskSkillDetailDesc.text		= string.Empty;
			}

			// All slots are hidden first so only skins present in the data are shown; _maskSkills
			// must be at least as long as _masks.
			for(int i = 0; i < _masks.Length; ++i)
			{
				_masks[i].SetActive(false);
				_maskSkills[i].SetActive(false);
			}

			// A skin entry with no data leaves its slot hidden.
			for(int i = 0; i < maskData.Reward_UnlockSkin_Index.Length; ++i)
			{
				SkinItemData skinItemData	= Singleton<DataMgr>.Inst.GetSkinItemData(maskData.Reward_UnlockSkin_Index[i]);
				if(skinItemData == null)
				{
					continue;
				}
				_masks[i].gameObject.SetActive(true);

				// Only the last path segment is used as the icon name, splitting on either slash;
				// a/b\c gives c.
				string[] names	= skinItemData.ResourceName.Split(new char[]{'/', '\\'});
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SetItemIcon(names[names.Length - 1], ref _maskSkinIcons[i]);

				// The slot stays locked while the reached grade is below the skin's star level;
				// grade 2 against a level 4 skin shows the lock.
				_locks[i].SetActive(maxStarGrade < skinItemData.StarLevel);

				// Skill entry i is paired with skin entry i, so the skill array must be at least
				// as long as the skin array.
				passiveSkillData	= Singleton<DataMgr>.Inst.GetPassiveSkillData(maskData.Reward_UnlockSkill_Index[i]);
				if(passiveSkillData != null)
				{
					_maskSkills[i].gameObject.SetActive(true);
					_maskSkillValue[i].text	= Singleton<DataMgr>.Inst.GetStringNameData(passiveSkillData.UI_CurSkillInfo_StringIndex);
				}
			}

		}
		catch(System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// Each handler reports the row's mask id with its slot's fixed star grade. It does nothing
	/// until Init supplies a callback.
	/// </summary>
	public void OnClick_Skin_1()
	{
		if(_delegateSelectMask != null)
		{
			_delegateSelectMask(_maskId, 1);
		}
	}
	public void OnClick_Skin_2()
	{
		if(_delegateSelectMask != null)
		{
			_delegateSelectMask(_maskId, 2);
		}
	}
	public void OnClick_Skin_3()
	{
		if(_delegateSelectMask != null)
		{
			_delegateSelectMask(_maskId, 3);
		}
	}
	public void OnClick_Skin_4()
	{
		if(_delegateSelectMask != null)
		{
			_delegateSelectMask(_maskId, 4);
		}
	}
	public void OnClick_Skin_5()
	{
		if(_delegateSelectMask != null)
		{
			_delegateSelectMask(_maskId, 5);
		}
	}
	public void OnClick_Skin_6()
	{
		if(_delegateSelectMask != null)
		{
			_delegateSelectMask(_maskId, 6);
		}
	}

	#endregion
}
