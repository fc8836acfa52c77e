using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The static game data: the strings and every table, read from GameData.bytes and StringData.bytes
/// that the patch saves in the data folder. Each file is an Int64 version, then per table an Int32
/// row count and the rows as the row class reads them. Before the patch only the built-in strings
/// of the app are there (LoadStringDataFromResources).
/// </summary>
public class DataMgr : Singleton<DataMgr>
{
	private class StringRow
	{
		public string Name;
		public string Desc;
	}

	private Dictionary<int, StringRow> _strings = new Dictionary<int, StringRow>();
	private Dictionary<int, List<FormulaData>> _formulas = new Dictionary<int, List<FormulaData>>();

	private List<EXPData> _expList = new List<EXPData>();
	private Dictionary<int, EXPData> _exp = new Dictionary<int, EXPData>();
	private Dictionary<int, PCData> _pc = new Dictionary<int, PCData>();
	private Dictionary<int, NPCData> _npc = new Dictionary<int, NPCData>();
	private Dictionary<int, ActiveSkillData> _activeSkill = new Dictionary<int, ActiveSkillData>();
	private Dictionary<int, PassiveSkillData> _passiveSkill = new Dictionary<int, PassiveSkillData>();

	private Dictionary<int, ItemBaseData> _items = new Dictionary<int, ItemBaseData>();
	private Dictionary<int, int> _itemListIndex = new Dictionary<int, int>();
	private Dictionary<int, ItemPocketData> _itemPocket = new Dictionary<int, ItemPocketData>();
	private Dictionary<int, MaskData> _mask = new Dictionary<int, MaskData>();
	private Dictionary<int, SubAbilityData> _subAbility = new Dictionary<int, SubAbilityData>();
	private List<RandomOptionData> _randomOptionList = new List<RandomOptionData>();
	private Dictionary<int, ReforgeData> _reforge = new Dictionary<int, ReforgeData>();
	private Dictionary<int, SetData> _set = new Dictionary<int, SetData>();
	private Dictionary<int, AbilityData> _ability = new Dictionary<int, AbilityData>();
	private List<CostumeData> _costumeList = new List<CostumeData>();
	private Dictionary<int, CostumeData> _costume = new Dictionary<int, CostumeData>();
	private List<FaceData> _faceList = new List<FaceData>();

	private List<StageData> _stageList = new List<StageData>();
	private Dictionary<int, StageData> _stage = new Dictionary<int, StageData>();
	private Dictionary<int, StageDropData> _stageDrop = new Dictionary<int, StageDropData>();
	private List<SpotData> _spotList = new List<SpotData>();
	private Dictionary<int, SpotData> _spot = new Dictionary<int, SpotData>();
	private Dictionary<int, QuestData> _quest = new Dictionary<int, QuestData>();
	private List<SearchData> _searchList = new List<SearchData>();
	private Dictionary<int, MineData> _mine = new Dictionary<int, MineData>();
	private List<DungeonData> _dungeonList = new List<DungeonData>();
	private List<InfiniteTowerData> _infiniteTowerList = new List<InfiniteTowerData>();
	private Dictionary<int, CorpsBattleData> _corpsBattle = new Dictionary<int, CorpsBattleData>();
	private List<CorpsBattleRankData> _corpsBattleRankList = new List<CorpsBattleRankData>();
	private List<ArenaData> _arenaList = new List<ArenaData>();
	private Dictionary<int, EventData> _event = new Dictionary<int, EventData>();
	private List<PushData> _pushList = new List<PushData>();
	private List<VIPData> _vipList = new List<VIPData>();

	private List<ShopData> _shopList = new List<ShopData>();
	private Dictionary<int, ShopData> _shop = new Dictionary<int, ShopData>();
	private Dictionary<int, ShopPackageData> _shopPackage = new Dictionary<int, ShopPackageData>();
	private Dictionary<int, ShopSubscriptionData> _shopSubscription = new Dictionary<int, ShopSubscriptionData>();
	private List<CashData> _cashList = new List<CashData>();

	private List<MissionData> _missionList = new List<MissionData>();
	private List<AchievementData> _achievementList = new List<AchievementData>();
	private List<InviteRewardData> _inviteRewardList = new List<InviteRewardData>();

	public BannedWordFilter BannedWords { get; private set; }

	public DataMgr()
	{
		BannedWords = new BannedWordFilter();
	}

	private static string gameDataPath
	{
		get { return GlobalConst.PersistentDataPath + "/assetbundles/assets/resources/gamedata/"; }
	}

	#region Loading
	/// <summary>
	/// The strings the app shows before the patch: the text asset gamedata/StringData, one string a
	/// line as "id | name | description" (the form of the table sources); other lines are skipped.
	/// </summary>
	public void LoadStringDataFromResources()
	{
		TextAsset asset = Resources.Load<TextAsset>("gamedata/StringData");
		if (asset == null)
		{
			Debug.LogError("DataMgr : built-in strings are missing");
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			string[] cells = line.Split('|');
			int id;
			if (line.StartsWith("#") || int.TryParse(cells[0].Trim(), out id) == false)
				continue;
			_strings[id] = new StringRow { Name = cells.Length > 1 ? cells[1].Trim() : string.Empty, Desc = cells.Length > 2 ? cells[2].Trim() : string.Empty };
		}
	}

	/// <summary>
	/// Reads only the banned words, the first table of GameData.bytes, so that names can be checked
	/// before the rest of the data is loaded.
	/// </summary>
	public void DataLoadBannedWords()
	{
		using (BinaryReader reader = openDataFile("GameData.bytes"))
		{
			if (reader == null)
				return;
			BannedWords = new BannedWordFilter(readTable(reader, r => { BannedWordsData d = new BannedWordsData(); d.Read(r); return d; }));
		}
	}

	/// <summary>
	/// Loads the strings, then every table. The strings come first because the string-coded rows
	/// (SubAbilityData) look their names up while they are read. onFinished, when given, is called
	/// once everything is read.
	/// </summary>
	public void DataLoad(DefaultDelegate onFinished)
	{
		using (BinaryReader reader = openDataFile("StringData.bytes"))
		{
			if (reader != null)
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					int id = reader.ReadInt32();
					_strings[id] = new StringRow { Name = reader.ReadString(), Desc = reader.ReadString() };
				}
			}
		}

		using (BinaryReader r = openDataFile("GameData.bytes"))
		{
			if (r != null)
				readGameData(r);
		}

		if (onFinished != null)
			onFinished();
	}

	/// <summary>
	/// Reads every table from the bytes of a GameData.bytes file, as the server stand-in holds them.
	/// </summary>
	public void LoadGameData(byte[] gameData)
	{
		BinaryReader r = new BinaryReader(new MemoryStream(gameData));
		r.ReadInt64();
		readGameData(r);
	}

	// The order of the tables in GameData.bytes; data/GameData.tables lists the same order.
	private void readGameData(BinaryReader r)
	{
		BannedWords = new BannedWordFilter(readTable(r, x => { BannedWordsData d = new BannedWordsData(); d.Read(x); return d; }));

		_formulas.Clear();
		foreach (FormulaData f in readTable(r, x => { FormulaData d = new FormulaData(); d.Read(x); return d; }))
		{
			if (_formulas.ContainsKey((int)f.Name) == false)
				_formulas[(int)f.Name] = new List<FormulaData>();
			_formulas[(int)f.Name].Add(f);
		}

		_expList = readTable(r, x => { EXPData d = new EXPData(); d.Read(x); return d; });
		_exp = byKey(_expList, d => d.Index);
		_pc = byKey(readTable(r, x => { PCData d = new PCData(); d.Read(x); return d; }), d => d.Index);
		_npc = byKey(readTable(r, x => { NPCData d = new NPCData(); d.Read(x); return d; }), d => d.Index);
		_activeSkill = byKey(readTable(r, x => { ActiveSkillData d = new ActiveSkillData(); d.Read(x); return d; }), d => d.Index);
		_passiveSkill = byKey(readTable(r, x => { PassiveSkillData d = new PassiveSkillData(); d.Read(x); return d; }), d => d.Index);

		_items.Clear();
		_itemListIndex.Clear();
		addItems(readTable(r, x => { EquipItemData d = new EquipItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { GoodsItemData d = new GoodsItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { MaskItemData d = new MaskItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { MaterialItemData d = new MaterialItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { JewelItemData d = new JewelItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { JunkItemData d = new JunkItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { SkinItemData d = new SkinItemData(); d.Read(x); return d; }));
		addItems(readTable(r, x => { SpiritItemData d = new SpiritItemData(); d.Read(x); return d; }));
		_itemPocket = byKey(readTable(r, x => { ItemPocketData d = new ItemPocketData(); d.Read(x); return d; }), d => d.Index);
		_mask = byKey(readTable(r, x => { MaskData d = new MaskData(); d.Read(x); return d; }), d => d.Index);
		_subAbility = byKey(readTable(r, x => { SubAbilityData d = new SubAbilityData(); d.Read(x); return d; }), d => d.Index);
		_randomOptionList = readTable(r, x => { RandomOptionData d = new RandomOptionData(); d.Read(x); return d; });
		_reforge = byKey(readTable(r, x => { ReforgeData d = new ReforgeData(); d.Read(x); return d; }), d => d.Index);
		_set = byKey(readTable(r, x => { SetData d = new SetData(); d.Read(x); return d; }), d => d.Index);
		_ability = byKey(readTable(r, x => { AbilityData d = new AbilityData(); d.Read(x); return d; }), d => d.Index);
		_costumeList = readTable(r, x => { CostumeData d = new CostumeData(); d.Read(x); return d; });
		_costume = byKey(_costumeList, d => d.Index);
		_faceList = readTable(r, x => { FaceData d = new FaceData(); d.Read(x); return d; });

		_stageList = readTable(r, x => { StageData d = new StageData(); d.Read(x); return d; });
		_stage = byKey(_stageList, d => d.Index);
		_stageDrop = byKey(readTable(r, x => { StageDropData d = new StageDropData(); d.Read(x); return d; }), d => d.Index);
		_spotList = readTable(r, x => { SpotData d = new SpotData(); d.Read(x); return d; });
		_spot = byKey(_spotList, d => d.Index);
		_quest = byKey(readTable(r, x => { QuestData d = new QuestData(); d.Read(x); return d; }), d => d.Index);
		_searchList = readTable(r, x => { SearchData d = new SearchData(); d.Read(x); return d; });
		_mine = byKey(readTable(r, x => { MineData d = new MineData(); d.Read(x); return d; }), d => d.Index);
		_dungeonList = readTable(r, x => { DungeonData d = new DungeonData(); d.Read(x); return d; });
		_infiniteTowerList = readTable(r, x => { InfiniteTowerData d = new InfiniteTowerData(); d.Read(x); return d; });
		_corpsBattle = byKey(readTable(r, x => { CorpsBattleData d = new CorpsBattleData(); d.Read(x); return d; }), d => d.Index);
		_corpsBattleRankList = readTable(r, x => { CorpsBattleRankData d = new CorpsBattleRankData(); d.Read(x); return d; });
		_arenaList = readTable(r, x => { ArenaData d = new ArenaData(); d.Read(x); return d; });
		_event = byKey(readTable(r, x => { EventData d = new EventData(); d.Read(x); return d; }), d => d.Index);
		_pushList = readTable(r, x => { PushData d = new PushData(); d.Read(x); return d; });
		_vipList = readTable(r, x => { VIPData d = new VIPData(); d.Read(x); return d; });

		_shopList = readTable(r, x => { ShopData d = new ShopData(); d.Read(x); return d; });
		_shop = byKey(_shopList, d => d.Index);
		_shopPackage = byKey(readTable(r, x => { ShopPackageData d = new ShopPackageData(); d.Read(x); return d; }), d => d.Index);
		_shopSubscription = byKey(readTable(r, x => { ShopSubscriptionData d = new ShopSubscriptionData(); d.Read(x); return d; }), d => d.Index);
		_cashList = readTable(r, x => { CashData d = new CashData(); d.Read(x); return d; });

		_missionList = readTable(r, x => { MissionData d = new MissionData(); d.Read(x); return d; });
		_achievementList = readTable(r, x => { AchievementData d = new AchievementData(); d.Read(x); return d; });
		_inviteRewardList = readTable(r, x => { InviteRewardData d = new InviteRewardData(); d.Read(x); return d; });
	}

	/// <summary>
	/// A reader placed after the version, or null when the patch has not saved the file.
	/// </summary>
	private static BinaryReader openDataFile(string fileName)
	{
		string path = gameDataPath + fileName;
		if (File.Exists(path) == false)
		{
			Debug.LogError("DataMgr : no " + path);
			return null;
		}
		BinaryReader reader = new BinaryReader(new MemoryStream(Obfuscation.Util.Decrypt(File.ReadAllBytes(path))));
		reader.ReadInt64();
		return reader;
	}

	private static List<T> readTable<T>(BinaryReader reader, Func<BinaryReader, T> readRow)
	{
		int count = reader.ReadInt32();
		List<T> rows = new List<T>(count);
		for (int i = 0; i < count; i++)
			rows.Add(readRow(reader));
		return rows;
	}

	private static Dictionary<int, T> byKey<T>(List<T> rows, Func<T, int> key)
	{
		Dictionary<int, T> dic = new Dictionary<int, T>();
		foreach (T row in rows)
			dic[key(row)] = row;
		return dic;
	}

	private void addItems<T>(List<T> rows) where T : ItemBaseData
	{
		for (int i = 0; i < rows.Count; i++)
		{
			_items[rows[i].Index] = rows[i];
			_itemListIndex[rows[i].Index] = i;
		}
	}
	#endregion

	#region Strings
	/// <summary>
	/// The name text of a string id; an empty string for an unknown id.
	/// </summary>
	public string GetStringNameData(int id)
	{
		StringRow row;
		return _strings.TryGetValue(id, out row) ? row.Name : string.Empty;
	}

	public string GetStringNameData(uint id)
	{
		return GetStringNameData((int)id);
	}

	/// <summary>
	/// The description text of a string id; an empty string for an unknown id.
	/// </summary>
	public string GetStringDescData(int id)
	{
		StringRow row;
		return _strings.TryGetValue(id, out row) ? row.Desc : string.Empty;
	}
	#endregion

	#region Formula
	/// <summary>
	/// The value of the key's first row; 0 when the table has no such key.
	/// </summary>
	public float GetFormulaValue(FORMULA formula)
	{
		return getFormulaValue((int)formula);
	}

	public float GetFormulaValue(Formula formula)
	{
		return getFormulaValue((int)formula);
	}

	/// <summary>
	/// The value of the key's row whose MinLv to MaxLv range holds level; 0 when none does.
	/// </summary>
	public float GetFormulaValueByLevel(FORMULA formula, int level)
	{
		return getFormulaValueByLevel((int)formula, level);
	}

	public float GetFormulaValueByLevel(Formula formula, int level)
	{
		return getFormulaValueByLevel((int)formula, level);
	}

	private float getFormulaValue(int key)
	{
		List<FormulaData> rows;
		return _formulas.TryGetValue(key, out rows) ? (float)rows[0].Value : 0f;
	}

	private float getFormulaValueByLevel(int key, int level)
	{
		List<FormulaData> rows;
		if (_formulas.TryGetValue(key, out rows))
		{
			FormulaData row = rows.Find(f => f.MinLv <= level && level <= f.MaxLv);
			if (row != null)
				return (float)row.Value;
		}
		return 0f;
	}

	public float CriticalHitChance_Max { get { return GetFormulaValue(Formula.CriticalHitChance_Max); } }
	public float CriticalHitChance_Min { get { return GetFormulaValue(FORMULA.CRITICALHITCHANCE_MIN); } }
	public float CriticalDamage_Min { get { return GetFormulaValue(FORMULA.CRITICALDAMAGE_MIN); } }
	public float Factor_PvP { get { return GetFormulaValue(Formula.pvp_factor); } }
	public float Factor_WB { get { return GetFormulaValue(FORMULA.FACTOR_WB); } }
	#endregion

	#region Items
	private T getItem<T>(int id) where T : ItemBaseData
	{
		ItemBaseData item;
		return _items.TryGetValue(id, out item) ? item as T : null;
	}

	/// <summary>
	/// The item of any kind with this id (an EquipItemData, JewelItemData, ...), or null.
	/// </summary>
	public ItemBaseData GetItemData(int id)
	{
		return getItem<ItemBaseData>(id);
	}

	/// <summary>
	/// As GetItemData; invenIndex gets the item's position in its own table.
	/// </summary>
	public ItemBaseData GetItemData(int id, ref int invenIndex)
	{
		ItemBaseData item = getItem<ItemBaseData>(id);
		if (item != null)
			invenIndex = _itemListIndex[id];
		return item;
	}

	/// <summary>
	/// The item's name text, or an empty string for an unknown id.
	/// </summary>
	public string GetItemName(int itemId)
	{
		ItemBaseData item = GetItemData(itemId);
		return (item != null) ? GetStringNameData(item.StringIndex) : string.Empty;
	}

	public EquipItemData GetEquipItemData(int id) { return getItem<EquipItemData>(id); }
	public JewelItemData GetJewelItemData(int id) { return getItem<JewelItemData>(id); }
	public MaterialItemData GetMaterialItemData(int id) { return getItem<MaterialItemData>(id); }
	public GoodsItemData GetGoodsItemData(int id) { return getItem<GoodsItemData>(id); }
	public JunkItemData GetJunkItemData(int id) { return getItem<JunkItemData>(id); }
	public SpiritItemData GetSpiritItemData(int id) { return getItem<SpiritItemData>(id); }
	public SkinItemData GetSkinItemData(int id) { return getItem<SkinItemData>(id); }
	public MaskItemData GetMaskItemData(int id) { return getItem<MaskItemData>(id); }

	/// <summary>
	/// The mesh name of a costume, or an empty string when there is no such costume.
	/// </summary>
	public string GetCostumResource(int costumeIndex)
	{
		CostumeData costume = GetCostumeData(costumeIndex);
		return (costume != null) ? costume.ResourceName : string.Empty;
	}

	public ItemPocketData GetItemPocketData(int id) { return find(_itemPocket, id); }
	public SubAbilityData GetSubAbilityData(int id) { return find(_subAbility, id); }
	public ReforgeData GetReforgeData(int id) { return find(_reforge, id); }
	public SetData GetSetData(int setIndex) { return find(_set, setIndex); }
	public AbilityData GetAbilityData(ABILITY ability) { return find(_ability, (int)ability); }

	public RandomOptionData GetRandomOptionDataByType(ABILITY type, int starGrade)
	{
		return _randomOptionList.Find(d => d.Ability_Type == type && d.StarGrade == starGrade);
	}
	#endregion

	#region Characters, skills, costumes
	public PCData GetPCData(int charId) { return find(_pc, charId); }
	public NPCData GetNPCData(int id) { return find(_npc, id); }
	public EXPData GetExpData(int level) { return find(_exp, level); }
	public MaskData GetMaskData(int id) { return find(_mask, id); }
	public PassiveSkillData GetPassiveSkillData(int id) { return find(_passiveSkill, id); }
	public ActiveSkillData GetActiveSkillData(int id) { return find(_activeSkill, id); }
	public CostumeData GetCostumeData(int id) { return find(_costume, id); }

	/// <summary>
	/// The experience a player with totalExp needs from the start of the current level to the next
	/// one (at the last level, what he has gained in it).
	/// </summary>
	public int GetExpDataPureMaxExp(int totalExp)
	{
		int cur = expLevelRow(totalExp);
		if (cur < 0)
			return 0;
		if (cur + 1 >= _expList.Count)
			return totalExp - _expList[cur].Accumulate_EXP;
		return _expList[cur + 1].Accumulate_EXP - _expList[cur].Accumulate_EXP;
	}

	/// <summary>
	/// The experience a player with totalExp has gained since the start of the current level.
	/// </summary>
	public int GetExpDataPureExp(int totalExp)
	{
		int cur = expLevelRow(totalExp);
		return (cur < 0) ? totalExp : totalExp - _expList[cur].Accumulate_EXP;
	}

	// The row of the level reached with totalExp: the last one whose start is not above it.
	private int expLevelRow(int totalExp)
	{
		int cur = -1;
		for (int i = 0; i < _expList.Count; i++)
		{
			if (_expList[i].Accumulate_EXP <= totalExp)
				cur = i;
		}
		return cur;
	}

	public List<CostumeData> GetCostumeDataListSelectClass(CharacterClass charClass)
	{
		return _costumeList.FindAll(d => d.CharacterClass == charClass);
	}

	public List<FaceData> GetFaceDataBy(FaceCategory category, FaceRewardType rewardType, CharacterClass charClass)
	{
		return _faceList.FindAll(d => d.Category == category && d.Reward_Type == rewardType && d.CharacterClass == charClass);
	}
	#endregion

	#region Stages, world, content
	public StageData GetStageData(int stageId) { return find(_stage, stageId); }
	public StageDropData GetStageDropData(int id) { return find(_stageDrop, id); }
	public SpotData GetSpotData(int spotId) { return find(_spot, spotId); }
	public QuestData GetQuestData(int id) { return find(_quest, id); }
	public MineData GetMineData(int id) { return find(_mine, id); }
	public CorpsBattleData GetCorpsBattleData(int id) { return find(_corpsBattle, id); }
	public EventData GetEventData(int id) { return find(_event, id); }

	/// <summary>
	/// The stage that follows this one in the table, or null after the last.
	/// </summary>
	public StageData GetNextStageDataByIndex(int stageId)
	{
		return next(_stageList, _stageList.FindIndex(d => d.Index == stageId));
	}

	public List<SpotData> GetSpotDataList() { return _spotList; }

	/// <summary>
	/// The spot that follows this one in the table, or null after the last.
	/// </summary>
	public SpotData GetNextSpotDataByIndex(int spotId)
	{
		return next(_spotList, _spotList.FindIndex(d => d.Index == spotId));
	}

	public SearchData GetSearchData(int searchMapId)
	{
		return _searchList.Find(d => d.Index == searchMapId);
	}

	public SearchData GetSearchDataByRegion(Theme region)
	{
		return _searchList.Find(d => d.Region == region);
	}

	public DungeonData GetDungeonData(int index)
	{
		return _dungeonList.Find(d => d.Index == index);
	}

	public DungeonData GetDungeonData(DayType day, int level)
	{
		return _dungeonList.Find(d => d.Day_Type == day && d.Level == level);
	}

	public InfiniteTowerData GetInfiniteTowerData(int index)
	{
		return _infiniteTowerList.Find(d => d.Index == index);
	}

	public List<InfiniteTowerData> InfiniteTowerDataList
	{
		get { return _infiniteTowerList; }
	}

	public CorpsBattleRankData GetCorpsBattleRankData(int rank)
	{
		return _corpsBattleRankList.Find(d => d.Rank == rank);
	}

	public List<CorpsBattleRankData> GetListCorpsBattleRankData()
	{
		return _corpsBattleRankList;
	}

	public ArenaData GetArenaData(PVPType type)
	{
		return _arenaList.Find(d => d.PVPType == type);
	}

	public List<PushData> GetPushDataByType(PUSHTYPE type)
	{
		return _pushList.FindAll(d => d.PushType == type);
	}

	public List<PushData> GetPushDataList()
	{
		return _pushList;
	}

	public List<MissionData> GetMissionDataList() { return _missionList; }
	public List<AchievementData> GetAchievementDataList() { return _achievementList; }
	public List<InviteRewardData> GetInviteRewardDataList(SNSType snsType) { return _inviteRewardList.FindAll(d => d.SNSType == snsType); }

	public List<VIPData> GetVIPDataList()
	{
		return _vipList;
	}
	#endregion

	#region Shop
	public ShopData GetShopData(int shopId) { return find(_shop, shopId); }
	public ShopPackageData GetShopPackageData(int id) { return find(_shopPackage, id); }
	public ShopSubscriptionData GetShopSubscriptionData(int id) { return find(_shopSubscription, id); }

	/// <summary>
	/// The products of a category in table order; SELLINGTYPE.NONE takes every selling type.
	/// </summary>
	public List<ShopData> GetShopDataBy(SHOPCATEGORY category, SELLINGTYPE sellingType)
	{
		return _shopList.FindAll(d => d.Category == category && (sellingType == SELLINGTYPE.NONE || d.SellingType == sellingType));
	}

	public ShopData GetShopDataByDailyRuby()
	{
		return _shopList.Find(d => d.SellingType == SELLINGTYPE.DAILYRUBY);
	}

	/// <summary>
	/// The shop id of the cash product sold in the store as productId, or 0.
	/// </summary>
	public int GetShopIDBy(string productId)
	{
		CashData cash = _cashList.Find(d => d.ProductID == productId);
		ShopData shop = (cash != null) ? _shopList.Find(d => d.Currency == CURRENCY.CASH && d.PriceValue == cash.Index) : null;
		return (shop != null) ? shop.Index : 0;
	}

	/// <summary>
	/// The price text shown for a cash price, or an empty string.
	/// </summary>
	public string GetCashData(int priceValue)
	{
		CashData cash = _cashList.Find(d => d.Index == priceValue);
		return (cash != null) ? cash.Price : string.Empty;
	}

	/// <summary>
	/// The store product id of a cash price, or an empty string.
	/// </summary>
	public string GetProductID(int priceValue)
	{
		CashData cash = _cashList.Find(d => d.Index == priceValue);
		return (cash != null) ? cash.ProductID : string.Empty;
	}
	#endregion

	private static T find<T>(Dictionary<int, T> dic, int key) where T : class
	{
		T row;
		return dic.TryGetValue(key, out row) ? row : null;
	}

	private static T next<T>(List<T> list, int at) where T : class
	{
		return (at >= 0 && at + 1 < list.Count) ? list[at + 1] : null;
	}
}
