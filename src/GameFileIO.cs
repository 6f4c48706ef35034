/*
 * Copies a text asset from Resources into temp.txt under the persistent data path and opens an
 * XmlReader on that file, so each call overwrites the same file.
 */
using UnityEngine;
using System.Xml;

internal static class GameFileIO
{
	public static void OpenXML(string sPath, string sFile, out XmlReader xml)
	{
		// Load TextAsset from Unity
		TextAsset ta = (TextAsset)Resources.Load(sPath + sFile);
		string sTempPath = Application.persistentDataPath + "/temp.txt";

		System.IO.StreamWriter sw = new System.IO.StreamWriter(sTempPath);
		sw.Write(ta.text);
		sw.Close();
		
		ta = null;

		xml = XmlReader.Create(sTempPath);
	}

	public static void SerializeXML()
	{
	}

	public static void DeserializeXML()
	{
	}
}
