/*
 * Stone colours, with None for no colour.
 */
using UnityEngine;

[System.Serializable]
public enum StoneColor 
{ 
	None = 0, 
	Yellow = 1, 
	Green = 2, 
	Blue = 3, 
	Red = 4, 
}
