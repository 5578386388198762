/*
 * Serializable reel state: the reel object, its ordered slots, a spinning flag and a hidden target
 * position. SlotInfo holds each slot's ID, sprite, size and animation and collision flags.
 */
using UnityEngine;

[System.Serializable]
public class ReelInfo
{
	public GameObject reel;
	public SlotInfo[] slotOrder;
	public bool spinning;
	
	[HideInInspector]
	public float targetPosition;
}

[System.Serializable]
public class SlotInfo
{
	public int ID;
	public GameObject sprite;
	public Vector2 size;
	public bool canAnimate;
	public bool animating;
	public bool collided;
}
