/*
 * Fills one quest reward record from a binary stream through Read. After Index come three integer
 * amounts, then five generic item pairs, then three name-suffixed blocks, each holding three item
 * pairs and one skill index. Every field is a four-byte integer and every count is fixed, so a
 * complete record is always 16 + 40 + 3 × 28 = 140 bytes. Exceptions are caught and dropped.
 */
using System.IO;
using System;
using UnityEngine;

public class QuestRewardData
{
    public int Index;
    public int Reward_Money;
    public int Reward_Ruby;
    public int Reward_Exp;
    public REWARDITEM[] StructREWARDITEM;
    public struct REWARDITEM
    {
        public int Reward_ItemIndex;
        public int Reward_Amount_Item;
    }
    public REWARDFORLAMBAST[] StructREWARDFORLAMBAST;
    public struct REWARDFORLAMBAST
    {
        public int Reward_ItemIndexForLambast;
        public int Reward_Amount_ItemForLambast;
    }
    public int Reward_SkillIndexForLambast;
    public REWARDFORPHAEDRA[] StructREWARDFORPHAEDRA;
    public struct REWARDFORPHAEDRA
    {
        public int Reward_ItemIndexForPhaedra;
        public int Reward_Amount_ItemForPhaedra;
    }
    public int Reward_SkillIndexForPheadra;
    public REWARDFORREAPER[] StructREWARDFORREAPER;
    public struct REWARDFORREAPER
    {
        public int Reward_ItemIndexForReaper;
        public int Reward_Amount_ItemForReaper;
    }
    public int Reward_SkillIndexForReaper;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            Reward_Money = reader.ReadInt32();
            Reward_Ruby = reader.ReadInt32();
            Reward_Exp = reader.ReadInt32();
            // Each of the five slots is read as an item index and then an amount, 8 bytes per
            // slot.
            StructREWARDITEM = new REWARDITEM[5];
            for (int i = 0; i < 5; i++)
            {
                StructREWARDITEM[i].Reward_ItemIndex = reader.ReadInt32();
                StructREWARDITEM[i].Reward_Amount_Item = reader.ReadInt32();
            }
            // This block with its skill index and the two blocks that follow share one shape,
            // three item pairs then one skill integer for 28 bytes each, read in the order
            // Lambast, Phaedra, Reaper.
            StructREWARDFORLAMBAST = new REWARDFORLAMBAST[3];
            for (int i = 0; i < 3; i++)
            {
                StructREWARDFORLAMBAST[i].Reward_ItemIndexForLambast = reader.ReadInt32();
                StructREWARDFORLAMBAST[i].Reward_Amount_ItemForLambast = reader.ReadInt32();
            }
            Reward_SkillIndexForLambast = reader.ReadInt32();
            StructREWARDFORPHAEDRA = new REWARDFORPHAEDRA[3];
            for (int i = 0; i < 3; i++)
            {
                StructREWARDFORPHAEDRA[i].Reward_ItemIndexForPhaedra = reader.ReadInt32();
                StructREWARDFORPHAEDRA[i].Reward_Amount_ItemForPhaedra = reader.ReadInt32();
            }
            Reward_SkillIndexForPheadra = reader.ReadInt32();
            StructREWARDFORREAPER = new REWARDFORREAPER[3];
            for (int i = 0; i < 3; i++)
            {
                StructREWARDFORREAPER[i].Reward_ItemIndexForReaper = reader.ReadInt32();
                StructREWARDFORREAPER[i].Reward_Amount_ItemForReaper = reader.ReadInt32();
            }
            // This is the record's last read, and a successful call leaves the reader at the byte
            // after these 140.
            Reward_SkillIndexForReaper = reader.ReadInt32();
        }

        catch (Exception e) { }
    }
}
