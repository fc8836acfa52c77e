/*
 * Keeps the player's unseen ids as lists of longs, and keeps the corps battles and mines last seen
 * as records of an index and a state. The Check methods compare fresh server lists against these
 * records to decide whether a mark shows. Save writes every list to PlayerPrefs as a comma-joined
 * string, and Load rebuilds all of them from those strings. Clearing methods and the battle and
 * mine Add methods save at once. AddNewItemIdx, AddNewOpenContentID and the rank entries that
 * CheckCorpsBattlePlaying queues stay in memory until some later Save.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;

/// <summary>
/// Keeps what the player has not seen yet, for the "new" marks and counts on buttons: new items,
/// masks and skills, newly opened contents, corps battles and mines seen last time. Save and Load
/// keep the lists in PlayerPrefs between sessions.
/// </summary>
public class UIBadgeMgr
{
	/// <summary>
	/// Each key holds one list, and Load reads only these keys, so renaming one loses the marks
	/// stored under the old name.
	/// </summary>
	const string KEY_NEW_ITEM = "Badge_NewItem";
	const string KEY_NEW_MASK = "Badge_NewMask";
	const string KEY_NEW_ACTIVE_SKILL = "Badge_NewActiveSkill";
	const string KEY_NEW_PASSIVE_SKILL = "Badge_NewPassiveSkill";
	const string KEY_OPEN_CONTENT = "Badge_OpenContent";
	const string KEY_CORPS_BATTLE = "Badge_CorpsBattle";
	const string KEY_CORPS_BATTLE_RANK = "Badge_CorpsBattleRank";
	const string KEY_MINE = "Badge_Mine";

	List<long> _listNewItemIdx = new List<long>();
	List<long> _listNewMaskID = new List<long>();
	List<long> _listNewActiveSkillID = new List<long>();
	List<long> _listNewPassiveSkillID = new List<long>();
	// Every newly opened content also sets FORMULA.Max, the mark the field map shows until its
	// back button is pressed.
	List<long> _listOpenContent = new List<long>();
	/// <summary>
	/// Battles and mines are stored with their state, so one seen in one state counts as unseen
	/// again once its state changes.
	/// </summary>
	List<BadgeCorpsBattle> _listCorpsBattle = new List<BadgeCorpsBattle>();
	List<BadgeCorpsBattle> _listCorpsBattleRank = new List<BadgeCorpsBattle>();
	List<BadgeMine> _listMine = new List<BadgeMine>();

	#region items, masks, skills
	public void AddNewItemIdx(long itemIdx)
	{
		// Duplicates are skipped, so GetNewItemCount counts distinct items.
		if (!_listNewItemIdx.Contains(itemIdx))
			_listNewItemIdx.Add(itemIdx);
	}

	public bool CheckNewItemIdx(long itemIdx)
	{
		return _listNewItemIdx.Contains(itemIdx);
	}

	public int GetNewItemCount()
	{
		return _listNewItemIdx.Count;
	}

	public void ClearNewItemAll()
	{
		_listNewItemIdx.Clear();
		Save();
	}

	public bool CheckNewMaskId(int maskID)
	{
		// The int id widens to long for the lookup in the long list.
		return _listNewMaskID.Contains(maskID);
	}

	public int GetNewMaskCount()
	{
		return _listNewMaskID.Count;
	}

	public void ClearNewMaskAll()
	{
		_listNewMaskID.Clear();
		Save();
	}

	public int GetActiveSkilllCount()
	{
		return _listNewActiveSkillID.Count;
	}

	public int GetPassiveSkilllCount()
	{
		return _listNewPassiveSkillID.Count;
	}

	public int GetNewSkilllCount()
	{
		// A plain sum of the two lists, so an id present in both counts twice.
		return GetActiveSkilllCount() + GetPassiveSkilllCount();
	}
	#endregion

	#region open contents
	public void AddNewOpenContentID(Formula formula)
	{
		addOnce(_listOpenContent, (long)formula);
		// addOnce keeps a single FORMULA.Max entry however many contents open, and nothing is
		// saved here.
		addOnce(_listOpenContent, (long)FORMULA.Max);
	}

	public bool CheckNewOpenContentID(FORMULA formula)
	{
		return _listOpenContent.Contains((long)formula);
	}

	public void RemoveOpenContent(FORMULA formula)
	{
		// addOnce allows at most one copy, so Remove clears the entry fully; only the open-content
		// key is rewritten.
		_listOpenContent.Remove((long)formula);
		SaveOpenContentList();
	}

	public void SaveOpenContentList()
	{
		PlayerPrefs.SetString(KEY_OPEN_CONTENT, join(_listOpenContent));
		PlayerPrefs.Save();
	}
	#endregion

	#region corps battle
	/// <summary>
	/// Marks the listed battles, in their present state, as seen.
	/// </summary>
	public void AddCorpsBattlePlayingList(List<CorpBattleInfo> list)
	{
		// The seen list is replaced, not merged, so a battle missing from this list and shown
		// later counts as unseen; a null list leaves nothing seen.
		_listCorpsBattle.Clear();
		if (list != null)
		{
			for (int i = 0; i < list.Count; ++i)
				_listCorpsBattle.Add(new BadgeCorpsBattle { mCorpBattleIdx = list[i].mCorpBattleIdx, mStatus = (byte)list[i].mStatus });
		}
		Save();
	}

	/// <summary>
	/// True when a listed battle is new or has changed its state since it was seen. A battle that
	/// ended since (state 2 or 4) is kept for the ranking mark until ClearCorpsBattleRankList.
	/// </summary>
	public bool CheckCorpsBattlePlaying(List<CorpBattleInfo> list)
	{
		if (list == null)
			return false;

		bool found = false;
		for (int i = 0; i < list.Count; ++i)
		{
			long idx = list[i].mCorpBattleIdx;
			byte status = (byte)list[i].mStatus;
			// A match needs both index and state: seen (7, 1) against server (7, 2) does not
			// match, so found becomes true and, with state 2, battle 7 is queued for the rank
			// mark.
			if (_listCorpsBattle.Exists(b => b.mCorpBattleIdx == idx && b.mStatus == status))
				continue;

			found = true;
			// The loop does not stop at the first change, so every ended battle in the list is
			// queued, each index only once.
			if ((status == 2 || status == 4) && !_listCorpsBattleRank.Exists(b => b.mCorpBattleIdx == idx))
				_listCorpsBattleRank.Add(new BadgeCorpsBattle { mCorpBattleIdx = idx, mStatus = status });
		}
		return found;
	}

	public bool CheckCorpsBattle(List<CorpBattleInfo> list)
	{
		if (list == null)
			return false;

		// The playing check runs first and may queue rank entries; when it finds no change, queued
		// rank entries alone keep the mark on.
		return CheckCorpsBattlePlaying(list) || GetCountCorpsBattleRank() > 0;
	}

	public int GetCountCorpsBattleRank()
	{
		return _listCorpsBattleRank.Count;
	}

	public void ClearCorpsBattleRankList()
	{
		_listCorpsBattleRank.Clear();
		Save();
	}
	#endregion

	#region mine
	/// <summary>
	/// Marks the mines of the lobby's last mine list, in their present state, as seen.
	/// </summary>
	public void AddMineList()
	{
		// Replaced from the lobby's last mine response; with no response the seen list is saved
		// empty.
		_listMine.Clear();
		Res_Mine_GetList res = MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList;
		if (res != null)
		{
			for (int i = 0; i < res.mlistMineInfo.Count; ++i)
				_listMine.Add(new BadgeMine { mMineIdx = res.mlistMineInfo[i].mMineIdx, mMineType = (byte)res.mlistMineInfo[i].mMineType });
		}
		Save();
	}

	/// <summary>
	/// True when the lobby's last mine list holds a mine not seen in its present state.
	/// </summary>
	public bool CheckMine()
	{
		Res_Mine_GetList res = MonoBehaviourSingleton<LobbyMgr>.Inst.Res_Mine_GetList;
		if (res == null)
			return false;

		for (int i = 0; i < res.mlistMineInfo.Count; ++i)
		{
			long idx = res.mlistMineInfo[i].mMineIdx;
			byte type = (byte)res.mlistMineInfo[i].mMineType;
			// The type is compared after the same byte cast used when storing, and the first
			// unseen mine ends the search.
			if (!_listMine.Exists(m => m.mMineIdx == idx && m.mMineType == type))
				return true;
		}
		return false;
	}
	#endregion

	#region save, load
	public void Save()
	{
		PlayerPrefs.SetString(KEY_NEW_ITEM, join(_listNewItemIdx));
		PlayerPrefs.SetString(KEY_NEW_MASK, join(_listNewMaskID));
		PlayerPrefs.SetString(KEY_NEW_ACTIVE_SKILL, join(_listNewActiveSkillID));
		PlayerPrefs.SetString(KEY_NEW_PASSIVE_SKILL, join(_listNewPassiveSkillID));
		PlayerPrefs.SetString(KEY_OPEN_CONTENT, join(_listOpenContent));

		// Records are flattened into index, state pairs: battles (7, 2) and (9, 1) save as
		// "7,2,9,1".
		List<long> pairs = new List<long>();
		_listCorpsBattle.ForEach(b => { pairs.Add(b.mCorpBattleIdx); pairs.Add(b.mStatus); });
		PlayerPrefs.SetString(KEY_CORPS_BATTLE, join(pairs));

		pairs = new List<long>();
		_listCorpsBattleRank.ForEach(b => { pairs.Add(b.mCorpBattleIdx); pairs.Add(b.mStatus); });
		PlayerPrefs.SetString(KEY_CORPS_BATTLE_RANK, join(pairs));

		pairs = new List<long>();
		_listMine.ForEach(m => { pairs.Add(m.mMineIdx); pairs.Add(m.mMineType); });
		PlayerPrefs.SetString(KEY_MINE, join(pairs));

		// One flush after all keys are set.
		PlayerPrefs.Save();
	}

	public void Load()
	{
		// A missing key reads as an empty string, which split turns into an empty list.
		_listNewItemIdx = split(PlayerPrefs.GetString(KEY_NEW_ITEM, string.Empty));
		_listNewMaskID = split(PlayerPrefs.GetString(KEY_NEW_MASK, string.Empty));
		_listNewActiveSkillID = split(PlayerPrefs.GetString(KEY_NEW_ACTIVE_SKILL, string.Empty));
		_listNewPassiveSkillID = split(PlayerPrefs.GetString(KEY_NEW_PASSIVE_SKILL, string.Empty));
		_listOpenContent = split(PlayerPrefs.GetString(KEY_OPEN_CONTENT, string.Empty));

		List<long> pairs = split(PlayerPrefs.GetString(KEY_CORPS_BATTLE, string.Empty));
		_listCorpsBattle.Clear();
		// i + 1 < Count reads whole pairs only: "7,2,9" gives the single record (7, 2) and drops
		// the trailing 9.
		for (int i = 0; i + 1 < pairs.Count; i += 2)
			_listCorpsBattle.Add(new BadgeCorpsBattle { mCorpBattleIdx = pairs[i], mStatus = (byte)pairs[i + 1] });

		pairs = split(PlayerPrefs.GetString(KEY_CORPS_BATTLE_RANK, string.Empty));
		_listCorpsBattleRank.Clear();
		for (int i = 0; i + 1 < pairs.Count; i += 2)
			_listCorpsBattleRank.Add(new BadgeCorpsBattle { mCorpBattleIdx = pairs[i], mStatus = (byte)pairs[i + 1] });

		pairs = split(PlayerPrefs.GetString(KEY_MINE, string.Empty));
		_listMine.Clear();
		for (int i = 0; i + 1 < pairs.Count; i += 2)
			_listMine.Add(new BadgeMine { mMineIdx = pairs[i], mMineType = (byte)pairs[i + 1] });
	}

	static void addOnce(List<long> list, long value)
	{
		if (!list.Contains(value))
			list.Add(value);
	}

	static string join(List<long> list)
	{
		// An empty list joins to an empty string.
		return string.Join(",", list.ConvertAll(v => v.ToString()).ToArray());
	}

	static List<long> split(string text)
	{
		List<long> list = new List<long>();
		foreach (string part in text.Split(','))
		{
			long value;
			// Splitting an empty string yields one empty part, which TryParse rejects, so empty
			// text gives an empty list; any part that does not parse is dropped.
			if (long.TryParse(part, out value))
				list.Add(value);
		}
		return list;
	}
	#endregion
}
