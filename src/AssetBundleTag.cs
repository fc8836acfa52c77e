/// <summary>
/// Tags made from bundle names (GlobalFunction.MakeAssetBundleTag); none for a name with no tag.
/// </summary>
public enum AssetBundleTag
{
    none,
}
