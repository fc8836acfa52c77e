/*
 * Holds one mission record and fills it from a binary stream in a fixed field order, with each
 * enum stored as a 32-bit int. Read must start at the record's first byte. It consumes six ints,
 * two type-and-string pairs, one type int plus ten ints, the goal count, and two reward triples.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 게임 미션 데이터
/// </summary>
public class AchievementData
{
    public int Index;
    public int StringIndex;
    public MissionType MissionType;
    public Category Category;
    public SubjectType SubjectType;
    public OBJECTTYPE ObjectType;
    public ARGU1GROUP[] StructARGU1GROUP;
    public ObjArgument Argu2_Type;
    public int[] Argu2_Value;
    public int GoalCount;
    public REWARDGROUP[] StructREWARDGROUP;
    /// <summary>
    /// Returns the same array instance as StructREWARDGROUP, so changes made through it alter this
    /// record.
    /// </summary>
    public REWARDGROUP[] StructRewardGroup { get { return StructREWARDGROUP; } }

    public AchievementData()
    {

    }

    /// <summary>
    /// 바이너리 읽기
    /// </summary>
    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            StringIndex = reader.ReadInt32();
            MissionType = (MissionType)reader.ReadInt32();
            Category = (Category)reader.ReadInt32();
            SubjectType = (SubjectType)reader.ReadInt32();
            ObjectType = (OBJECTTYPE)reader.ReadInt32();

            // The elements are structs, so each slot already exists and can be assigned field by
            // field without construction.
            StructARGU1GROUP = new ARGU1GROUP[2];

            for (int i = 0; i < 2; i++)
            {
                StructARGU1GROUP[i].Argu1_Type = (ObjArgument)reader.ReadInt32();
                // BinaryReader.ReadString reads a length prefix followed by that many bytes of
                // string data.
                StructARGU1GROUP[i].Argu1_Value = reader.ReadString();
            }

            Argu2_Type = (ObjArgument)reader.ReadInt32();
            Argu2_Value = new int[10];

            for (int i = 0; i < 10; i++)
            {
                Argu2_Value[i] = reader.ReadInt32();
            }

            GoalCount = reader.ReadInt32();

            // Each reward is three ints (12 bytes), so this block takes 24 bytes.
            StructREWARDGROUP = new REWARDGROUP[2];

            for (int i = 0; i < 2; i++)
            {
                StructREWARDGROUP[i].Reward_Type = (REWARDTYPE)reader.ReadInt32();
                StructREWARDGROUP[i].Reward_Index = reader.ReadInt32();
                StructREWARDGROUP[i].Reward_Amount = reader.ReadInt32();
            }
        }

        catch (Exception) { }
    }

    public struct ARGU1GROUP
    {
        public ObjArgument Argu1_Type;
        public string Argu1_Value;
    }

    public struct REWARDGROUP
    {
        public REWARDTYPE Reward_Type;
        public int Reward_Index;
        public int Reward_Amount;
    }
}
