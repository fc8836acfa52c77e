/// <summary>
/// A skill object's effects as its prefab sets them: on the targets it hits, when it starts, the
/// extra effects that the skill counts on (PoisonShield: its shields, then their breaks) and its
/// mesh animations.
/// </summary>
[System.Serializable]
public class SkillFXData
{
    public FXStuff EventTargetFx;
    public FXStuff EventTargetStatusFx;
    public FXStuff FirstFX;
    public FXStuff[] ExtraFXs;
    public MeshAnimStuff MeshAnimStuff;
}
