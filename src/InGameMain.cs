using System.Collections.Generic;
using UnityEngine;
using masquerade_netmodule;

/// <summary>
/// The stage scene's main object. On waking it puts in the stage art and the player (GamePlayer,
/// the active character with its equipment, mask and costume applied); on its start it sets up the
/// rooms, puts a plunder's defender (PVPEnemy) in front of the player and starts the game. While the
/// game runs it counts the clear time and the combo, and once no room holds a key monster and the
/// defender has fallen the stage is cleared and the in-game UI shows the result. A drop
/// takes the next item of the server's drop list (GameMgr.ListDropItemInfo); picked up, it goes
/// into the drop list that the stage end sends.
/// </summary>
public class InGameMain : MonoBehaviourSingleton<InGameMain>
{
	const float COMBO_TIME = 2f;
	const float PVP_ENEMY_DISTANCE = 2f;

	public CommonChar GamePlayer;
	public CommonChar PVPEnemy;
	public bool IsGameStart;
	public bool IsPaused;
	public bool IsLull;
	public bool IsCleared;

	int _combo;
	float _lastHitTime;
	int _dropCount;
	List<DropItemInfo> _droppedItems = new List<DropItemInfo>();

	public override void InitInAwake()
	{
		base.InitInAwake();
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.LoadStagePrefab();

		UserInfo userInfo = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo;
		CharacterSlot slot = userInfo.ActiveCharacterSlot;
		ItemMgr.ApplyEquippedItemsToCharProp();
		GameObject go = new GameObject("GamePlayer");
		go.tag = "Player";
		GamePlayer = go.AddComponent<CommonChar>();
		GamePlayer.Init(slot.CharProp, slot.Data, null);
	}

	void Start()
	{
		MonoBehaviourSingleton<DropItemEffectMgr>.Inst.OnPickupItemEffect = onPickupItem;
		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.Init();
		initPVPEnemy();
		IsGameStart = true;
	}

	void Update()
	{
		if (!IsGameStart || IsPaused)
			return;

		ImmortalMonoBehaviourSingleton<StageMgr>.Inst.TotalClearTimeOfStage += Time.deltaTime;
		if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.GetKeyMonsterCount() == 0 && (PVPEnemy == null || PVPEnemy.IsDead()))
		{
			IsGameStart = false;
			IsCleared = true;
			MonoBehaviourSingleton<InGameUIHandler>.Inst.ShowResult();
		}
	}

	// A plunder's defender (GameMgr.PVPEnemyCharInfo): that player's character with the figures of
	// its preset, on the enemy side, the key enemy of the stage.
	void initPVPEnemy()
	{
		GameMgr gameMgr = ImmortalMonoBehaviourSingleton<GameMgr>.Inst;
		OtherUserPresetInfo enemyInfo = gameMgr.PVPEnemyCharInfo;
		CharacterProperty enemyProp = (gameMgr.StageType == STAGE_TYPE.PVP_PLUNDER && enemyInfo != null) ? ItemMgr.GetOtherUserCharProp(enemyInfo) : null;
		if (enemyProp == null)
			return;

		GameObject go = new GameObject(enemyInfo.mUserName);
		go.transform.position = GamePlayer.CharTransform.position + GamePlayer.CharTransform.forward * PVP_ENEMY_DISTANCE;
		PVPEnemy = go.AddComponent<CommonChar>();
		PVPEnemy.Init(enemyProp, Singleton<DataMgr>.Inst.GetPCData(enemyInfo.mCharID), null);
		PVPEnemy.OnSpawn();
	}

	/// <summary>
	/// Hits within COMBO_TIME of each other make one combo; the longest is kept for the result.
	/// </summary>
	public void AddCombo(int hits)
	{
		_combo = (Time.time - _lastHitTime <= COMBO_TIME) ? _combo + hits : hits;
		_lastHitTime = Time.time;
		StageMgr stageMgr = ImmortalMonoBehaviourSingleton<StageMgr>.Inst;
		stageMgr.MaxComboCount = Mathf.Max(stageMgr.MaxComboCount, _combo);
	}

	public void DropItem(Vector3 pos)
	{
		List<DropItemInfo> dropList = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.ListDropItemInfo;
		if (dropList == null || _dropCount >= dropList.Count)
			return;

		DropItemInfo info = dropList[_dropCount++];
		_droppedItems.Add(info);
		MonoBehaviourSingleton<DropItemEffectMgr>.Inst.DropItem(pos, info.mDropItemID, GlobalFunction.GetItemStarLevel(info.mDropItemID), (ItemType)info.mDropItemType);
	}

	void onPickupItem(int itemID)
	{
		DropItemInfo info = _droppedItems.Find(d => d.mDropItemID == itemID);
		if (info == null)
			return;

		_droppedItems.Remove(info);
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().DropItemList.Add(info);
	}
}
