/*
 * Serializable record that binds a button sprite to the single action it triggers, chosen from the
 * FunctionType list.
 */
using UnityEngine;

[System.Serializable]
public class ButtonInfo
{
	public GameObject sprite;
	public FunctionType functionType;
	
	[System.Serializable]
	public enum FunctionType
	{
		Spin,
		DecreaseLines,
		IncreaseLines,
		DecreaseBet,
		IncreaseBet,
		PayTable,
		MaxBet,
		Settings,
		Lobby
	}
}
