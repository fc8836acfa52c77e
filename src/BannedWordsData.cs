/*
 * Fills one banned-words row from a binary stream, reading an int index and then a length-prefixed
 * string; a read failure is logged, not thrown.
 */
using System.IO;
using UnityEngine;

public class BannedWordsData
{
	public int Index;
	public string BannedWords;

	public BannedWordsData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			BannedWords = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("BannedWordsData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
