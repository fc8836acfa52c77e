/*
 * Holds game-wide limits, patch and asset-bundle paths, and currency caps as static members, and
 * caches the device's persistent data path in PlayerPrefs on its first read.
 */
using UnityEngine;

public class GlobalConst
{
	public const int VIPMaxLevel = 13;
    public const int CharMaxLevel = 50;
	public const int MaxStarGrade = 7;
	public const int MaxSkillLevel = 3;
	public const int matDrillingToolID = 602011000;
	public const int LeradSpotID = 1301010000;

    //런처 패치 주기
    public static float DURATION_IN_BACKGROUND = 60f;

	public const string AppID = "com.example.app.android.google.global.normal";

    public static string PatchURL = "Patch/dev/";

    //번들 리스트 파일의 이름
    public const string AssetBundleListName = "AssetBundleList.json";
	
	//패치 파일을 생성 할 경로
	public const string PathPatchAssetBundles = "../../PatchAssetBundles/";
	//패치 대상 파일이 있는 폴더 명
	public const string PathResourcePatch = "Assets/Resources/";

	
	
	//리소스 파일 경로(아틀라스)
	public const string BaseAtlasPath = "UI/atlas/";

	//최대 보유 재화
	public static int GOLD_MAX = 0;
	/// <summary>
	/// These caps start at 0 and are non-const static fields, so they can be assigned at runtime.
	/// </summary>
	public static int RUBY_MAX = 0;
    public static int TOPAZ_MAX = 0;
    public static int FRIENDSHIPPOINT_MAX = 0;
	public static int TICKET_CORPSBATTLE_MAX = 0;
    public static int ACTIONPOINT_MAX = 0;
    public static int EVENT_MONEY_MAX = 0;

    public static string PersistentDataPath
    {
        get
        {
            // The empty default makes a missing key fall through to the check below.
            string persistentDataPath = PlayerPrefs.GetString("persistentDataPath", string.Empty);

            if (string.IsNullOrEmpty(persistentDataPath))
            {
                persistentDataPath = Application.persistentDataPath;
                // Once saved, later reads return this stored value, even if
                // Application.persistentDataPath changes.
                PlayerPrefs.SetString("persistentDataPath", persistentDataPath);
            }
            return persistentDataPath;
        }
    }
}
