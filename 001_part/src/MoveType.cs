/*
 * Movement modes: none, toward a fixed position, toward an object, or searching for one.
 */
using UnityEngine;

[System.Serializable]
public enum MoveType 
{ 
	None = 0, 
	MoveToPosition = 1, 
	MoveToObject = 2, 
	LookingForObject = 3, 
}
