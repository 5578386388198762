/*
 * Picks a row (Top, Middle or Bottom) on each of five reels, which together give a payline its
 * shape.
 */
using UnityEngine;

[System.Serializable]
public class LineNumbersInfo
{
	public slot firstReel;
	public slot secondReel;
	public slot thirdReel;
	public slot forthReel;
	public slot fifthReel;
	
	[System.Serializable]
	public enum slot
	{
		Top,
		Middle,
		Bottom
	}
}
