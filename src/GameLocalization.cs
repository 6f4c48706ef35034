using System;
using UnityEngine;

internal static class GameLocalization
{
	/// <summary>
	/// Only sizes the first array. ReadStrings replaces it with one entry per split line.
	/// </summary>
	const int MAX_STRINGS = 99;
	
	public static string[] sText;
	public static bool bInitialized;

	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize the localized strings.
	/// </summary>
    public static void Initialize()
    {
		sText = new string[MAX_STRINGS];
		ReadStrings();
		
		bInitialized = true;
    }
	
	// *********************************************************************************************
	// * GetString
	// *********************************************************************************************
	/// <summary>
	/// Get a string from the hash list.
	/// </summary>
	/// <param name="gsTitle">The string identifier.</param>
	/// <param name="str">The string.</param>
	public static void GetString(GameString gsTitle, out string str)
	{
		// A GameString value is a line index into the strings file, so both must keep the same
		// order. An index past the end throws.
		str = sText[(int)gsTitle];
	}
	
	// *********************************************************************************************
	// * ReadStrings
	// *********************************************************************************************
	static void ReadStrings()
	{
		TextAsset ta = (TextAsset)Resources.Load("Text/strings");
		// Splits on the platform's whole NewLine, or a lone \n, and keeps empty entries, so a
		// two-character line ending is one break.
		sText = ta.text.Split(new string[] { System.Environment.NewLine, "\n" }, StringSplitOptions.None);
		ta = null;
	}
}
