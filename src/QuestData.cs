/*
 * Fills one quest record from a binary stream through Read, which takes the fields in declaration
 * order. Read sizes every array itself with a fixed count, so the stream must hold exactly those
 * counts. Exceptions are caught and dropped, so a short stream leaves the fields after the failure
 * unchanged.
 */
using System.IO;
using System;
using UnityEngine;

public class QuestData
{
    public int Index;
    public int StringIndex;
    public int LevelLimit;
    /// <summary>
    /// Each time Read reaches this step it assigns a new three-entry array.
    /// </summary>
    public PREVQUEST[] StructPREVQUEST;
    public struct PREVQUEST
    {
        public int PrevQuestIndex;
    }
    public int PrevStageIndex;
    public bool IsAutoAccept;
    public OPENSPOT[] StructOPENSPOT;
    public struct OPENSPOT
    {
        public int AcceptOpenSpot;
    }
    public int WhoisNPCOfferer;
    public int WhereisSpotIndex;
    public int NpcOfferer_StringIndex;
    public int WhoisNPCRewarder;
    public int NPCRewarder_StringIndex;
    public QuestGrade QuestGrade;
    public QuestType QuestType;
    public Theme Region;
    public bool Repeatable;
    public OBJECTIVE[] StructOBJECTIVE;
    public struct OBJECTIVE
    {
        public int ObjectiveSpotIndex;
        public int ObjectiveStageIndex;
    }
    /// <summary>
    /// Returns the same array object as StructOBJECTIVE, so a write through either name changes the
    /// same entries.
    /// </summary>
    public OBJECTIVE[] StructObjective { get { return StructOBJECTIVE; } }
    public int QuestRewardIndex;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            StringIndex = reader.ReadInt32();
            LevelLimit = reader.ReadInt32();
            // All three slots are always read, whether or not they are used.
            StructPREVQUEST = new PREVQUEST[3];
            for (int i = 0; i < 3; i++)
            {
                StructPREVQUEST[i].PrevQuestIndex = reader.ReadInt32();
            }
            PrevStageIndex = reader.ReadInt32();
            // This boolean is one byte between four-byte integers, and Repeatable below is read
            // the same way.
            IsAutoAccept = reader.ReadBoolean();
            StructOPENSPOT = new OPENSPOT[3];
            for (int i = 0; i < 3; i++)
            {
                StructOPENSPOT[i].AcceptOpenSpot = reader.ReadInt32();
            }
            WhoisNPCOfferer = reader.ReadInt32();
            WhereisSpotIndex = reader.ReadInt32();
            NpcOfferer_StringIndex = reader.ReadInt32();
            WhoisNPCRewarder = reader.ReadInt32();
            NPCRewarder_StringIndex = reader.ReadInt32();
            QuestGrade = (QuestGrade)reader.ReadInt32();
            QuestType = (QuestType)reader.ReadInt32();
            Region = (Theme)reader.ReadInt32();
            Repeatable = reader.ReadBoolean();
            // Nine objective pairs are read, each a spot index and then a stage index, giving 9 ×
            // 8 = 72 bytes in that order.
            StructOBJECTIVE = new OBJECTIVE[9];
            for (int i = 0; i < 9; i++)
            {
                StructOBJECTIVE[i].ObjectiveSpotIndex = reader.ReadInt32();
                StructOBJECTIVE[i].ObjectiveStageIndex = reader.ReadInt32();
            }
            QuestRewardIndex = reader.ReadInt32();
        }

        catch (Exception e) { }
    }
}
