/*
 * Serializable inspector records that group what a bonus display uses: the text, background,
 * parent, amount text, camera, win amounts and fade sprites, plus per-item objects whose opacity
 * value is runtime-only.
 */
using UnityEngine;

[System.Serializable]
public class BonusItemInfo
{
	public GameObject @object;
	
	[HideInInspector]
	public float valueOpacity;
}

[System.Serializable]
public class BonusInfo
{
	public GameObject bonusText;
	public GameObject bonusBackground;
	public GameObject bonusInfoParent;
	public TextMesh bonusAmountText;
	public Camera bonusCamera;
	
	public BonusItemInfo[] bonusItemInfo;
	public float[] winningAmounts;
	public SpriteRenderer[] fadeObjects;
}
