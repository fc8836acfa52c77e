/*
 * Runs a room's monster spawns as an ordered queue of groups. InitSpawn takes the serialized
 * groups, or gathers every child SpawnMob into a single group, and has each SpawnMob create its
 * monsters. ActiveTrigger arms the box collider once. A Player entering the box spawns only the
 * first group and disarms the box. From then on, CheckNextGroupSpawn drops the first group once it
 * has no live or standby monsters and spawns the next one. The count queries add up over every
 * group still queued. InitSpawn must run before GetCommonNPCLevel, which reads the parent room it
 * stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class TriggerSpawn : MonoBehaviour {

	/// <summary>
	/// One spawn wave: the SpawnMob entries that are spawned together.
	/// </summary>
	[Serializable] public class GroupSpawnMob {
		public List<SpawnMob> ListGroupSpawnMob;
	}

	/// <summary>
	/// Index 0 is always the current wave. CheckNextGroupSpawn removes it once it is cleared, so
	/// the list shrinks as the room progresses.
	/// </summary>
	[SerializeField]
	private List<GroupSpawnMob>		_listGroupSpawnMob;

	private BoxCollider				_box;

	/// <summary>
	/// Set by the first ActiveTrigger call, so arming happens only once for the lifetime of this
	/// component.
	/// </summary>
	private bool					_isUseTrigger = false;

	private StageRoom 				_parent;


	//------------------------------------------------------------------------------------------------------------
	// 기타
	//------------------------------------------------------------------------------------------------------------
	private BoxCollider Box {
		// The collider is fetched lazily, and it is disabled on that first fetch. It stays off
		// until ActiveTrigger enables it.
		get { 
			if (_box == null) {
				_box = gameObject.GetComponent<BoxCollider>();
				if (_box) {
					_box.enabled = false; // 처음에는 false
				}
			}
			return _box;
		}
	}

	//------------------------------------------------------------------------------------------------------------
	// Init
	//------------------------------------------------------------------------------------------------------------
	public void InitSpawn(StageRoom parent)
	{
		_parent = parent;

		gameObject.tag = "Trigger";

		// Serialized groups take priority. Child SpawnMob components are used only when no group
		// was set up.
		if (_listGroupSpawnMob != null && _listGroupSpawnMob.Count > 0) {
			for (int i = 0; i < _listGroupSpawnMob.Count; ++i) {
				if (_listGroupSpawnMob[i] == null)
					continue;

				for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; ++j) {
					if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
						continue;

					_listGroupSpawnMob[i].ListGroupSpawnMob[j].CreateSpawnMonster(this);
				}
			}
		}
		else
		{
			// Fallback: every child SpawnMob goes into one group. For example, three children
			// become a single wave of three that all spawn on the first trigger.
			_listGroupSpawnMob = new List<GroupSpawnMob>();
			GroupSpawnMob groupSpawnMob = new GroupSpawnMob ();
			groupSpawnMob.ListGroupSpawnMob = new List<SpawnMob> ();

			// GetComponentsInChildren without arguments skips inactive objects, so inactive
			// SpawnMobs join no group.
			SpawnMob[] arrMob = gameObject.GetComponentsInChildren<SpawnMob>();
			for(int i=0; i<arrMob.Length; i++)
			{
				arrMob[i].CreateSpawnMonster(this);
				groupSpawnMob.ListGroupSpawnMob.Add (arrMob[i]);
			}

			_listGroupSpawnMob.Add (groupSpawnMob);
		}
	}


	//------------------------------------------------------------------------------------------------------------
	// 외부에서 호출.
	//------------------------------------------------------------------------------------------------------------
	public void ActiveTrigger(bool isActive)
	{
		// Later calls return here whatever value is passed, so the box cannot be armed a second
		// time.
		if (_isUseTrigger) {
			return;
		}
		_isUseTrigger = true;
		Box.enabled = true;
	}

	//------------------------------------------------------------------------------------------------------------
	// 트리거 작동시에 호출됨
	//------------------------------------------------------------------------------------------------------------
	void OnTrigger( GameObject go )
	{
		// Only the Player tag fires the spawn. Other colliders leave the trigger armed.
		if( go.CompareTag("Player") == false )
		{
			return;
		}

		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return;
		}

		// Only the first wave spawns here. Later waves wait for CheckNextGroupSpawn.
		for (int i = 0; i < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; ++i) {
			if (_listGroupSpawnMob[0].ListGroupSpawnMob[i] == null)
				continue;

			_listGroupSpawnMob[0].ListGroupSpawnMob[i].OnSpawnMonster();
		}

		// Tells the tutorial that this trigger fired and passes it the box. The box is then
		// disabled, so the trigger runs at most once.
		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.SendMessageTutorial("openEventByOnTrigger",Box);

		// 트리거 박스 고장.
		Box.enabled = false;
	}

	/// <summary>
	/// The guard checks only the first group. When it passes, every SpawnMob in every remaining
	/// group is told to despawn.
	/// </summary>
	public void AllDespawn()
	{
		if (_listGroupSpawnMob != null 
			&& _listGroupSpawnMob.Count > 0
			&& _listGroupSpawnMob[0].ListGroupSpawnMob != null) {
			for (int i = 0; i < _listGroupSpawnMob.Count; ++i) {
				if (_listGroupSpawnMob[i] == null)
					continue;
				
				if (_listGroupSpawnMob[i].ListGroupSpawnMob == null)
					continue;

				for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; ++j) {
					if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
						continue;

					_listGroupSpawnMob[i].ListGroupSpawnMob[j].AllDespawn();
				}
			}
		}
	}

	/// <summary>
	/// Counts standby monsters across all queued waves, including those not yet spawned. For
	/// example, waves with 2 and 3 standby monsters give 5.
	/// </summary>
	public int GetStandbyMobCount()
	{
		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0 
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return 0;
		}

		int iStandbyCount = 0;
		for (int i = 0; i < _listGroupSpawnMob.Count; ++i) {
			if (_listGroupSpawnMob[i] == null) {
				continue;
			}

			for (int j = 0; j < _listGroupSpawnMob [i].ListGroupSpawnMob.Count; ++j) {
				if (_listGroupSpawnMob [i].ListGroupSpawnMob [j] == null) {
					continue;
				}

				iStandbyCount += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetStandbyMobCount ();
			}
		}
		return iStandbyCount;
	}

	/// <summary>
	/// Call this after monsters die. If wave 0 still has 1 live monster, nothing changes. Once wave
	/// 0 has 0 live and 0 standby, it is removed and the new wave 0 spawns at once.
	/// </summary>
	public void CheckNextGroupSpawn()
	{
		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0 
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return;
		}

		int iTotalMob = 0;
		for (int j = 0; j < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; ++j) {
			if (_listGroupSpawnMob[0].ListGroupSpawnMob[j] == null) {
				continue;
			}

			iTotalMob += _listGroupSpawnMob[0].ListGroupSpawnMob [j].GetMonsterLiveCount ();
			iTotalMob += _listGroupSpawnMob [0].ListGroupSpawnMob [j].GetStandbyMobCount ();
		}
	
		if (iTotalMob > 0) {
			return;
		}

		// 배열에서 첫번째 데이터 삭제
		_listGroupSpawnMob.RemoveAt (0);

		// When the last wave has been removed, the list is empty, and every later call returns at
		// the first guard.
		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0 
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return;
		}

		for (int j = 0; j < _listGroupSpawnMob[0].ListGroupSpawnMob.Count; ++j) {
			if (_listGroupSpawnMob[0].ListGroupSpawnMob[j] == null) {
				continue;
			}

			_listGroupSpawnMob[0].ListGroupSpawnMob[j].OnSpawnMonster();
		}
	}



	/// <summary>
	/// Adds live and standby key monsters over every queued wave, so the result reaches 0 only once
	/// all key monsters are gone.
	/// </summary>
	public int GetKeyMonsterCount()
	{
		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0 
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return 0;
		}

		int iCount = 0;
		for (int i = 0; i < _listGroupSpawnMob.Count; ++i) {
			if (_listGroupSpawnMob[i].ListGroupSpawnMob == null) {
				continue;
			}

			for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; ++j) {
				if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null) {
					continue;
				}
				iCount += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetKeyMonsterLiveCount ();
				iCount += _listGroupSpawnMob[i].ListGroupSpawnMob[j].GetStandbyKeyMobCount ();
			}
		}
		return iCount;
	}

	/// <summary>
	/// Adds standby big bosses over every queued wave, not just the current one.
	/// </summary>
	public int GetStandbyBigBossCount()
	{
		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0 
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return 0;
		}

		int iCount = 0;
		for (int i = 0; i < _listGroupSpawnMob.Count; ++i) {
			if (_listGroupSpawnMob[i] == null) {
				continue;
			}

			for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; ++j) {
				if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null) {
					continue;
				}
				iCount += _listGroupSpawnMob[i].ListGroupSpawnMob [j].GetStandbyBigBossCount ();
			}
		}
		return iCount;
	}

	/// <summary>
	/// Adds standby middle bosses over every queued wave, in the same way as the big-boss count.
	/// </summary>
	public int GetStandbyMiddleBossCount()
	{
		if (_listGroupSpawnMob == null 
			|| _listGroupSpawnMob.Count <= 0 
			|| _listGroupSpawnMob[0].ListGroupSpawnMob == null) {
			return 0;
		}

		int iCount = 0;
		for (int i = 0; i < _listGroupSpawnMob.Count; ++i) {
			if (_listGroupSpawnMob[i] == null) {
				continue;
			}

			for (int j = 0; j < _listGroupSpawnMob[i].ListGroupSpawnMob.Count; ++j) {
				if (_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null) {
					continue;
				}
				iCount += _listGroupSpawnMob[i].ListGroupSpawnMob [j].GetStandbyMiddleBossCount ();
			}
		}
		return iCount;
	}

	/// <summary>
	/// Returns the list itself rather than a copy. Changing it changes the wave order this trigger
	/// uses.
	/// </summary>
	public List<TriggerSpawn.GroupSpawnMob> GetGroupSpawnMobList()
	{
		return _listGroupSpawnMob;
	}

	//--------------------------------------------------------------------
	// 기타
	//--------------------------------------------------------------------
	public int GetCommonNPCLevel()
	{
		// Forwards to the parent room that InitSpawn stored.
		return _parent.GetCommonNPCLevel ();
	}

	//------------------------------------------------------------------------------------------------------------
	// 소멸
	//------------------------------------------------------------------------------------------------------------
	void OnDestroy()
	{
		// Clears every group's entries and the groups themselves, so this trigger holds no
		// references to SpawnMobs after destruction.
		if (_listGroupSpawnMob != null) {
				for (int i = 0; i < _listGroupSpawnMob.Count; ++i) 
				{
					if(_listGroupSpawnMob[i] == null)
						continue;
				
					for(int j=0; j<_listGroupSpawnMob[i].ListGroupSpawnMob.Count; j++)
					{
						if(_listGroupSpawnMob[i].ListGroupSpawnMob[j] == null)
								continue;
				
						_listGroupSpawnMob[i].ListGroupSpawnMob[j] = null;
					}
				
					_listGroupSpawnMob[i] = null;
				}
		}

		_box = null;
		_parent = null;
	}

	//------------------------------------------------------------------------------------------------------------
	// 디버그용.
	//------------------------------------------------------------------------------------------------------------
	void OnDrawGizmos()
	{
		// In the editor, draws the trigger box as a red wire cube.
		if( Box != null )
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube( Box.bounds.center, Box.bounds.size );
		}
	}
}
