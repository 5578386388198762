/*
 * Serializable description of one payline: its row on each reel, its number box position, parent
 * object and colour, plus hidden runtime fields for win state, positions and icon IDs.
 */
using UnityEngine;

[System.Serializable]
public class LineInfo
{
	public LineNumbersInfo LineNumbers;
	public Vector3 lineBoxPosition;
	public GameObject lineParent;
	public Color thisColor;

	[HideInInspector]
	public float winningValue;
	[HideInInspector]
	public bool winner;
	[HideInInspector]
	public Vector3[] anchorPositions;
	[HideInInspector]
	public int[] lineNumbers;
	[HideInInspector]
	public int winningIconID;
	[HideInInspector]
	public int[] winningIconIDs;
}
