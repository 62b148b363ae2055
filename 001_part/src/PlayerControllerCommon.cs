/*
 * Player slot, computer or human control, and where a shot ended relative to the scoring zones.
 */
using UnityEngine;

[System.Serializable]
public enum PlayerName 
{ 
	None = 0, 
	First = 1, 
	Second = 2, 
}

[System.Serializable]
public enum PlayerType 
{ 
	Computer = 0, 
	Human = 1, 
}

[System.Serializable]
public enum ShootResult 
{ 
	InGameZone = 0, 
	IsOut = 1, 
	FreeGuardZone = 2, 
}
