/// <summary>
/// An effect set up in a prefab: the particles and sounds it plays.
/// </summary>
[System.Serializable]
public class FXStuff
{
    public ParticleStuff[] Fx;
    public SoundStuff[] Snd;
}
