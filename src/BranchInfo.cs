/*
 * Keeps client version, asset bundle version, CDN roots, game server address and a branch status
 * in static fields, so every caller shares one copy without an instance. The byte constants name
 * the codes for mStatus, and no constant uses 9. Until assigned, the strings are empty and the
 * numbers are 0.
 */
using UnityEngine;

public class BranchInfo
{
	public const byte BRANCH_STATUS_NONE = 0;

	public const byte BRANCH_STATUS_INTERNET_ERROR = 1;

	public const byte BRANCH_STATUS_OLD_VERSION = 2;

	public const byte BRANCH_STATUS_PARSING_ERROR = 3;

	public const byte BRANCH_STATUS_PARSING_ERROR_2 = 4;

	public const byte BRANCH_STATUS_EXIT_APP = 5;

	public const byte BRANCH_STATUS_CALL_CS1 = 6;

	public const byte BRANCH_STATUS_CALL_CS2 = 7;

	public const byte BRANCH_STATUS_CHINA_NOT_CONNECT = 8;

	public const byte BRANCH_STATUS_LIVE = 10;

	public const byte BRANCH_STATUS_REVIEW = 11;

	public const byte BRANCH_STATUS_LIVE_QA = 12;

	public const byte BRANCH_STATUS_DEV_UNITY = 13;

	/// <summary>
	/// Starts at 0, which matches BRANCH_STATUS_NONE, until something assigns it.
	/// </summary>
	public static byte mStatus;

	public static string mClientVersion = string.Empty;

	public static int mAssetBundleVersion;

	public static string mCDN_URL_ROOT = string.Empty;

	public static string mCDN_URL = string.Empty;

	public static int mGameServerPort;

	public static string ISZSN = string.Empty;

	public static string mGameServerIP = string.Empty;
}
