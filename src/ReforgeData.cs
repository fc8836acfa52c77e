/*
 * Fills one reforge record from a binary stream through Read in declaration order: four integers,
 * one float and three integers, 32 bytes in all. Exceptions are caught and dropped, so fields not
 * yet reached keep their earlier values.
 */
using System.IO;
using System;
using UnityEngine;

public class ReforgeData
{
    public int Index;
    public int Level;
    public int Max_Level;
    public MINORPARTS MinorParts;
    public float Reforge_Growth;
    public int Reforge_Cost;
    public int MeteorPowderIndex;
    public int NeedMeteorPowder;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            Level = reader.ReadInt32();
            Max_Level = reader.ReadInt32();
            MinorParts = (MINORPARTS)reader.ReadInt32();
            Reforge_Growth = reader.ReadSingle();
            Reforge_Cost = reader.ReadInt32();
            MeteorPowderIndex = reader.ReadInt32();
            NeedMeteorPowder = reader.ReadInt32();
        }

        catch (Exception e) { }
    }
}
