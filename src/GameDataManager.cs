using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using UnityEngine;

// *************************************************************************************************
// * GameData
// *
// * Defines the layout of a game data file.
// *************************************************************************************************
[XmlRoot("GameData")]
public class GameData
{
	/// <summary>
	/// XmlSerializer matches elements to public fields by name. A renamed field reads as its
	/// default from older save files.
	/// </summary>
	public int iScreenWidth;			// Screen resolution width
	public int iScreenHeight;			// Screen resolution height
	public bool bFullscreen;			// Fullscreen toggle

	/// <summary>
	/// Volumes are percentages, divided by 100 in GameAudio and GameMusic.
	/// </summary>
	public int iSoundEffectVolume;		// Sound Effects audio level
	public int iMusicVolume;			// Music audio level
	
	/// <summary>
	/// Array lengths are set in New: 12 achievements, 25 treasures, 6 demises, towers and skulls.
	/// </summary>
	public bool[] bAchievement;			// Achievements unlocked
	public int[] iTreasure;				// Treasures collected
	public bool[] bDemise;				// Demises achieved
	public int iKnivesBlocked;			// 100 knives blocked
	
	public bool[] bTowers;				// Has data for a respective tower
	public bool[] bSkulls;				// Has collected all treasure for a respective tower
	
	public float fBestHeight;			// Best height reached in a playthrough
	
	public float fBestScore;			// Best score reached in a playthrough
}

// *************************************************************************************************
// * GameDataManager.cs
// *
// * Manage the game data save file.
// *************************************************************************************************
internal static class GameDataManager
{
	/// <summary>
	/// Null until Initialize runs. Audio and music read the volumes from here.
	/// </summary>
	public static GameData Data;
	public static bool bSaving;
	public static bool bIsSaving;
	
	public static int DEFAULT_SCREEN_WIDTH = 480;
	public static int DEFAULT_SCREEN_HEIGHT = 800;
	public static bool DEFAULT_FULLSCREEN = true;
	
	public static int DEFAULT_SOUND_EFFECT_VOLUME = 100;
	public static int DEFAULT_MUSIC_VOLUME = 100;
	
	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize the game data save file.
	/// </summary>
	public static void Initialize()
	{
		// Is the game saving the game data?
		bSaving = true;
		
		// Create a New game data
		New();
		
		// Initialize the game data
		Load();
	}
	
	// *********************************************************************************************
	// * Load
	// *********************************************************************************************
	/// <summary>
	/// Load the game data save file.
	/// </summary>
	public static void Load()
	{
		// Must match the path built in Save: persistentDataPath/company/product/saved.xml.
		string sSavePath = Application.persistentDataPath + "/" + GamePacket.COMPANY_NAME + "/" + GamePacket.PRODUCT_NAME + "/";
		string sSaveName = "saved.xml";
		
		// On first run this writes the defaults that New put into Data, so the open below finds a
		// file.
		if(!File.Exists(sSavePath + sSaveName))
			Save();

		FileStream fs = File.Open(sSavePath + sSaveName, FileMode.Open);
		StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
		
		XmlSerializer xs = new XmlSerializer(typeof(GameData));
		// Replaces Data entirely. Elements missing from the file come back as 0 or false, not as
		// New's defaults. A malformed file throws out of Initialize, after the file is closed.
		try
		{
			Data = xs.Deserialize(sw.BaseStream) as GameData;
		}
		finally
		{
			fs.Close();
		}
		
		Screen.SetResolution(Data.iScreenWidth, Data.iScreenHeight, Data.bFullscreen);
	}

	// *********************************************************************************************
	// * Save
	// *********************************************************************************************
	/// <summary>
	/// Save the game data.
	/// </summary>
	public static void Save()
	{
		// Do not save while already saving
		if(bIsSaving)
			return;
		// The flag is set before the try and cleared after the catch, so a failed write still
		// releases it.
		bIsSaving = true;

		// Every failure is swallowed, and the caller gets no signal. FileMode.Create replaces any
		// existing file.
		try
		{
			string sSavePath = Application.persistentDataPath + "/" + GamePacket.COMPANY_NAME + "/" + GamePacket.PRODUCT_NAME + "/";
			string sSaveName = "saved.xml";
			
			// Create the directory if does not exist
			if(!Directory.Exists(sSavePath))
				Directory.CreateDirectory(sSavePath);

			XmlSerializer xs = new XmlSerializer(typeof(GameData));

			FileStream fs = new FileStream(sSavePath + sSaveName, FileMode.Create);
			XmlTextWriter xtw = new XmlTextWriter(fs, Encoding.UTF8);
				
			xs.Serialize(xtw, Data);
			 
			fs.Close();
		}
		catch
		{
		}

		bIsSaving = false;
	}
	
	// *********************************************************************************************
	// * New
	// *********************************************************************************************
	/// <summary>
	/// Create a new game data file.
	/// </summary>
	static void New()
	{
		// Fills every field, so the first Save in Load writes a complete file.
		Data = new GameData();
		
		Data.iScreenWidth = DEFAULT_SCREEN_WIDTH;
		Data.iScreenHeight = DEFAULT_SCREEN_HEIGHT;
		Data.bFullscreen = DEFAULT_FULLSCREEN;
	
		Data.iSoundEffectVolume = DEFAULT_SOUND_EFFECT_VOLUME;
		Data.iMusicVolume = DEFAULT_MUSIC_VOLUME;
		
		Data.bAchievement = new bool[12];
		for (int i = 0; i < 12; i++)
			Data.bAchievement[i] = false;
		
		Data.iTreasure = new int[25];
		for (int i = 0; i < 25; i++)
			Data.iTreasure[i] = 0;
		
		Data.bDemise = new bool[6];
		for (int i = 0; i < 6; i++)
			Data.bDemise[i] = false;
		
		Data.iKnivesBlocked = 0;
		
		Data.bTowers = new bool[6];
		for (int i = 0; i < 6; i++)
			Data.bTowers[i] = false;
		
		Data.bSkulls = new bool[6];
		for (int i = 0; i < 6; i++)
			Data.bSkulls[i] = false;
		
		Data.fBestScore = 0;
		
		Data.fBestHeight = 0;
	}
}
