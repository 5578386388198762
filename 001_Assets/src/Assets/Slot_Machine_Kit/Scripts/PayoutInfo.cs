/*
 * Serializable pair of an integer amount and an ID.
 */
using UnityEngine;

[System.Serializable]
public class PayoutInfo
{
	public int amount;
	public int ID;
}
