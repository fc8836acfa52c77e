/*
 * Client-side records pair server state (Info) with client table data (Data) for quests, passive
 * skills and spots, and define table rows for VIP levels, world bosses and world boss rewards.
 * Each row type fills itself through Read, which consumes fields in a fixed order that must match
 * the binary layout exactly. Any exception inside Read is swallowed, so fields read before it keep
 * their values and the rest stay at defaults.
 */
using UnityEngine;
using System.IO;
using masquerade_netmodule;

// Server/Client 데이타 병합 /////////////////////////////////////////////////////////////////////////////////////////////
// Quest 정보
public class QuestInfo_Client
{
    public bool                 IsNew;          // NEW 사인을 세우기 위해 필요.
    public float                CloseTime;      // 닫힌 시간. 조금 있다 열려요.
    public float                SaveRealTime;   // 서버에 Save한 시간.
    public QuestInfo            Info;           // 서버 정보

    public QuestData            Data;           // 클라이언트 정보
}

// 패시브 스킬 정보
public class PassiveSkill_Client
{
    public SkillInfo            Info;               // 서버 정보
    public PassiveSkillData     Data;               // 클라이언트 정보

    public PassiveSkill_Client()
    {
        // Info starts as an empty SkillInfo so it is not null, while Data starts null and must be
        // checked before use.
        Info = new SkillInfo();
        Data = null;
    }
}

// 스팟 하나의 정보
public class SpotInfo_Client
{
    public int                  StageID;            // 스테이지 ID
    public SpotData             Data;               // 클라이언트 정보
    public SpotInfo             Info;               // 서버 정보
}

// VIP 제도
public class VIPData
{
    public int Index;
    public int StringIndex;
    public int Accumulate_VIPEXP;
    public REWARDGROUP[] StructREWARDGROUP;
    public string ResourceName1;
    public string ResourceName2;

    public VIPData()
    {

    }

    public void Read(BinaryReader reader)
    {
        try
        {
            // The layout is three Int32 values, then four reward groups of three Int32 each, then
            // two strings: 12 + 48 = 60 bytes before the first string.
            this.Index = reader.ReadInt32();
            this.StringIndex = reader.ReadInt32();

            this.Accumulate_VIPEXP = reader.ReadInt32();

            // Exactly four groups are always allocated. Because REWARDGROUP is a struct, each
            // array element already exists and can be written in place without being constructed.
            StructREWARDGROUP = new REWARDGROUP[4];
            for(int i = 0; i < 4; i++)
            {
                StructREWARDGROUP[i].Reward_Type = (VIPReward)reader.ReadInt32();
                StructREWARDGROUP[i].Reward_Index = reader.ReadInt32();
                StructREWARDGROUP[i].Reward_Amount = reader.ReadInt32();
            }

            // ReadString expects a length-prefixed string, so both names must be written with the
            // matching BinaryWriter format.
            this.ResourceName1 = reader.ReadString();
            this.ResourceName2 = reader.ReadString();
        }
        catch (System.Exception)
        {

        }
    }

    /// <summary>
    /// As a value type, an element assigned through the array index is changed inside the array
    /// itself, not in a copy.
    /// </summary>
    public struct REWARDGROUP
    {
        public VIPReward Reward_Type;
        public int Reward_Index;
        public int Reward_Amount;
    }
}


// WorldBoss

public class WorldBossData
{
    public int Index;
    public int StringIndex;
    public DayType Day_Type;
    public string BackGroundScene_Name;
    public string Prefap_Name;
    public int NPCIndex;
    public long BossHP;
    public int rewardindex;
    public string BossResourceName_title;
    public string BossResourceName_main;
    public string BossResourceName_tooltip;

    public WorldBossData()
    {

    }

    public void Read(BinaryReader reader)
    {
        try
        {
            this.Index = reader.ReadInt32();
            this.StringIndex = reader.ReadInt32();
            this.Day_Type = ((DayType)reader.ReadInt32());
            this.BackGroundScene_Name = reader.ReadString();
            this.Prefap_Name = reader.ReadString();
            this.NPCIndex = reader.ReadInt32();
            // BossHP is the only 8-byte integer in this row, and the writer must match that width.
            this.BossHP = reader.ReadInt64();
            this.rewardindex = reader.ReadInt32();
            this.BossResourceName_title = reader.ReadString();
            this.BossResourceName_main = reader.ReadString();
            this.BossResourceName_tooltip = reader.ReadString();
        }
        catch (System.Exception)
        {

        }
    }
}

public class WorldBossRewardData
{
    public int Index;
    public int StringIndex;
    public REWARDCATEGORY Reward_category;
    public int Reward_ranking;
    public float ranking_min;
    public float ranking_max;
    public REWARDGROUP StructREWARDGROUP;

    public WorldBossRewardData()
    {

    }

    public void Read(BinaryReader reader)
    {
        try
        {
            this.Index = reader.ReadInt32();
            this.StringIndex = reader.ReadInt32();
            this.Reward_category = (REWARDCATEGORY)reader.ReadInt32();
            this.Reward_ranking = reader.ReadInt32();
            // The ranking bounds are 4-byte floats, unlike the integer fields around them.
            this.ranking_min = reader.ReadSingle();
            this.ranking_max = reader.ReadSingle();
            // StructREWARDGROUP is a struct field, so these assignments write into this object's
            // own copy.
            this.StructREWARDGROUP.reward_type = (REWARDTYPE)reader.ReadInt32();
            this.StructREWARDGROUP.reward_index = reader.ReadInt32();
            this.StructREWARDGROUP.Reward_amount = reader.ReadInt32();
        }
        catch (System.Exception)
        {

        }
    }

    public struct REWARDGROUP
    {
        public REWARDTYPE reward_type;
        public int reward_index;
        public int Reward_amount;
    }
}
