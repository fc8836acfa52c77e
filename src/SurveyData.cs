/*
 * Reads one survey entry: an index, the question text, two ints for count and type, then five
 * answer strings. All five answers are always read, whatever Count holds, and on failure the index
 * and message are logged.
 */
using System.IO;
using UnityEngine;

public class SurveyData
{
	public int Index;
	public string Question;
	public int Count;
	public int Type;
	public string Answer1;
	public string Answer2;
	public string Answer3;
	public string Answer4;
	public string Answer5;

	public SurveyData()
	{
	}

	public void Read(BinaryReader reader)
	{
		try
		{
			Index = reader.ReadInt32();
			Question = reader.ReadString();
			Count= reader.ReadInt32();
			Type = reader.ReadInt32();
			Answer1= reader.ReadString();
			Answer2 = reader.ReadString();
			Answer3 = reader.ReadString();
			Answer4 = reader.ReadString();
			Answer5 = reader.ReadString();
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("SurveyData : [{0}]", Index));
			Debug.LogError(e.Message);
		}
	}
}
