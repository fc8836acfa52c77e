using UnityEngine;

/// <summary>
/// A particle effect's prefab.
/// </summary>
[System.Serializable]
public class ParticleStuff
{
    public GameObject ParticleObj;
}
