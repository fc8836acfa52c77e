using System.IO;
using System;
using UnityEngine;

/// <summary>
/// One row of the monster table; every field is read in declaration order, so adding or reordering
/// a field shifts every value after it.
/// </summary>
public class NPCData
{
    public int Index; // Index 값
    public int StringIndex; // 국가별 이름 가져오기
    public CharacterType CharacterType; // 필드, 보스, 일반, 이벤트몬스터
    public MonsterType MonsterType; // 몬스터 타입
    public int Level; // 레벨
    public CharacterGrade CharacterGrade; // 몬스터 등급
    public bool IsBossHP; // 보스 HP 표시 여부
    public FactionType Faction; // 몬스터 종족

    public float Life; // 체력
    public float AttackMin; // 최소 공격력
    public float AttackMax; // 최대 공격력
    public float Armor; // 방어력
    public float Resist_CC; // 저항
    public float Activate_CC;

    public float ElementAttack_Fire; // 불공격
    public float ElementAttack_Ice; // 얼음공격
    public float ElementAttack_Poison; // 독속성 공격
    public float ElementAttack_Electricity; // 번개속성 공격
    public float ElementAttack_Dark; // 암흑속성 공격
    public float ElementAttack_Light; // 신성속성 공격
    public float ElementAttack_All; // 전속성 공격

    public float ElementResistance_Fire; // 불저항
    public float ElementResistance_Ice; // 얼음저항
    public float ElementResistance_Poison; // 독속성 저항
    public float ElementResistance_Electricity; // 번개속성 저항
    public float ElementResistance_Dark; // 암흑속성 저항
    public float ElementResistance_Light; // 신성속성 저항

    public float ChanceToBlock; // 블록 확률
    public float CriticalHitChance; // 크리발동확률
    public float CiriticalDamage; // 크리추가 피해

    public int[] PassiveSkillIndex; // 패시브 스킬
    public float MoveSpeed; // 몬스터 이동속도
    public float AttackSpeed; // 몬스터 공속
    public BattleType BattleType; // 원거리 몹인지 근거리 몹인지
    public MoveType MoveType; // 몬스터 공중 지상
    public int ColliderPassGrade;

    public int[] MonsterParts; // 잘려 나가는 부위들

    public ItemDropCondition ItemDrop_Condition; // 드랍 아이템 조건
    public string AssetBundleName; // 몬스터 번들 이름
    public string CodeName; // 리소스 이름
    public string MaterialName; // 머테리얼 변경시 사용

    public float LifePerSecond; // 초당 생명력 회복/감소량
    public float LifePerHit; // 타격당 생명력 회복량

    public void Read(BinaryReader reader)
    {
        // On an exception the remaining fields keep defaults, and arrays allocated before the
        // failure stay partly filled with zeros.
        try
        {
            Index = reader.ReadInt32();
            StringIndex = reader.ReadInt32();
            CharacterType = (CharacterType)reader.ReadInt32();
            MonsterType = (MonsterType)reader.ReadInt32();
            Level = reader.ReadInt32();
            CharacterGrade = (CharacterGrade)reader.ReadInt32();
            // ReadBoolean consumes a single byte, unlike the four-byte enum and int columns around
            // it.
            IsBossHP = reader.ReadBoolean();
            Faction = (FactionType)reader.ReadInt32();
            Life = reader.ReadSingle();
            AttackMin = reader.ReadSingle();
            AttackMax = reader.ReadSingle();
            Armor = reader.ReadSingle();
            Resist_CC = reader.ReadSingle();
            Activate_CC = reader.ReadSingle();
            ElementAttack_Fire = reader.ReadSingle();
            ElementAttack_Ice = reader.ReadSingle();
            ElementAttack_Poison = reader.ReadSingle();
            ElementAttack_Electricity = reader.ReadSingle();
            ElementAttack_Dark = reader.ReadSingle();
            ElementAttack_Light = reader.ReadSingle();
            ElementAttack_All = reader.ReadSingle();
            ElementResistance_Fire = reader.ReadSingle();
            ElementResistance_Ice = reader.ReadSingle();
            ElementResistance_Poison = reader.ReadSingle();
            ElementResistance_Electricity = reader.ReadSingle();
            ElementResistance_Dark = reader.ReadSingle();
            ElementResistance_Light = reader.ReadSingle();
            ChanceToBlock = reader.ReadSingle();
            CriticalHitChance = reader.ReadSingle();
            CiriticalDamage = reader.ReadSingle();
            // Fixed at two slots; the table always stores exactly two passive skill columns per
            // monster.
            PassiveSkillIndex = new int[2];
            for (int i = 0; i < 2; i++)
            {
                PassiveSkillIndex[i] = reader.ReadInt32();
            }
            MoveSpeed = reader.ReadSingle();
            AttackSpeed = reader.ReadSingle();
            BattleType = (BattleType)reader.ReadInt32();
            MoveType = (MoveType)reader.ReadInt32();
            ColliderPassGrade = reader.ReadInt32();
            // Only one part column exists, so the array always has length 1 even though it is
            // declared as an array.
            MonsterParts = new int[1];
            for (int i = 0; i < 1; i++)
            {
                MonsterParts[i] = reader.ReadInt32();
            }
            ItemDrop_Condition = (ItemDropCondition)reader.ReadInt32();
            // These three strings are length-prefixed, so a wrong earlier column width turns later
            // reads into garbage lengths that usually throw.
            AssetBundleName = reader.ReadString();
            CodeName = reader.ReadString();
            MaterialName = reader.ReadString();
            LifePerSecond = reader.ReadSingle();
            LifePerHit = reader.ReadSingle();
        }
        catch (Exception e) { }
    }
}
