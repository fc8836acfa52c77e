/*
 * Fills one push notification record from a binary stream through Read, in field order. It mixes
 * four-byte integers with length-prefixed strings, so the record has no fixed size and reading
 * must start at the record's first byte. A thrown exception is caught and dropped, which leaves
 * every later field at its earlier value.
 */
using System.IO;
using System;
using UnityEngine;

public class PushData
{
    public int Index;
    public PUSHTYPE PushType;
    public PushReceiverType PushReceiverType;
    public int batch;
    public CountryType CountryType;
    public int AfterTime;
    public int RefTime;
    public string Sound;
    public string Soundios;
    public string Notice_Type;
    public int Vibration;
    public string IconName;
    public int TitleStringIndex;
    public int MsgShortStringIndex;
    public int MsgShortiosStringIndex;
    public int messagelongStringIndex;
    public int TickerStringIndex;
    public string ImageUrl;
    public LinkType LinkType;
    public int LinkUrl;
    public string active;
    public string broadcastAction;
    public int bucketType;
    public int bucketSize;
    public string bigPicture;

    public void Read(BinaryReader reader)
    {
        try
        {
            Index = reader.ReadInt32();
            // Enum fields are plain casts of the integer that was read, so a number with no named
            // member is kept as it is rather than rejected.
            PushType = (PUSHTYPE)reader.ReadInt32();
            PushReceiverType = (PushReceiverType)reader.ReadInt32();
            batch = reader.ReadInt32();
            CountryType = (CountryType)reader.ReadInt32();
            AfterTime = reader.ReadInt32();
            RefTime = reader.ReadInt32();
            // Each ReadString first reads its own length prefix, so a single wrong length shifts
            // every field after it.
            Sound = reader.ReadString();
            Soundios = reader.ReadString();
            Notice_Type = reader.ReadString();
            Vibration = reader.ReadInt32();
            IconName = reader.ReadString();
            TitleStringIndex = reader.ReadInt32();
            MsgShortStringIndex = reader.ReadInt32();
            MsgShortiosStringIndex = reader.ReadInt32();
            messagelongStringIndex = reader.ReadInt32();
            TickerStringIndex = reader.ReadInt32();
            ImageUrl = reader.ReadString();
            LinkType = (LinkType)reader.ReadInt32();
            // LinkUrl is read as a four-byte integer, not as a string.
            LinkUrl = reader.ReadInt32();
            active = reader.ReadString();
            broadcastAction = reader.ReadString();
            bucketType = reader.ReadInt32();
            bucketSize = reader.ReadInt32();
            bigPicture = reader.ReadString();
        }

        catch (Exception e) { }
    }
}
