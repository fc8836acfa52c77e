using System;
using System.Collections.Generic;

/// <summary>
/// The banned words of the BannedWordsData rows. Matching ignores case, so a word is found inside
/// any text that holds it in any spelling of upper and lower case.
/// </summary>
public class BannedWordFilter
{
	private readonly List<string> _words = new List<string>();

	public BannedWordFilter()
	{
	}

	public BannedWordFilter(List<BannedWordsData> rows)
	{
		for (int i = 0; i < rows.Count; i++)
		{
			if (string.IsNullOrEmpty(rows[i].BannedWords) == false)
				_words.Add(rows[i].BannedWords);
		}
	}

	/// <summary>
	/// True when the text holds at least one banned word, e.g. for a nickname.
	/// </summary>
	public bool IsBannedWordContain(string text)
	{
		if (string.IsNullOrEmpty(text))
			return false;
		for (int i = 0; i < _words.Count; i++)
		{
			if (text.IndexOf(_words[i], StringComparison.OrdinalIgnoreCase) >= 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The text with every banned word in it replaced by as many '*', e.g. for a chat line.
	/// </summary>
	public string CheckBannedWord(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		for (int i = 0; i < _words.Count; i++)
		{
			int at = text.IndexOf(_words[i], StringComparison.OrdinalIgnoreCase);
			while (at >= 0)
			{
				text = text.Substring(0, at) + new string('*', _words[i].Length) + text.Substring(at + _words[i].Length);
				at = text.IndexOf(_words[i], at + _words[i].Length, StringComparison.OrdinalIgnoreCase);
			}
		}
		return text;
	}
}
