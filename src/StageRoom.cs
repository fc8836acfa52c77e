using UnityEngine;

/// <summary>
/// A room of the stage art: its TriggerSpawns, set up and armed when the stage starts, the level of
/// its monsters, and its battle area (its own box, if the art gives it one).
/// </summary>
public class StageRoom : MonoBehaviour
{
	[SerializeField]
	int _commonNPCLevel = 1;

	TriggerSpawn[] _triggerSpawns = new TriggerSpawn[0];

	public void Init()
	{
		_triggerSpawns = GetComponentsInChildren<TriggerSpawn>();
		for (int i = 0; i < _triggerSpawns.Length; ++i)
		{
			_triggerSpawns[i].InitSpawn(this);
			_triggerSpawns[i].ActiveTrigger(true);
		}
	}

	public int GetCommonNPCLevel()
	{
		return _commonNPCLevel;
	}

	public int GetKeyMonsterCount()
	{
		int count = 0;
		for (int i = 0; i < _triggerSpawns.Length; ++i)
			count += _triggerSpawns[i].GetKeyMonsterCount();
		return count;
	}

	public BoxCollider GetBattleArea()
	{
		BoxCollider[] boxes = GetComponents<BoxCollider>();
		return boxes.Length > 0 ? boxes[0] : null;
	}
}
