// Stand-in for the game server's new-account defaults: what a first sign-in starts with. The ids
// follow the game's id scheme (item id = type digit, then kind; the thousands digit is the star
// grade) and must match the rows in data/.
using System.Collections.Generic;
using masquerade_netmodule;

namespace GameServer
{
    public static class Seed
    {
        // One character of each class: Lambast, Phaedra, Reaper.
        public static readonly int[] CharacterIDs = { 101, 102, 103 };

        public const int Gold = 10000;
        public const int Ruby = 100;
        public const int Stamina = 60;
        public const int WorldBossTicket = 3;
        public const int CorpsBattleTicket = 3;
        public const int ChestboxSlots = 4;

        // A one-star weapon for each class, and drilling tools (GlobalConst.matDrillingToolID).
        public static readonly int[] EquipIDs = { 101011000, 102011000, 103011000 };
        public static readonly int[,] Items = { { 602011000, 5 } };

        public static void Fill(Account account)
        {
            foreach (int charID in CharacterIDs)
            {
                account.Characters.Add(new CharacterInfo { mCharID = charID, mLevel = 1 });
                account.Presets[charID] = new List<LastUseSkillMask> { new LastUseSkillMask { mSaveType = 1, mPresetName = string.Empty } };
            }
            account.SelectCharID = CharacterIDs[0];
            account.PresentCharID = CharacterIDs[0];
            account.Gold = Gold;
            account.Ruby = Ruby;
            account.Stamina = Stamina;
            account.WorldBossTicket = WorldBossTicket;
            account.CorpsBattleTicket = CorpsBattleTicket;
            account.ChestboxSlots = ChestboxSlots;
            foreach (int equipID in EquipIDs)
            {
                account.Equips.Add(new ItemInfo_Equip { mID = equipID, mIdx = account.NewItemIdx(), mCnt = 1 });
            }
            for (int i = 0; i < Items.GetLength(0); i++)
            {
                account.Items.Add(new ItemInfo { mID = Items[i, 0], mIdx = account.NewItemIdx(), mCnt = (short)Items[i, 1] });
            }
        }
    }
}
