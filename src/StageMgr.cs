using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle in progress: the stage art that Loading.LoadStage named (a prefab under "Stage/",
/// holding the rooms), the characters in it for the skills' target searches, and its running
/// counts, which the result screens read and send to the server. Outside a battle every count is
/// zero.
/// </summary>
public class StageMgr : ImmortalMonoBehaviourSingleton<StageMgr>
{
    const string PATH_STAGE = "Stage/";

    public float TotalClearTimeOfStage;
    public int MaxComboCount;
    public int MaxMultiKillCount;
    public int TotalMonsterKillCount;

    public string StagePrefabName;
    public GameObject Stage;
    public StageRoomMgr StageRoomMgr;

    List<CommonChar> _chars = new List<CommonChar>();

    /// <summary>
    /// Whole seconds, as the end-of-battle requests carry it.
    /// </summary>
    public int GetClearTimeForNetModule()
    {
        return Mathf.FloorToInt(TotalClearTimeOfStage);
    }

    /// <summary>
    /// Puts the stage art of StagePrefabName into the stage scene.
    /// </summary>
    public void LoadStagePrefab()
    {
        Stage = (GameObject)Instantiate(Resources.Load<GameObject>(PATH_STAGE + StagePrefabName));
        StageRoomMgr = Stage.GetComponent<StageRoomMgr>();
    }

    public void AddChar(CommonChar commonChar)
    {
        _chars.Add(commonChar);
    }

    public void RemoveChar(CommonChar commonChar)
    {
        _chars.Remove(commonChar);
    }

    /// <summary>
    /// The live characters of the layer mask within dist of pos.
    /// </summary>
    public List<TargetInfo> FindTargetInRange(int layer, Vector3 pos, float dist)
    {
        List<TargetInfo> targets = new List<TargetInfo>();
        foreach (CommonChar target in targetsOf(layer))
        {
            if (Vector3.Distance(target.CharTransform.position, pos) <= dist)
                targets.Add(new TargetInfo { Obj = target });
        }
        return targets;
    }

    /// <summary>
    /// The live characters of the layer mask within radius of the line from start to end.
    /// </summary>
    public List<TargetInfo> FindTargetInCapsule(int layer, Vector3 start, Vector3 end, float radius)
    {
        List<TargetInfo> targets = new List<TargetInfo>();
        Vector3 line = end - start;
        float lengthSq = line.x * line.x + line.y * line.y + line.z * line.z;
        foreach (CommonChar target in targetsOf(layer))
        {
            Vector3 toTarget = target.CharTransform.position - start;
            float t = lengthSq > 0f ? Mathf.Clamp01((toTarget.x * line.x + toTarget.y * line.y + toTarget.z * line.z) / lengthSq) : 0f;
            if (Vector3.Distance(target.CharTransform.position, start + line * t) <= radius)
                targets.Add(new TargetInfo { Obj = target });
        }
        return targets;
    }

    List<CommonChar> targetsOf(int layer)
    {
        _chars.RemoveAll(c => c == null);
        return _chars.FindAll(c => c.gameObject.activeInHierarchy && !c.IsDead() && ((1 << c.gameObject.layer) & layer) != 0);
    }

    /// <summary>
    /// A zone trigger moves on to the next stage: its scene and stage art, as the battle goes on.
    /// </summary>
    public bool OnEnterZoneTrigger(string sceneName, string stagePrefabName)
    {
        if (string.IsNullOrEmpty(sceneName))
            return false;

        ImmortalMonoBehaviourSingleton<Loading>.Inst.LoadStage(sceneName, stagePrefabName, true);
        return true;
    }

    /// <summary>
    /// Ends the battle at once: the counts start again from zero.
    /// </summary>
    public void ForceDestroy()
    {
        TotalClearTimeOfStage = 0f;
        MaxComboCount = 0;
        MaxMultiKillCount = 0;
        TotalMonsterKillCount = 0;
        Stage = null;
        StageRoomMgr = null;
        _chars.Clear();
    }

    public void Finished()
    {
        ForceDestroy();
    }
}
