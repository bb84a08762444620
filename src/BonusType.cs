/*
 * Bonus kinds; COUNT comes last, so its value (3) equals the number of kinds.
 */
using UnityEngine;

public enum BonusType
{
	Speed,
	Tourbilol,
	InfiniteAmo,
	COUNT
}
