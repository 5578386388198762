/*
 * Serializable description of one reel symbol: its sprite and animation frames, frame rate, kind,
 * frequency class and four x-values.
 */
using UnityEngine;

[System.Serializable]
public class IconInfo
{
	public string Name;
	public Sprite sprite;
	public Sprite[] spriteAnimation;
	public float animatedFramesPerSecond;
	public IconType iconType;
	public Frequency frequency;
	
	/// <summary>
	/// The four x-values get inspector sliders whose ranges widen from 0–5 for xTwo to 0–1000 for
	/// xFive.
	/// </summary>
	[Range(0, 5)]
	public float xTwo;
	[Range(0, 50)]
	public float xThree;
	[Range(0, 250)]
	public float xFour;
	[Range(0, 1000)]
	public float xFive;
	
	[System.Serializable]
	public enum IconType
	{
		Normal,
		Bonus,
		Scatter,
		Wild
	}
	
	[System.Serializable]
	public enum Frequency
	{
		MostCommon,
		Common,
		LessCommon,
		Rare
	}
}
