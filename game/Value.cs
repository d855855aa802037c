/*
 * Turns text fields into numbers, strings or times, mapping an empty string to zero, or to ticks 0
 * for times, so blank fields don't throw. Any other text goes straight to the parser, which throws
 * on malformed or out-of-range input, such as "300" for a byte.
 */
using UnityEngine;
using System.Globalization;
using System;

public class Value {
	public static byte GetByte(string str)
	{
		if(str.CompareTo(string.Empty) == 0)
			return 0;
		else
			return Convert.ToByte(str);
	}
	
	public static short GetShort(string str)
	{
		if(str.CompareTo(string.Empty) == 0)
			return 0;
		else
			return Convert.ToInt16(str);
	}
	
	public static int GetInt(string str)
	{
		if(str.CompareTo(string.Empty) == 0)
			return 0;
		else
			return Convert.ToInt32(str);
	}
	
	public static double GetDobule(string str)
	{
		if(str.CompareTo(string.Empty) == 0)
			return 0.0;
		else
			return Convert.ToDouble(str);
	}
	
	/// <summary>
	/// float.Parse uses the current culture, as the Convert-based parsers do.
	/// </summary>
	public static float GetFloat(string str)
	{
		if(str.CompareTo(string.Empty) == 0)
			return 0.0f;
		else
			return float.Parse(str);
	}
	
	public static string GetString(string str)
	{
		return str;
	}
	
	public static DateTime GetTime(string str)
	{
		if(str.CompareTo(string.Empty) == 0 || str.CompareTo("0") == 0) return new DateTime(0);
		// Needs exactly 14 digits with no separators, ordered year, month, day, hour, minute,
		// second.
		return DateTime.ParseExact(str, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
	}
}
