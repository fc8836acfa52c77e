using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads the game data files from the CDN (GlobalConst.PatchURL) into the folder DataMgr reads,
/// reporting each file's progress to the title screen.
/// </summary>
public class PatchMgr : MonoBehaviourSingleton<PatchMgr>
{
    public static readonly string[] PatchFiles = { "GameData.bytes", "StringData.bytes" };

    private DelegatePatchProcess _onProgress;
    private DefaultDelegate _onComplete;
    private GameObject _owner;

    public static string PatchFolder
    {
        get { return GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/"; }
    }

    public void StartPatch(GameObject owner, DelegatePatchProcess onProgress, DefaultDelegate onComplete)
    {
        _owner = owner;
        _onProgress = onProgress;
        _onComplete = onComplete;
        StartCoroutine(processPatch());
    }

    public void EndPatch()
    {
        StopAllCoroutines();
        _owner = null;
        _onProgress = null;
        _onComplete = null;
    }

    private IEnumerator processPatch()
    {
        Directory.CreateDirectory(PatchFolder);
        for (int i = 0; i < PatchFiles.Length; i++)
        {
            _onProgress(Text.Str(PatchFiles[i], " (", i + 1, "/", PatchFiles.Length, ")"), (float)i / PatchFiles.Length);
            using (WWW www = new WWW(Text.Str(GlobalConst.PatchURL, PatchFiles[i])))
            {
                yield return www;
                // A failed download can be tried again from the message box.
                if (www.error != null)
                {
                    Singleton<UISimpleMsgBox>.Inst.Show(Text.Str(PatchFiles[i], "\n", www.error), MODAL_TYPE.OK, onRetry);
                    yield break;
                }
                File.WriteAllBytes(PatchFolder + PatchFiles[i], www.bytes);
            }
        }
        _onProgress(string.Empty, 1f);
        if (_owner != null)
            _onComplete();
    }

    private void onRetry(MSGBOX_RESULT result)
    {
        StartCoroutine(processPatch());
    }
}
