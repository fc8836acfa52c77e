/// <summary>
/// An effect sound, by its name under the effect sounds.
/// </summary>
[System.Serializable]
public class SoundStuff
{
    public string SoundName;
}
