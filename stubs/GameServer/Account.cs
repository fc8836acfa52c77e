// Stand-in for the game server's account store: what the server keeps for one sign-in.
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
    public sealed class Account
    {
        public long UserIdx;
        public string SignInID;
        public string Session;
        // When it last signed in, on the server's clock.
        public System.DateTime LastSignIn;
        public string Name = string.Empty;
        // The character in play (SetSelectCharacter) and the one shown to others (the preset leader).
        public int SelectCharID;
        public int PresentCharID;

        public int Gold, Ruby, Topaz, Stamina, FriendPoint, EventMoney;
        public int WorldBossTicket, CorpsBattleTicket;
        // The challenge modes: the day (UTC) the daily counts are for, the daily dungeon's tickets,
        // the tower's floor (its stage), tickets and when its tickets last recovered, the arena's
        // points, searching points and charges, and the challenge stage in play (its key and row).
        public System.DateTime ChallengeDay;
        public int DungeonTickets;
        public int TowerStageID, TowerTickets;
        public System.DateTime TowerTicketSince;
        public int ArenaPoint, ArenaBrowsing, ArenaResetTickets;
        public string ChallengeSessionKey;
        public int ChallengeStageID;
        public int ChestboxSlots;
        public int GambleCount;
        // When the periods were last renewed for it (GameCalls.Renew; local time).
        public System.DateTime RenewedAt;
        // The stage in play (0 when none), its spot and the drops chosen for it at its start.
        public int PlayStageID, PlaySpotID;
        public readonly List<DropItemInfo> PlayDrops = new List<DropItemInfo>();

        // 0 off, 1 on, as GetPushSetting answers them.
        public byte PushAll = 1, NightPush = 0, Notice = 1, Search = 1, CorpsBattle = 1;
        // The answer given to each survey, by the survey's index.
        public readonly Dictionary<int, byte> SurveyAnswers = new Dictionary<int, byte>();

        // The chat channel it is in, and the place in the server's chat log up to which it has been
        // given the lines.
        public long ChatChannelID = 1;
        public long LastChatSeq;

        public readonly List<CharacterInfo> Characters = new List<CharacterInfo>();
        public readonly Dictionary<int, List<LastUseSkillMask>> Presets = new Dictionary<int, List<LastUseSkillMask>>();
        // Per character: its skills, the spots it has opened and its quests.
        public readonly Dictionary<int, List<SkillInfo>> Skills = new Dictionary<int, List<SkillInfo>>();
        public readonly Dictionary<int, List<SpotInfo>> Spots = new Dictionary<int, List<SpotInfo>>();
        public readonly Dictionary<int, List<QuestInfo>> Quests = new Dictionary<int, List<QuestInfo>>();
        // The masks owned, with the equipment set in their slots.
        public readonly List<MaskInfo> Masks = new List<MaskInfo>();
        // The costumes bought, and the preset slot shown to others (of PresentCharID).
        public readonly List<int> Costumes = new List<int>();
        public short PresentSaveType = 1;

        // Raised on every change of the item lists.
        public long ItemVersion = 1;
        public readonly List<ItemInfo> Items = new List<ItemInfo>();
        public readonly List<ItemInfo_Equip> Equips = new List<ItemInfo_Equip>();
        public readonly List<ItemInfo_Jewel> Jewels = new List<ItemInfo_Jewel>();
        long _lastItemIdx, _lastMineNo;

        // The shop: how often each product was bought, the ticket scraps of the event random box and
        // its last draw not received yet (slot, item), when the daily-ruby subscription can be
        // claimed next (none while MinValue), and the wander merchant's stock, until when it stays
        // and how often it was refreshed.
        public readonly Dictionary<int, int> Purchases = new Dictionary<int, int>();
        public int TicketScraps;
        // The box last drawn and how many boxes: the buy-again price holds for that draw again.
        public int DrawnBoxID, DrawnBoxCount;
        public readonly Dictionary<byte, ItemInfo> EventDraw = new Dictionary<byte, ItemInfo>();
        public System.DateTime NextDailyRuby = System.DateTime.MinValue;
        public List<ShopItem> WanderStock = new List<ShopItem>();
        public System.DateTime WanderUntil = System.DateTime.MinValue;
        public byte WanderRefreshCount;
        // Friends and the friend requests received (by UserIdx), the day (its daily reset) each
        // friend was last sent a gift, and a number raised on every change of them (the city's
        // friend badge).
        public readonly List<long> Friends = new List<long>();
        public readonly List<long> FriendRequests = new List<long>();
        public readonly Dictionary<long, System.DateTime> GiftSentDay = new Dictionary<long, System.DateTime>();
        public long FriendVersion;
        // The mail box, with the message of each post that has one and when each post expires (by
        // mPostIdx).
        public readonly List<Post_Info> Posts = new List<Post_Info>();
        public readonly Dictionary<long, string> PostMessages = new Dictionary<long, string>();
        public readonly Dictionary<long, System.DateTime> PostExpireAt = new Dictionary<long, System.DateTime>();
        // The progress in the missions and achievements (by their index in the tables).
        public readonly Dictionary<int, Mission_Info> Missions = new Dictionary<int, Mission_Info>();

        // The mines (veins and plunder chances), the chest boxes held (by item id) and the ones set
        // in the slots (by slot, with when each opens).
        public readonly List<Mine> Mines = new List<Mine>();
        public readonly Dictionary<int, int> Chestboxes = new Dictionary<int, int>();
        public readonly Dictionary<byte, ChestboxInfo> AssignedChestboxes = new Dictionary<byte, ChestboxInfo>();
        public readonly Dictionary<byte, System.DateTime> ChestboxOpenAt = new Dictionary<byte, System.DateTime>();
        // The searches sent out and not yet confirmed, the friends resting after one (until when),
        // the searches confirmed so far (the outcomes go in turn) and a friend lost in a bar (0: none).
        public readonly List<SearchDispatch> Searches = new List<SearchDispatch>();
        public readonly Dictionary<long, System.DateTime> RestingUntil = new Dictionary<long, System.DateTime>();
        public int SearchCount;
        public long MissingUserIdx;

        public long NewMineIdx()
        {
            return UserIdx * 1000 + ++_lastMineNo;
        }

        public long NewItemIdx()
        {
            return ++_lastItemIdx;
        }

        public ItemInfo FindItem(long itemIdx)
        {
            return Items.Find(i => i.mIdx == itemIdx);
        }

        public ItemInfo_Equip FindEquip(long itemIdx)
        {
            return Equips.Find(e => e.mIdx == itemIdx);
        }

        public ItemInfo_Jewel FindJewel(long itemIdx)
        {
            return Jewels.Find(j => j.mIdx == itemIdx);
        }

        public CharacterInfo FindCharacter(int charID)
        {
            return Characters.Find(c => c.mCharID == charID);
        }
    }
}
