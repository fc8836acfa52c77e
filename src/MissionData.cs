using System.IO;
using System;
using UnityEngine;

/// <summary>
/// One row of the mission table; Read must consume fields in exactly the file's column order, since
/// BinaryReader has no field names to resync on.
/// </summary>
public class MissionData
{
    public int Index; // 인덱스
    public int StringIndex; // StringTable 인덱스
    public MissionType MissionType; // 주간, 일간 타입
    public SubjectType SubjectType; // 누가 무엇을 해야하는지 타입(몬스터 처치/우편 수령/골드 벌기 등)
    public OBJECTTYPE ObjectType; // 몬스터 처치류일 경우 몬스터들을 고를 수 있게함

    public ARGU1GROUP[] StructARGU1GROUP; // 몬스터 ID 또는 사냥존 ID
    public struct ARGU1GROUP
    {
        public ObjArgument Argu1_Type; // 몬스터 이름 변수명이랑 동일
        public string Argu1_Value; // 몬스터 정보는 MonsterID(숫자), 지역 정보는 사냥존ID
    }

    public int GoalCount; // 목표 수치(10개 처치, 10개 수령, 10만골드 벌기 등)

    public REWARDGROUP StructREWARDGROUP;
    public struct REWARDGROUP
    {
        public REWARDTYPE Reward_Type; // 보상 타입 정의, 아이템/골드/루비/메달 등
        public int Reward_Index; // 보상 아이템 ID
        public int Reward_Amount; // 보상 갯수
    }

    public void Read(BinaryReader reader)
    {
        // Any read failure is swallowed, leaving fields read so far set and the rest at their
        // defaults or previous values.
        try
        {
            Index = reader.ReadInt32(); // 인덱스
            StringIndex = reader.ReadInt32(); // StringTable 인덱스

            MissionType = (MissionType)reader.ReadInt32(); // 주간, 일간 타입
            SubjectType = (SubjectType)reader.ReadInt32(); // 누가 무엇을 해야하는지 타입(몬스터 처치/우편 수령/골드 벌기 등)
            ObjectType = (OBJECTTYPE)reader.ReadInt32(); // 몬스터 처치류일 경우 몬스터들을 고를 수 있게함

            // Always two argument slots per row; unused slots are still present in the file and
            // must be read to keep later offsets aligned.
            StructARGU1GROUP = new ARGU1GROUP[2]; // 몬스터 ID 또는 사냥존 ID
            for (int i = 0; i < 2; i++)
            {
                StructARGU1GROUP[i].Argu1_Type = (ObjArgument)reader.ReadInt32(); // 몬스터 이름 변수명이랑 동일
                // ReadString expects a 7-bit length prefix, so a numeric monster ID arrives here
                // as text, not as an Int32.
                StructARGU1GROUP[i].Argu1_Value = reader.ReadString(); // 몬스터 정보는 MonsterID(숫자), 지역 정보는 사냥존ID
            }
            GoalCount = reader.ReadInt32(); // 목표 수치(10개 처치, 10개 수령, 10만골드 벌기 등)

            StructREWARDGROUP.Reward_Type = (REWARDTYPE)reader.ReadInt32(); // 보상 타입 정의, 아이템/골드/루비/메달 등
            StructREWARDGROUP.Reward_Index = reader.ReadInt32(); // 보상 아이템 ID
            StructREWARDGROUP.Reward_Amount = reader.ReadInt32(); // 보상 갯수
        }
        catch (Exception e) { }
    }
}
