/*
 * Serializable record pairing a named audio clip with its playback volume on a 0–100 scale.
 */
using UnityEngine;

[System.Serializable]
public class AudioInfo
{
	public string clipName;
	public AudioClip audioClip;
	[Range(0, 100)]
	public float audioVolume;
}
