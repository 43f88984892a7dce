/*
 * Defines the enemy states, from any state and gen through blind.
 */
using UnityEngine;

public enum EnemyState{
	anystate, gen, idle, chase, gethit, blind
}
