/// <summary>
/// This build's version, matched against the version list the CDN serves.
/// </summary>
public static class CurrentBundleVersion
{
    public const string BundleVersion = "1.0.0";
    public const int SvnRevision = 1;
}
