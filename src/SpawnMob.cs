using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spawn point of the stage art: _spawnCount monsters of the NPCData row _npcIndex, made at the
/// room's level when their TriggerSpawn is set up and kept hidden on standby until their wave is
/// released. A key monster must die before the stage is cleared; a Boss is a big boss, an Ace a
/// middle boss.
/// </summary>
public class SpawnMob : MonoBehaviour
{
	[SerializeField]
	int _npcIndex;

	[SerializeField]
	int _spawnCount = 1;

	[SerializeField]
	bool _isKeyMonster;

	TriggerSpawn _trigger;
	List<CommonChar> _standbyMobs = new List<CommonChar>();
	List<CommonChar> _liveMobs = new List<CommonChar>();

	public void CreateSpawnMonster(TriggerSpawn trigger)
	{
		_trigger = trigger;
		NPCData data = Singleton<DataMgr>.Inst.GetNPCData(_npcIndex);
		if (data == null)
			return;

		for (int i = 0; i < _spawnCount; ++i)
		{
			GameObject go = new GameObject(data.CodeName);
			go.SetActive(false);
			go.transform.SetParent(transform, false);
			CommonChar mob = go.AddComponent<CommonChar>();
			mob.Init(new CharacterProperty(data, trigger.GetCommonNPCLevel()), null, this);
			_standbyMobs.Add(mob);
		}
	}

	public void OnSpawnMonster()
	{
		for (int i = 0; i < _standbyMobs.Count; ++i)
		{
			_liveMobs.Add(_standbyMobs[i]);
			_standbyMobs[i].OnSpawn();
		}
		_standbyMobs.Clear();
	}

	public void OnMonsterDead(CommonChar mob)
	{
		_trigger.CheckNextGroupSpawn();
	}

	public void AllDespawn()
	{
		_standbyMobs.AddRange(_liveMobs);
		for (int i = 0; i < _standbyMobs.Count; ++i)
			Destroy(_standbyMobs[i].gameObject);
		_standbyMobs.Clear();
		_liveMobs.Clear();
	}

	public int GetStandbyMobCount()
	{
		return _standbyMobs.Count;
	}

	public int GetMonsterLiveCount()
	{
		return _liveMobs.FindAll(mob => !mob.IsDead()).Count;
	}

	public int GetKeyMonsterLiveCount()
	{
		return _isKeyMonster ? GetMonsterLiveCount() : 0;
	}

	public int GetStandbyKeyMobCount()
	{
		return _isKeyMonster ? _standbyMobs.Count : 0;
	}

	public int GetStandbyBigBossCount()
	{
		return _standbyMobs.FindAll(mob => mob.CharProp.Grade == CharacterGrade.Boss).Count;
	}

	public int GetStandbyMiddleBossCount()
	{
		return _standbyMobs.FindAll(mob => mob.CharProp.Grade == CharacterGrade.Ace).Count;
	}
}
