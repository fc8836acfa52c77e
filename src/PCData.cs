using System.IO;
using System;
using UnityEngine;

/// <summary>
/// One row of the player character table; fixed-size arrays here mirror a fixed count of columns in
/// the file.
/// </summary>
public class PCData
{
    public int Index;
    public int StringIndex; // StringTable
    public CharacterType CharacterType; // 클론, 마스터
    public CharacterClass CharacterClass; // 전사, 마법사, 격투가
    public CharacterGrade CharacterGrade; // 캐릭터 등급
    public int StartSpotIndex; // 시작 스팟
    public int StartGold; // 초심자 골드
    public int StartRuby; // 초심자 루비
    public int StartActionPoint; // 초심자 기력
    public int ColliderGrade;
    public DEFAULTEQUIP[] StructDEFAULTEQUIP;
    public struct DEFAULTEQUIP
    {
        public int DefaultEquipIndex; // 초심자 기본 장비
    }
    public int[] DefaultActiveSkillIndex; // 초심자 액티브 스킬들
    public int[] DefaultPassiveSkill_Index; // 초심자 패시브 스킬들

    public int Dash_Skill_Index; // 스킬 액션 데이터에서 Index값으로 호출
    public int BackDash_Skill_Index; // 스킬 액션 데이터에서 Index값으로 호출

    public int[] GroundCombo_Skill_Index; // 지상 콤보 스킬들
    public int[] AirborneCombo_Skill_Index; // 점프 상태에서 콤보 스킬들
    public int[] MountCombo_Skill_Index; // 마운트시 사용하는 콤보 스킬들
    public int[] RangeCombo_Skill_Index; // 원거리 무기시 사용하는 콤보 스킬들
    public int[] AirCombo_Skill_Index; // 공중 콤보 스킬들
    public int SwipeUpGround_Skill_Index; // 지상에서 위로 스와이프 스킬
    public int SwipeUpAirborne_Skill_Index; // 점프 상태에서 위로 스와이프 스킬
    public int SwipeUpAir_Skill_Index; // 공중에서 위로 스와이프 스킬
    public int SwipeDownGround_Skill_Index; // 지상에서 아래로 스와이프 스킬
    public int SwipeDownAirborne_Skill_Index; // 점프 상태에서 아래로 스와이프 스킬
    public int SwipeDownAir_Skill_Index; // 공중에서 아래로 스와이프 스킬
    public float AirCombo_Gravity_Rate; // 공중 콤보 상태에서 중력 배율
    public int RushAttack_Skill_Index; // 돌진 공격 스킬

    public string AssetBundleName; // PC번들 이름
    public string ResourceName; // 리소스 이름
    public string DefaultSkinName; // 기본 스킨 이름
    public void Read(BinaryReader reader)
    {
        // A failed read is silently dropped, so a partly filled row looks like a valid one to
        // callers.
        try
        {
            Index = reader.ReadInt32();
            StringIndex = reader.ReadInt32();
            CharacterType = (CharacterType)reader.ReadInt32();
            CharacterClass = (CharacterClass)reader.ReadInt32();
            CharacterGrade = (CharacterGrade)reader.ReadInt32();
            StartSpotIndex = reader.ReadInt32();
            StartGold = reader.ReadInt32();
            StartRuby = reader.ReadInt32();
            StartActionPoint = reader.ReadInt32();
            ColliderGrade = reader.ReadInt32();
            // Eight equipment columns, one per slot, read whether or not a slot is used.
            StructDEFAULTEQUIP = new DEFAULTEQUIP[8];
            for (int i = 0; i < 8; i++)
            {                
                StructDEFAULTEQUIP[i].DefaultEquipIndex = reader.ReadInt32();
            }
            DefaultActiveSkillIndex = new int[2];
            for (int i = 0; i < 2; i++)
            {
                DefaultActiveSkillIndex[i] = reader.ReadInt32();
            }
            DefaultPassiveSkill_Index = new int[3];
            for (int i = 0; i < 3; i++)
            {
                DefaultPassiveSkill_Index[i] = reader.ReadInt32();
            }

            Dash_Skill_Index = reader.ReadInt32();
            BackDash_Skill_Index = reader.ReadInt32();
            // Combo arrays have different fixed lengths (10, 2, 5, 4, 3 in this order); changing
            // any count shifts every later field in the row.
            GroundCombo_Skill_Index = new int[10];
            for (int i = 0; i < 10; i++)
            {
                GroundCombo_Skill_Index[i] = reader.ReadInt32();
            }
            AirborneCombo_Skill_Index = new int[2];
            for (int i = 0; i < 2; i++)
            {
                AirborneCombo_Skill_Index[i] = reader.ReadInt32();
            }
            MountCombo_Skill_Index = new int[5];
            for (int i = 0; i < 5; i++)
            {
                MountCombo_Skill_Index[i] = reader.ReadInt32();
            }
            RangeCombo_Skill_Index = new int[4];
            for (int i = 0; i < 4; i++)
            {
                RangeCombo_Skill_Index[i] = reader.ReadInt32();
            }
            AirCombo_Skill_Index = new int[3];
            for (int i = 0; i < 3; i++)
            {
                AirCombo_Skill_Index[i] = reader.ReadInt32();
            }
            SwipeUpGround_Skill_Index = reader.ReadInt32();
            SwipeUpAirborne_Skill_Index = reader.ReadInt32();
            SwipeUpAir_Skill_Index = reader.ReadInt32();
            SwipeDownGround_Skill_Index = reader.ReadInt32();
            SwipeDownAirborne_Skill_Index = reader.ReadInt32();
            SwipeDownAir_Skill_Index = reader.ReadInt32();

            // The only float in this block; it sits between int columns, so its position matters
            // as much as its type.
            AirCombo_Gravity_Rate = reader.ReadSingle();
            RushAttack_Skill_Index = reader.ReadInt32();

            // Strings come last; a length prefix read from the wrong offset typically throws and
            // leaves these null.
            AssetBundleName = reader.ReadString();
            ResourceName = reader.ReadString();
            DefaultSkinName = reader.ReadString();
        }

        catch (Exception e) { }
    }
}
