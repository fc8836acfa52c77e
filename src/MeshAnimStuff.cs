/// <summary>
/// The animations a skill's mesh plays in turn: as it appears, as it moves and as it ends.
/// </summary>
[System.Serializable]
public class MeshAnimStuff
{
    public string FirstAnimName;
    public string SecondAnimName;
    public string ThirdAnimName;
}
