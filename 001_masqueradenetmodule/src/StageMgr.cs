using UnityEngine;

/// <summary>
/// The battle in progress: its running counts, which the result screens read and send to the
/// server. Outside a battle every count is zero.
/// </summary>
public class StageMgr : ImmortalMonoBehaviourSingleton<StageMgr>
{
    public float TotalClearTimeOfStage;
    public int MaxComboCount;
    public int MaxMultiKillCount;
    public int TotalMonsterKillCount;

    /// <summary>
    /// Whole seconds, as the end-of-battle requests carry it.
    /// </summary>
    public int GetClearTimeForNetModule()
    {
        return Mathf.FloorToInt(TotalClearTimeOfStage);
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
    }

    public void Finished()
    {
        ForceDestroy();
    }
}
