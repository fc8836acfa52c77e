using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Small shared helpers: enum parsing for the string-coded tables, the data file hash, countdowns
/// measured on the unscaled clock and a quadratic curve point.
/// </summary>
public static class Util
{
	/// <summary>
	/// The table text must spell a member exactly; anything else throws, which the row readers log.
	/// </summary>
	public static T ParseEnum<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}

	/// <summary>
	/// Lower-case hex MD5 of the file, or an empty string when the file is missing.
	/// </summary>
	public static string FindMD5HexStringWithFilePath(string filePath)
	{
		if (File.Exists(filePath) == false)
			return string.Empty;

		using (MD5 md5 = MD5.Create())
		using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in md5.ComputeHash(fs))
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}

	/// <summary>
	/// The time left of a countdown that had remainTime seconds left when Time.unscaledTime was
	/// saveRealTime; it goes below 0 once the countdown has run out.
	/// </summary>
	public static float GetRemainTimeByRealTime(float remainTime, float saveRealTime)
	{
		return remainTime - (Time.unscaledTime - saveRealTime);
	}

	/// <summary>
	/// The point at t (0 to 1) of the curve from p0 to p2 that is pulled toward p1.
	/// </summary>
	public static Vector3 Bezier3(Vector3 p0, Vector3 p1, Vector3 p2, float t)
	{
		float u = 1f - t;
		return p0 * (u * u) + p1 * (2f * u * t) + p2 * (t * t);
	}
}
