/*
 * Four character identities with implicit values 0 to 3.
 */
using UnityEngine;

public enum Character
{
	OldMan,
	Alien,
	FoxyLady,
	AfroMan
}
