/*
 * Pairs a sound name string with a Unity AudioClip.
 */
using UnityEngine;
public struct GameSFX
{
	public string sName;
	public AudioClip clip;
}
