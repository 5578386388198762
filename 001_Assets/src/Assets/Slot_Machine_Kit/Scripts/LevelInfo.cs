/*
 * Serializable entry for a selectable level: its icon, the scene to load, an unlock threshold and
 * a runtime-only locked flag.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
	public Texture Icon;
	public string sceneName;
	public int levelToUnlock;

	[HideInInspector]
	public bool Locked;
}
