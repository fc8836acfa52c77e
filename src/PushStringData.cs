/*
 * Fills one text record from a binary stream: an integer Index, then ten length-prefixed strings
 * read as Name and Description pairs for the KR, CN, TW, JP and US suffixes, in that order.
 * Reading them in any other order would put text under the wrong suffix, and exceptions are caught
 * and dropped.
 */
using System.IO;
using System;
using UnityEngine;

public class PushStringData
{
    public int Index;
    public string NameKR;
    public string DescriptionKR;
    public string NameCN;
    public string DescriptionCN;
    public string NameTW;
    public string DescriptionTW;
    public string NameJP;
    public string DescriptionJP;
    public string NameUS;
    public string DescriptionUS;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            NameKR = reader.ReadString();
            DescriptionKR = reader.ReadString();
            NameCN = reader.ReadString();
            DescriptionCN = reader.ReadString();
            NameTW = reader.ReadString();
            DescriptionTW = reader.ReadString();
            NameJP = reader.ReadString();
            DescriptionJP = reader.ReadString();
            NameUS = reader.ReadString();
            DescriptionUS = reader.ReadString();
        }

        catch (Exception e) { }
    }
}
