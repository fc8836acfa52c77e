using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// A character in battle, the player or an enemy: its stats (CharProp), life, state and the hits
/// it takes. A hit (the "OnApplyDamage" message) goes first to DamagedEvent, where a shield may take
/// it (a handler answering false), then DamageCalculator sets the damage; the life left shows on the
/// HP bar and the damage as the buff text. A monster's death counts as a kill, sends a soul orb to
/// its killer, drops the next item of the server's drop list and tells the SpawnMob it came from.
/// The player sets off the stage's triggers (the "OnTrigger" message) as it enters their boxes.
/// </summary>
public class CommonChar : MonoBehaviour
{
	const string PATH_STACK_SOUL = "Effect/StackSoul";
	const int MAX_STACK_SOUL = 8;

	public CharacterProperty CharProp;
	public BoxCollider CharCollider;
	public STATUS CurStatus = STATUS.IDLE;
	public List<StackSoul> StackSoulList = new List<StackSoul>();

	public event Func<DamageInfo, bool> DamagedEvent;

	float _life;
	float _maxLife;
	int _hpBarIndex = -1;
	Vector3 _moveDir = Vector3.zero;
	SkillMgr _skillMgr;
	ActionMgr _actionMgr;
	SpawnMob _spawnMob;
	List<BoxCollider> _enteredTriggers = new List<BoxCollider>();

	public Transform CharTransform { get { return transform; } }

	public bool IsStackSoul { get { return StackSoulList.Count > 0; } }

	public float Life { get { return _life; } }

	/// <summary>
	/// The layer mask of the other side: the enemies (monsters, a plunder's defender) for the
	/// player (tagged "Player"), the player for the enemies.
	/// </summary>
	public int TargetLayer
	{
		get { return 1 << LayerMask.NameToLayer(CompareTag("Player") ? "Enemy" : "Player"); }
	}

	/// <summary>
	/// pcData is the class of a playable character (null for a monster); spawnMob the spawn point
	/// of a monster.
	/// </summary>
	public void Init(CharacterProperty charProp, PCData pcData, SpawnMob spawnMob)
	{
		CharProp = charProp;
		_spawnMob = spawnMob;
		_maxLife = _life = charProp.GetLife();
		gameObject.layer = LayerMask.NameToLayer(CompareTag("Player") ? "Player" : "Enemy");
		CharCollider = gameObject.AddComponent<BoxCollider>();
		_skillMgr = new SkillMgr(this, pcData);
		_actionMgr = new ActionMgr(this);
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.AddChar(this);
	}

	/// <summary>
	/// A monster's wave is released: it shows, with its HP bar.
	/// </summary>
	public void OnSpawn()
	{
		gameObject.SetActive(true);
		_hpBarIndex = MonoBehaviourSingleton<HPBarMgr>.Inst.AddBar(1f, this);
	}

	public SkillMgr GetSkillMgr()
	{
		return _skillMgr;
	}

	public ActionMgr GetActionMgr()
	{
		return _actionMgr;
	}

	public bool IsDead()
	{
		return _life <= 0f;
	}

	public void Move(float x, float z)
	{
		_moveDir = new Vector3(x, 0f, z);
	}

	/// <summary>
	/// Puts the character in that state for duration seconds.
	/// </summary>
	public void SetStatusSpecial(Status status, float duration)
	{
		GlobalFunction.SetStatus(ref CurStatus, (STATUS)status);
		StartCoroutine(removeStatus((STATUS)status, duration));
	}

	IEnumerator removeStatus(STATUS status, float duration)
	{
		yield return new WaitForSeconds(duration);
		GlobalFunction.RemoveStatus(ref CurStatus, status);
	}

	void Update()
	{
		if (_moveDir != Vector3.zero)
			transform.position += _moveDir * CharProp.GetMoveSpeed() * Time.deltaTime;

		if (CompareTag("Player") && MonoBehaviourSingleton<InGameMain>.Inst != null && MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart)
			checkTriggers();
	}

	// The stage's boxes that are no character's: entering one sends it "OnTrigger" once.
	void checkTriggers()
	{
		GameObject stage = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.Stage;
		if (stage == null)
			return;

		BoxCollider[] boxes = stage.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < boxes.Length; ++i)
		{
			if (boxes[i].GetComponents<CommonChar>().Length > 0)
				continue;

			bool inside = boxes[i].enabled && boxes[i].gameObject.activeInHierarchy && boxes[i].bounds.Contains(CharTransform.position);
			if (inside && !_enteredTriggers.Contains(boxes[i]))
			{
				_enteredTriggers.Add(boxes[i]);
				boxes[i].gameObject.SendMessage("OnTrigger", gameObject, SendMessageOptions.DontRequireReceiver);
			}
			else if (!inside)
			{
				_enteredTriggers.Remove(boxes[i]);
			}
		}
	}

	void OnApplyDamage(DamageInfo info)
	{
		if (IsDead())
			return;

		info.Victim = this;
		if (DamagedEvent != null)
		{
			foreach (Func<DamageInfo, bool> handler in DamagedEvent.GetInvocationList())
			{
				if (!handler(info))
					return;
			}
		}

		DamageResult result = new DamageResult();
		float damage = DamageCalculator.Calculate(info, ref result);
		_life = Mathf.Max(0f, _life - damage);
		MonoBehaviourSingleton<HPBarMgr>.Inst.UpdateBar(_hpBarIndex, _life / _maxLife);
		MonoBehaviourSingleton<BuffTextMgr>.Inst.AddBuffText(this, Mathf.RoundToInt(damage).ToString());

		if (IsDead())
			onDead(info.Attacker);
	}

	void onDead(CommonChar killer)
	{
		MonoBehaviourSingleton<HPBarMgr>.Inst.DelBar(_hpBarIndex);
		_hpBarIndex = -1;
		if (CharProp.CharType != CharacterType.NPC)
			return;

		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalMonsterKillCount++;
		releaseSoul(killer);
		if (CharProp.GetNPCData().ItemDrop_Condition == ItemDropCondition.Death)
			MonoBehaviourSingleton<InGameMain>.Inst.DropItem(CharTransform.position);

		gameObject.SetActive(false);
		if (_spawnMob != null)
			_spawnMob.OnMonsterDead(this);
	}

	// A soul orb flies from here to a playable killer, up to MAX_STACK_SOUL circling it.
	void releaseSoul(CommonChar killer)
	{
		if (killer == null || killer.CharProp.CharType == CharacterType.NPC || killer.StackSoulList.Count >= MAX_STACK_SOUL)
			return;

		GameObject go = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(Resources.Load<GameObject>(PATH_STACK_SOUL));
		StackSoul soul = go.GetComponent<StackSoul>();
		soul.Init(this, killer);
		killer.StackSoulList.Add(soul);
		for (int i = 0; i < killer.StackSoulList.Count; ++i)
			killer.StackSoulList[i].SetIndex(killer.StackSoulList.Count, i);
	}

	void OnDestroy()
	{
		if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst != null)
			ImmortalMonoBehaviourSingleton<StageMgr>.Inst.RemoveChar(this);
	}
}
