/// <summary>
/// Whether a character shows its costume or its mask (CharacterInfo / PresetInfo mCostumeVisable).
/// </summary>
public enum EEquipVisable
{
	UNSHOW = 0,
	SHOW = 1,
}
