/*
 * Two values naming the side, left or right, that a payout is counted from.
 */
using System;

[Serializable]
public enum PayoutOrder {
	fromLeft, //0
	fromRight //1
}
