/*
 * Downloads the bundle list, then each bundle in list order, and saves each under the persistent
 * data path. StartPatch stores the owner and callbacks and starts processPatch. processPatch
 * deserializes the list and gives it to AssetBundleMgr before any bundle is fetched. A failed
 * request shows a message box and ends the coroutine; OK calls onRetry, which starts over from the
 * list. EndPatch stops the run and clears the stored state.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Downloads the bundle list (GlobalConst.AssetBundleListName) from the CDN (GlobalConst.PatchURL),
/// registers its bundles with AssetBundleMgr and downloads each into the bundle folder, where
/// DataMgr reads the game data, reporting each file's progress to the title screen.
/// </summary>
public class PatchMgr : MonoBehaviourSingleton<PatchMgr>
{

    private DelegatePatchProcess _onProgress;
    private DefaultDelegate _onComplete;
    private GameObject _owner;


    /// <summary>
    /// The callbacks are stored before the coroutine starts because processPatch calls them across
    /// later frames.
    /// </summary>
    public void StartPatch(GameObject owner, DelegatePatchProcess onProgress, DefaultDelegate onComplete)
    {
        _owner = owner;
        _onProgress = onProgress;
        _onComplete = onComplete;
        StartCoroutine(processPatch());
    }

    public void EndPatch()
    {
        // Coroutines stop before the callbacks are cleared, so a pending download never reaches a
        // null callback.
        StopAllCoroutines();
        _owner = null;
        _onProgress = null;
        _onComplete = null;
    }

    private IEnumerator processPatch()
    {
        List<AssetBundleInfo> bundles = null;
        using (WWW www = new WWW(Text.Str(GlobalConst.PatchURL, GlobalConst.AssetBundleListName)))
        {
            yield return www;
            if (www.error != null)
            {
                Singleton<UISimpleMsgBox>.Inst.Show(Text.Str(GlobalConst.AssetBundleListName, "\n", www.error), MODAL_TYPE.OK, onRetry);
                yield break;
            }
            bundles = JsonConvert.DeserializeObject<List<AssetBundleInfo>>(www.text);
        }
        Singleton<AssetBundleMgr>.Inst.ListABInfo = bundles;
        for (int i = 0; i < bundles.Count; i++)
        {
            string fileName = Path.GetFileName(bundles[i].Path);
            // Progress is the share finished before this file: with 4 bundles, i = 2 shows "(3/4)"
            // and 0.5.
            _onProgress(Text.Str(fileName, " (", i + 1, "/", bundles.Count, ")"), (float)i / bundles.Count);
            using (WWW www = new WWW(Text.Str(GlobalConst.PatchURL, bundles[i].Path)))
            {
                yield return www;
                // A failed download can be tried again from the message box.
                if (www.error != null)
                {
                    Singleton<UISimpleMsgBox>.Inst.Show(Text.Str(fileName, "\n", www.error), MODAL_TYPE.OK, onRetry);
                    yield break;
                }
                // The list's relative path is kept under assetbundles, so its folders are created
                // before writing.
                string file = Text.Str(GlobalConst.PersistentDataPath, "/assetbundles/", bundles[i].Path);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, www.bytes);
            }
        }
        _onProgress(string.Empty, 1f);
        // A null or destroyed owner skips the completion callback.
        if (_owner != null)
            _onComplete();
    }

    private void onRetry(MSGBOX_RESULT result)
    {
        // Each retry starts again from the list, so bundles that were already saved are downloaded
        // again.
        StartCoroutine(processPatch());
    }
}
