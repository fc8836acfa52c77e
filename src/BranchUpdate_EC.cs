/// <summary>
/// Result of the region and version check, kept in BranchInfo.mStatus as a byte. UPDATE_NOT is 0,
/// the value mStatus starts with.
/// </summary>
public enum BranchUpdate_EC : byte
{
    UPDATE_NOT = 0,
    UPDATE_SKIP,
    UPDATE_STORE,
    UPDATE_LIVEQA_SERVER,
    E_FAIL_REQUEST_SERVERINFO,
    E_FAIL_REQUEST_VERSIONINFO,
    E_FAIL_DB_ERROR,
    E_FAIL_UNKNOWN_EVENT,
    BLOCK_FORCE_SHUTDOWN,
    BLOCK_UNKNOWN_REGION,
    BLOCK_UNKNOWN_ETC,
    BLOCK_OUTOFAGE,
    BLOCK_HACKING,
}
