/*
 * Fills one passive skill record from a binary stream by reading its fields in declaration order
 * with BinaryReader. Read is the only entry point: it needs the reader placed at the record's
 * first byte, and when every read succeeds it leaves the reader just past the record. Any
 * exception is caught and dropped, so fields read before the failure keep their new values and
 * later ones keep their old ones.
 */
using System.IO;
using System;
using UnityEngine;

public class PassiveSkillData
{
    public int Index;
    public int StringIndex;
    public int OnHeadTagIndex;
    public bool DisplayUI;
    public SkillType SkillType;
    public int SkillGroup;
    public bool IsGuildSkill;
    public CharacterClass CharacterClass;
    public int UpgradeLevel;
    public int UpgradeMaxLv;
    public int SpiritIndex;
    public int AmountSpiritForUpgrade;
    public int GoldForUpgrade;
    public int GuildPointForUpgrade;
    public ABILITYGROUP[] StructABILITYGROUP;
    public struct ABILITYGROUP
    {
        public ABILITY Ability_Type;
        public float[] Ability_Arg;
    }
    public string AtlasName;
    public string ResourceName;
    public string AssetBundleName;
    public string CodeName;
    public int SkillCP;
    public int UI_CurSkillInfo_StringIndex;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            StringIndex = reader.ReadInt32();
            OnHeadTagIndex = reader.ReadInt32();
            // ReadBoolean takes one byte, unlike the four-byte integer reads around it, so this
            // record's layout mixes field widths.
            DisplayUI = reader.ReadBoolean();
            SkillType = (SkillType)reader.ReadInt32();
            SkillGroup = reader.ReadInt32();
            IsGuildSkill = reader.ReadBoolean();
            CharacterClass = (CharacterClass)reader.ReadInt32();
            UpgradeLevel = reader.ReadInt32();
            UpgradeMaxLv = reader.ReadInt32();
            SpiritIndex = reader.ReadInt32();
            AmountSpiritForUpgrade = reader.ReadInt32();
            GoldForUpgrade = reader.ReadInt32();
            GuildPointForUpgrade = reader.ReadInt32();
            // Exactly two groups are always read, each one integer type plus four floats, so this
            // block spans 2 × 20 = 40 bytes whatever the values are.
            StructABILITYGROUP = new ABILITYGROUP[2];
            for (int i = 0; i < 2; i++)
            {
                StructABILITYGROUP[i].Ability_Type = (ABILITY)reader.ReadInt32();
                StructABILITYGROUP[i].Ability_Arg = new float[4];
                for (int j = 0; j < 4; j++)
                {
                    StructABILITYGROUP[i].Ability_Arg[j] = reader.ReadSingle();
                }
            }
            AtlasName = reader.ReadString();
            ResourceName = reader.ReadString();
            AssetBundleName = reader.ReadString();
            CodeName = reader.ReadString();
            SkillCP = reader.ReadInt32();
            UI_CurSkillInfo_StringIndex = reader.ReadInt32();
        }

        catch (Exception e) { }
    }
}
