/// <summary>
/// Kind of a stage, read as an int into StageData.StageType; MAIN is zero.
/// </summary>
public enum STAGETYPE
{
	MAIN = 0,
	SUB,
	TUTORIAL,
}
