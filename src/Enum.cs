/// <summary>
/// Defines the game's shared integer codes as plain enums, with no methods, fields or shared state.
/// Apart from Status, every enum numbers its members implicitly from 0 in declaration order and
/// ends in Max, which therefore equals the count of members before it. Status instead gives
/// explicit values that fall into three bit ranges that do not overlap. Several enums reuse the
/// same member names with different numbers, so a value carries its meaning only together with its
/// enum type.
/// </summary>
public enum BuyingType
{
	None = 0,
	Ruby,
	Gold,
	/// <summary>
	/// BuyingType.Package is 3 but SellingType.Package is 1, so a numeric cast between these enums
	/// gives a different member; converting by name keeps the match.
	/// </summary>
	Package,
	MonthlyPackage,
	Gacha,
	PromotionGame,
	RandomBox,
	RandomBoard,
	PopupShop,
	/// <summary>
	/// Max is 10 (None through PopupShop), so a loop from 0 up to but not including Max visits each
	/// member once.
	/// </summary>
	Max,
}
public enum Location
{
	None = 0,
	Stage,
	Shop,
	Spot,
	Dungeon,
	Infinite,
	Event,
	Max,
}
public enum MissionType
{
	/// <summary>
	/// Daily is 0, so default(MissionType) and an unset field read as Daily, not as an empty value;
	/// MonsterType, PVPType, SNSType and others that lack None behave the same way.
	/// </summary>
	Daily = 0,
	Weekly,
	Monthly,
	Achievement,
	Max,
}
public enum MonsterType
{
	Normal = 0,
	Giant,
	Human,
	Corps,
	Max,
}
public enum MoveType
{
	None = 0,
	Ground,
	Fixture,
	Sky,
	All,
	Max,
}
public enum NarrationCondition
{
	None = 0,
	Accept,
	Entertoobjectivestage_1,
	Entertoobjectivestage_2,
	Entertoobjectivestage_3,
	Entertoobjectivestage_4,
	Entertoobjectivestage_5,
	Clear,
	Max,
}
public enum ObjArgument
{
	None = 0,
	MissionType,
	Category,
	StarGrade,
	CharacterClass,
	StarScore,
	DayType,
	Floor,
	QuestGrade,
	StageType,
	SNSType,
	TargetLevel,
	TargetCP,
	UpgradeLevel,
	JewelType,
	StageIndex,
	DungeonIndex,
	CorpsBattleIndex,
	QuestIndex,
	NPCIndex,
	MaskIndex,
	SkillIndex,
	CharacterGrade,
	ranking_max_rate,
	ranking_min_rate,
	ranking,
	ranking_min,
	ranking_max,
	/// <summary>
	/// Max is 28 here. Inserting a member anywhere above shifts every later number, so a stored or
	/// sent integer would then name a different member.
	/// </summary>
	Max,
}
public enum ObjectType
{
	None = 0,
	Clear_Mission,
	Clear_Achievement,
	Send_FriendatHunting,
	Missing_Friend,
	Find_Mine,
	Find_Friend,
	Join_Plunder,
	Plunder_Gold,
	Get_Chest,
	Open_Chest,
	Find_Merchant,
	Find_Quest,
	SpendGold,
	SpendRuby,
	Join_GambleHammer,
	Jackpot_GambleHammer,
	Get_Gold,
	Open_AllRandomBoard,
	Levelup_Class,
	UpgradeCP,
	Join_Arena,
	Get_ArenaScore,
	ArenaRanking,
	Arena_NewRecording,
	Victory_Arena,
	Join_GuildWar,
	Victory_GuildWar,
	Clear_Stage,
	Clear_Dungeon,
	Join_Infinite,
	Clear_Infinite,
	Join_CorpsBattle,
	Clear_CorpsBattle,
	Open_CorpsBattle,
	Revival,
	Clear_Quest,
	Kill_Monster,
	Attain_Combo,
	Wear_Equip,
	Get_Equip,
	Get_Jewel,
	Upgrade_Equip,
	Upgrade_Jewel,
	Starup_Equip,
	Ultimate_Equip,
	Enable_Skill,
	Upgrade_Skill,
	MaskFullSet,
	Join_Guild,
	Add_Friend,
	Add_SNSFriend,
	Login_SNS,
	Join_Stage,
	Join_Dungeon,
	CharacterGrade,
	Starup_Jewel,
	/// <summary>
	/// Max is 57. A new member added just before Max keeps every existing number unchanged.
	/// </summary>
	Max,
}
public enum PartsType
{
	None = 0,
	Weapon,
	Armor,
	Accessory,
	Max,
}
public enum PointType
{
	None = 0,
	Arenapoint,
	Guildpoint,
	Max,
}
public enum PVPType
{
	Personal = 0,
	Guild,
	Plunder,
	Max,
}
public enum PushReceiverType
{
	All = 0,
	Me,
	Friends,
	GuildMaster,
	Max,
}
public enum PushType
{
	SearchResult = 0,
	BattleCorps,
	Guildwar,
	Newie_Checkin,
	Logout_Hour,
	Logout_Day,
	Logout_Week,
	PurchaseFree,
	Max,
}
public enum ProductType
{
	None = 0,
	Ruby,
	Gold,
	Item,
	Skill,
	Skill_7Days,
	ActionPoint,
	Gacha,
	Max,
}
public enum ProjectileType
{
	None = 0,
	Self,
	Object,
	Max,
}
public enum QuestGrade
{
	None = 0,
	Main,
	Sub,
	Search,
	Max,
}
public enum QuestType
{
	None = 0,
	Normal,
	Series,
	Search,
	Max,
}
public enum RangeType
{
	None = 0,
	Long,
	Middle,
	Short,
	Melee,
	Range,
	Max,
}
public enum RateType
{
	Each = 0,
	Sametime,
	All,
	Max,
}
public enum RewardType
{
	None = 0,
	Item,
	Gold,
	Ruby,
	Arenapoint,
	ActionPoint,
	FriendShipPoint,
	VIPEXP,
	PopupShop,
	Shop,
	Gacha,
	Max,
}
public enum RightOfUsing
{
	None = 0,
	Character,
	Account,
	Max,
}
public enum GmSendType
{
    None = 0,
    PostBox,
    PopUp,
    Max,
}
public enum GmPushType
{
    None = 0,
    Event,
    Mission,
    System,
    Guildwar,
    Revenge,
    PostBox,
    Addfriend,
    Max,
}
public enum SNSType
{
	Hive = 0,
	Facebook,
	Max,
}
public enum SPReward
{
	None = 0,
	CorpsBattle,
	RareChest,
	Merchant,
	Mine,
	Max,
}
public enum SellingType
{
	None = 0,
	Package,
	MonthlyPackage,
	RandomBox,
	RandomBoard,
	PopupShop,
	/// <summary>
	/// The lowercase members start at 6 (upgradepackage). Enum.Parse is case-sensitive by default,
	/// so "UpgradePackage" fails unless ignoreCase is passed.
	/// </summary>
	upgradepackage,
	dailyruby,
	firstpurchasemonthly,
	goldbeginner,
	rubybeginner,
	Max,
}
public enum ShopCategory
{
	None = 0,
	hotevent,
	Ruby,
	Package,
	Gacha,
	Currency,
	ArenaShop,
	GuildShop,
	EventShop,
	PopupShop,
    Lobby,
	Max,
}
public enum SkillObjectType
{
	None = 0,
	BulletProjectile,
	DefaultProjectile,
	GuidedProjectile,
	DamageZone,
	DeathBomb,
	IceShield,
	ShieldRush,
	ChangeStatus,
	DeadMarkBomb,
	Cannonade,
	Rush,
	Fury,
	MoonSlash,
	GuidedSoul,
	ChainLightning,
	PoisonShield,
	PoisonEffect,
	FreezingArea,
	Summon,
	DropDelayedBomb,
	DelayedRange,
	Leap,
	Max,
}
public enum SkillType
{
	Base = 0,
	Special,
	Support,
	Blessing,
	Buff,
	Mount,
	SwipeUp,
	SwipeDown,
	Max,
}
public enum SpotType
{
	City = 0,
	Main,
	Elite,
	Boss,
	Sub,
	Max,
}
public enum StageType
{
	Main = 0,
	Sub,
	Corps,
	PVP,
	Max,
}
public enum Status
{
	None = 0,
	/// <summary>
	/// The values from here to FURY are single bits. CONFUSION through FURY are 2^20 to 2^23, and
	/// INVINCIBLE through RESTRICTION are 2^16 to 2^19. Declaration order does not matter because
	/// each value is explicit.
	/// </summary>
	CONFUSION = 1048576,
	INVISABLE = 2097152,
	PENETRATION = 4194304,
	FURY = 8388608,
	INVINCIBLE = 65536,
	SUPERARMOR = 131072,
	HIDE = 262144,
	RESTRICTION = 524288,
	/// <summary>
	/// IDLE through RUSH are the fifteen multiples of 16 from 16 to 240, so they use only bits 4 to
	/// 7. They are separate numbers, not independent flags: JUMPDOWN (48) equals MOVE (32) | IDLE
	/// (16).
	/// </summary>
	IDLE = 16,
	MOVE = 32,
	JUMPDOWN = 48,
	SPAWN = 64,
	ATTACK = 80,
	GROGGY = 96,
	DAMAGED = 112,
	PUSHED = 128,
	PULLED = 144,
	AIRBORNE = 160,
	DOWNED = 176,
	FALLED = 192,
	ROLLED = 208,
	THROWN = 224,
	RUSH = 240,
	/// <summary>
	/// STUN and FROZEN use bits 0 and 1. Max here is 3, which is STUN | FROZEN and not a member
	/// count as in the other enums.
	/// </summary>
	STUN = 1,
	FROZEN = 2,
	Max = 3,
}
public enum SubjectType
{
	Player = 0,
	Guild,
	Max,
}
public enum TargetType
{
	None = 0,
	Enemy,
	All,
	Self,
	Friend,
	Max,
}
public enum Theme
{
	None = 0,
	Rekluse,
	EasternLerad,
	NorthernScutum,
	WesternOerwoud,
	WesternMeln,
	WesternDivintas,
	NorthernLerad,
	SouthernScutum,
	SouthernMeln,
	EasternDivintas,
	Lerad,
	Scutum,
	Oerwoud,
	Meln,
	Divintas,
	Max,
}
public enum TutorialStartType
{
	None = 0,
	QuestAppear,
	QuestRewardFirst,
	QuestClear,
	TutorialComplete,
	EnterStage,
	StageClear,
	TutorialTrigger,
	LevelUpFirst,
	GetSkillFirst,
	UIStarUpgrade,
	UIUltimateUpgrade,
	UISubAbilityReset,
	UIJewelEquip,
	UISkill,
	UISearch,
	UICorpsBattle,
	UIMine,
	UIGambleHammer,
	UIArena,
	UIDungeon,
	UIInfinityTower,
	UIAlbum,
	/// <summary>
	/// Max is 23, counting None through UIAlbum.
	/// </summary>
	Max,
}
public enum UserType
{
	Normal = 0,
	Dormant,
	Lookaway,
	Newie,
	All,
	Max,
}
public enum UsingType
{
	None = 0,
	Manual,
	Auto,
	Max,
}
public enum VIPReward
{
	None = 0,
	ActionPoint_AutoRecovery_Max,
	Infinite_Ticket_Limit,
	Search_Member_Max,
	Chest_NumberofSlot,
	PC_Frame,
	Preset_NumberofPreset,
	ItemOptionReset_NumberofLock,
	Search_FreeQuickSearch_DailyLimit,
	GambleHammer_DailyLimit,
	Arena_Ticket_DailyLimit,
	Arena_MM_Reset_Free,
    /// <summary>
    /// Max is 12 (None through Arena_MM_Reset_Free).
    /// </summary>
    Max,
}
public enum purchaselimittype
{
	/// <summary>
	/// The lowercase none is still 0, so it is this enum's default value.
	/// </summary>
	none = 0,
	period,
	sellingtype,
	Max,
}
