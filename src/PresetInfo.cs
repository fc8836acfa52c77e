using UnityEngine;

/// <summary>
/// What the active character wears now (UserInfo.UsingPresetInfo): the mask, the costume and
/// whether the costume is shown (EEquipVisable). It starts from the character's CharacterInfo and
/// follows the mask and costume calls.
/// </summary>
public class PresetInfo
{
	public int mMaskID;
	public int mCostumeID;
	public int mCostumeVisable;
}
