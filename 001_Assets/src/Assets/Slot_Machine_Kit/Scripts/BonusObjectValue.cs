/*
 * A component holding a float value and whether to display it.
 */
using UnityEngine;

public class BonusObjectValue : MonoBehaviour
{
	public float Value;
	public bool displayValue;
}
