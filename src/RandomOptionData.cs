/*
 * Fills one random option record from a binary stream through Read: five four-byte integers, then
 * five four-byte floats, 40 bytes in all, read in declaration order. Enum values are unchecked
 * casts, and any exception is caught and dropped, so fields not yet reached keep their values.
 */
using System.IO;
using System;
using UnityEngine;

public class RandomOptionData
{
    public int Index;
    public CharacterClass CharacterClass;
    public int Probability;
    public int StarGrade;
    public ABILITY Ability_Type;
    public float Ability_MinValue;
    public float Ability_MaxValue;
    public float Ability_Growth;
    public float Ability_Rate;
    public float Ability_LifeTime;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            CharacterClass = (CharacterClass)reader.ReadInt32();
            Probability = reader.ReadInt32();
            StarGrade = reader.ReadInt32();
            Ability_Type = (ABILITY)reader.ReadInt32();
            Ability_MinValue = reader.ReadSingle();
            Ability_MaxValue = reader.ReadSingle();
            Ability_Growth = reader.ReadSingle();
            Ability_Rate = reader.ReadSingle();
            Ability_LifeTime = reader.ReadSingle();
        }

        catch (Exception e) { }
    }
}
