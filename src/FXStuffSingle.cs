/// <summary>
/// An effect of one particle and one sound, set up in a prefab.
/// </summary>
[System.Serializable]
public class FXStuffSingle
{
    public ParticleStuff Fx;
    public SoundStuff Snd;
}
