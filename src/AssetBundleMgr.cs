/*
 * Loads Unity asset bundles from the persistent data path by name, resolving each name through
 * ListABInfo and loading its dependencies first through the same entry point. Each loaded bundle
 * is cached in one of four dictionaries chosen by its name and group, so a repeat request returns
 * the cached bundle without touching disk. The static LoadAsset helpers ask the singleton for a
 * bundle, pull one asset from it and fall back to Resources.Load. Unloading runs through
 * UnloadAssetBundleInternal, which only touches ListLoadedABInfo, so font and out-game atlas
 * bundles are never released here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// Manifest entry; Dependencies may be null, and both the load and unload paths check for that
/// before iterating.
/// </summary>
public class AssetBundleInfo
{
	public string Path = string.Empty;
	public string Hash;
	public long SizeData;
	public List<string> Dependencies;

	public AssetBundleInfo(string path, string hash, long sizedata, List<string> dependencies)
	{
		Path = path;
		Hash = hash;
		
		SizeData = sizedata;
		Dependencies = dependencies;
	}
}

public class AssetBundleMgr : Singleton<AssetBundleMgr>
{
	/// <summary>
	/// Searched by exact, case-sensitive Path; a bundle absent from this list is never loaded, even
	/// if its file exists.
	/// </summary>
	public List<AssetBundleInfo> ListABInfo = new List<AssetBundleInfo>();
	public Dictionary<string, AssetBundle> ListLoadedABInfo = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Names currently on the recursive load stack; finding a name here makes LoadAssetBundle
	/// return null, which ends cycles such as A needing B needing A.
	/// </summary>
	private List<string> _listLoadingABInfo = new List<string>();
	/// <summary>
	/// Non-font, non-atlas bundles loaded with the Stage group, which UnloadAllInStage releases
	/// together.
	/// </summary>
	private List<string> _listABInStage = new List<string>();

	private Dictionary<string, AssetBundle> _listFontAB = new Dictionary<string, AssetBundle>();
	private Dictionary<string, AssetBundle> _atlasAssetBundleFormOutgame = new Dictionary<string, AssetBundle>();
	private Dictionary<string, AssetBundle> _atlasAssetBundleFormIngame = new Dictionary<string, AssetBundle>();

    public AssetBundle LoadAssetBundleInStage(string assetBundleName)
    {
        return LoadAssetBundle(assetBundleName, AssetBundleGroup.Stage);
    }

	/// <summary>
	/// Returns null when the name is not in the manifest, its file is absent, or it is already
	/// being loaded. Dependencies load first with the same group and loadAB. Example: if A depends
	/// on B, A is marked as loading, B is loaded, then A is loaded and the mark is cleared, even
	/// when A's load returned null.
	/// </summary>
	public AssetBundle LoadAssetBundle(string assetBundleName, AssetBundleGroup abGroup = AssetBundleGroup.Normal, bool loadAB = false)
	{
		int foundIdx = ListABInfo.FindIndex(info => info.Path.Equals(assetBundleName));
		if (foundIdx == -1)
		{
			return null;
		}

		if (!File.Exists(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName))
		{
			return null;
		}

		int findIdx = _listLoadingABInfo.FindIndex(abName => abName.Equals(assetBundleName));
		if (findIdx != -1)
		{
			return null;
		}
		_listLoadingABInfo.Add(assetBundleName); // Checking loop reference assetbundle

		if (ListABInfo[foundIdx].Dependencies != null)
		{
			LoadDependencies(ListABInfo[foundIdx].Dependencies, abGroup, loadAB);
		}

		AssetBundle ab = LoadAssetBundleInternal(assetBundleName, ListABInfo[foundIdx].Hash, abGroup, loadAB);
		_listLoadingABInfo.Remove(assetBundleName);

		return ab;
	}

	/// <summary>
	/// Each dependency recurses through LoadAssetBundle; the individual results are discarded and
	/// true is returned in every case.
	/// </summary>
	public bool LoadDependencies(List<string> dependencies, AssetBundleGroup abGroup = AssetBundleGroup.Normal, bool loadAB = false)
	{
		for (int i = 0; i < dependencies.Count; ++i)
		{
			LoadAssetBundle(dependencies[i], abGroup, loadAB);
		}
		return true;
	}

    /// <summary>
    /// Checks the four caches in a fixed order and returns the first live hit. A key whose bundle
    /// compares equal to null under Unity's object equality is removed so the bundle is reloaded
    /// below. On a miss, the name picks the cache, and "font" is tested before "ui/atlas/", so
    /// "ui/atlas/fonticons" lands in the font cache.
    /// </summary>
    public AssetBundle LoadAssetBundleInternal(string assetBundleName, string hash, AssetBundleGroup abGroup = AssetBundleGroup.Normal, bool loadAB = false)
    {
        AssetBundle aBInfo = null;
		ListLoadedABInfo.TryGetValue(assetBundleName, out aBInfo);
		if (aBInfo != null)
			return aBInfo;
		ListLoadedABInfo.Remove(assetBundleName);

		_atlasAssetBundleFormOutgame.TryGetValue(assetBundleName, out aBInfo);
		if (aBInfo != null)
			return aBInfo;
		_atlasAssetBundleFormOutgame.Remove(assetBundleName);

		_atlasAssetBundleFormIngame.TryGetValue(assetBundleName, out aBInfo);
		if (aBInfo != null)
			return aBInfo;
		_atlasAssetBundleFormIngame.Remove(assetBundleName);

		_listFontAB.TryGetValue(assetBundleName, out aBInfo);
		if (aBInfo != null)
			return aBInfo;
		_listFontAB.Remove(assetBundleName);

		if (assetBundleName.Contains("font"))
		{
			aBInfo = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
			if (aBInfo == null)
			{
                return null;
			}
			_listFontAB.Add(assetBundleName, aBInfo);
		}
		else if (assetBundleName.Contains("ui/atlas/"))
        {
            // Normal goes to the out-game atlas cache; every other group goes to the in-game one.
            if(abGroup == AssetBundleGroup.Normal)
            {
                aBInfo = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
                if (aBInfo == null)
                {
                    return null;
                }
                _atlasAssetBundleFormOutgame.Add(assetBundleName, aBInfo);
            }
            else
            {
                aBInfo = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
                if (aBInfo == null)
                {
                    return null;
                }
                _atlasAssetBundleFormIngame.Add(assetBundleName, aBInfo);
            }
        }
		else
		{
			AssetBundle newAssetBundle = AssetBundle.LoadFromFile(GlobalConst.PersistentDataPath + "/assetbundles/" + assetBundleName);
            if (newAssetBundle == null)
            {
                return null;
            }

            // loadAB takes effect only on this branch; font and atlas bundles are never preloaded.
            if (loadAB)
                newAssetBundle.LoadAllAssets();
            ListLoadedABInfo[assetBundleName] = newAssetBundle;
            AssetBundleGroup tempGroup = abGroup;
            switch (tempGroup)
            {
                case AssetBundleGroup.Stage:
                    _listABInStage.Add(assetBundleName);
                    break;
            }

            return newAssetBundle;
        }
		return aBInfo;
	}

	/// <summary>
	/// Example: "UI/Popup" requests the bundle "assets/resources/ui/popup" after lower-casing and
	/// the asset "Assets/Resources/UI/Popup.prefab". The bundle is unloaded if that asset is not
	/// returned.
	/// </summary>
	public static T LoadAssetUI<T>(string resourceName, string extension = ".prefab") where T : UnityEngine.Object
	{
		return LoadAsset<T>("assets/resources/" + resourceName, resourceName, extension, true);
	}

    public static T LoadAssetInStage<T>(string assetbundleName, string resourceName, string extension = ".prefab") where T : UnityEngine.Object
    {
        return LoadAsset<T>(assetbundleName, resourceName, extension, false, AssetBundleGroup.Stage);
    }

    /// <summary>
    /// When the loaded object is not a T, but T derives from Component and the object is a
    /// GameObject, its T component is returned instead. A missing bundle or asset falls back to
    /// Resources.Load, and any exception is reported and yields null.
    /// </summary>
    public static T LoadAsset<T>(string assetbundleName, string resourceName, string extension = ".prefab", bool unloadAB = false, AssetBundleGroup abGroup = AssetBundleGroup.Normal) where T : UnityEngine.Object
	{
		try
		{
			string goName = assetbundleName.ToLower();

			UnityEngine.AssetBundle ab = Singleton<AssetBundleMgr>.Inst.LoadAssetBundle(goName, abGroup);
			if (ab != null)
			{
				string filepath = "Assets/Resources/" + resourceName + extension;
				Object o = ab.LoadAsset(filepath);
				if (o != null)
				{
					T ret = o as T;
					if (ret != null)
					{
						return ret;
					}
					else if (typeof(T).IsSubclassOf(typeof(Component)) && o.GetType() == typeof(GameObject))
					{
						GameObject go = o as GameObject;
						return go.GetComponent(typeof(T)) as T;
					}
				}

				// Reached only when no asset was returned from the bundle, so a found asset keeps
				// its bundle loaded.
				if (unloadAB)
                {
					Singleton<AssetBundleMgr>.Inst.UnloadAssetBundle(goName);
                }


			}
			return Resources.Load<T>(resourceName);
		}
		catch (System.Exception ex)
		{
			CrashReportToolWrapper.LogHandledException(ex);
			return null;
		}
	}

	/// <summary>
	/// Unloads the bundle, then only its direct dependencies. There is no reference count, so a
	/// dependency shared with another loaded bundle is unloaded too.
	/// </summary>
	public void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects = false)
	{
		int foundIdx = ListABInfo.FindIndex(ab => ab.Path.Equals(assetBundleName));
		if (foundIdx == -1)
		{
			return;
		}
		UnloadAssetBundleInternal(assetBundleName, unloadAllLoadedObjects);

		if (ListABInfo[foundIdx].Dependencies != null)
		{
			UnloadDependencies(ListABInfo[foundIdx].Dependencies, unloadAllLoadedObjects);
		}
	}

	public void UnloadDependencies(List<string> dependencies, bool unloadAllLoadedObjects)
	{
		for (int i = 0; i < dependencies.Count; ++i)
		{
			UnloadAssetBundleInternal(dependencies[i], unloadAllLoadedObjects);
		}
	}

	/// <summary>
	/// Names not in ListLoadedABInfo, including every font and atlas bundle, return without effect.
	/// </summary>
	public void UnloadAssetBundleInternal(string assetBundleName, bool unloadAllLoadedObjects)
	{
		AssetBundle aBInfo = null;
		ListLoadedABInfo.TryGetValue(assetBundleName, out aBInfo);
		if (aBInfo == null)
		{
			return;
		}
		aBInfo.Unload(unloadAllLoadedObjects);
		aBInfo = null;
		ListLoadedABInfo.Remove(assetBundleName);
	}

	public void UnloadAll(bool unloadAllLoadedObjects = false)
	{
		foreach (var abinfo in ListLoadedABInfo)
		{
			if (abinfo.Value != null)
			{
				abinfo.Value.Unload(unloadAllLoadedObjects);
			}
		}
		// The font and atlas caches are left as they are. The stage list is cleared along with the
		// loaded bundles.
		ListLoadedABInfo.Clear();
		_listABInStage.Clear();
	}

    /// <summary>
    /// In-game atlases are released first, then each stage-recorded name; UnloadAssetBundleInternal
    /// skips any name that was already unloaded on its own.
    /// </summary>
    public void UnloadAllInStage(bool unloadAllLoadedObjects = false)
    {
        foreach (var abinfo in _atlasAssetBundleFormIngame)
        {
            if (abinfo.Value != null)
            {
                abinfo.Value.Unload(unloadAllLoadedObjects);
            }
        }
        _atlasAssetBundleFormIngame.Clear();

        for (int i = 0; i < _listABInStage.Count; i++)
            UnloadAssetBundleInternal(_listABInStage[i], unloadAllLoadedObjects);

        _listABInStage.Clear();
    }

}
