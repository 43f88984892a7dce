/*
 * Defines the character states: any state, idle and vanish.
 */
using UnityEngine;

public enum CharacterState{
	anystate,
	idle,
	vanish
}
