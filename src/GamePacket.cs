using System;

// *************************************************************************************************
// * GamePacket.cs
// *
// * The packet provides common attributes to the game.
// *************************************************************************************************
internal static class GamePacket
{
	/// <summary>
	/// These names form the save folder. Changing either moves the save location.
	/// </summary>
	public const string COMPANY_NAME = "Soldetix Games";
	public const string PRODUCT_NAME = "The Thieving Tower";
	
	public const bool DEBUGGING = false;
	public const bool SHOW_EXTERNAL_LINKS = true;
	/// <summary>
	/// Selects a logic rate of 90 or 45 steps a second in GameCore.
	/// </summary>
	public const bool HIGH_DEF = false;
	
	public static bool bInitialized;
	
	/// <summary>
	/// Null until the first GameCore.Update.
	/// </summary>
	public static Random rnd;
	
	// *********************************************************************************************
	// * TotalTime
	// *********************************************************************************************
	/// <summary>
	/// Retrieve the total program execution time.
	/// </summary>
	/// <returns>The execution time in milliseconds.</returns>
	public static double TotalTime()
	{
		// TickCount64 counts milliseconds since system start, so it does not wrap.
		return Environment.TickCount64;
	}
	
	// *********************************************************************************************
	// * IsTrialMode
	// *********************************************************************************************
	/// <summary>
	/// Check to see if the game is in trial mode.
	/// </summary>
	/// <returns>True if the game is in trial mode.</returns>
	public static bool IsTrialMode()
	{
		// Always false, so no trial mode.
		bool bTrialMode = false;
		
		return bTrialMode;
	}
}
