/*
 * Serializable record that binds a TextMesh to the bet or win figure it displays.
 */
using UnityEngine;

[System.Serializable]
public class DisplayInfo
{
	public TextMesh textObject;
	public FunctionType functionType;
	
	[System.Serializable]
	public enum FunctionType
	{
		LineCount,
		BetAmount,
		TotalBet,
		TotalWin
	}
}
