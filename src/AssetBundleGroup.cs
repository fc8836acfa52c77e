/// <summary>
/// Which unload a loaded bundle belongs to: Stage bundles are released when the stage ends.
/// </summary>
public enum AssetBundleGroup
{
    Normal,
    Stage,
}
