using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class cUtils
{
	private const string kStringTrue = "true";
	private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// seconds since 1970-01-01 UTC
	public static int ConvertFromTimeToUnix(DateTime time)
	{
		return (int)(time.ToUniversalTime() - unixEpoch).TotalSeconds;
	}

	// the local time of a unix time stamp
	public static DateTime ConvertFromUnixToTime(int unixTime)
	{
		return unixEpoch.AddSeconds(unixTime).ToLocalTime();
	}

	public static bool IsWeekend
	{
		get
		{
			DayOfWeek today = DateTime.Now.DayOfWeek;
			return today == DayOfWeek.Saturday || today == DayOfWeek.Sunday;
		}
	}

	// a bool saved in PlayerPrefs as the string "true" or "false"; not saved: false
	public static bool LoadBool(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty) == kStringTrue;
	}

	// the MD5 hash of the UTF-8 text, as lower case hex
	public static string Md5Sum(string text)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		StringBuilder hex = new StringBuilder(hash.Length * 2);
		for (int i = 0; i < hash.Length; i++)
		{
			hex.Append(hash[i].ToString("x2"));
		}
		return hex.ToString();
	}
}
