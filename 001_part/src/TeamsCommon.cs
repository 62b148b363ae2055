/*
 * Selectable countries, with None last and lacking a flag, plus the team's sex.
 */
using UnityEngine;

[System.Serializable]
public enum TeamCountry 
{ 
	Russia = 0, 
	Canada = 1, 
	China = 2, 
	Denmark = 3, 
	France = 4, 
	Germany = 5, 
	Japan = 6, 
	Norway = 7, 
	Sweden = 8, 
	Switzerland = 9, 
	UK = 10, 
	USA = 11, 
	None = 12, 
}

[System.Serializable]
public enum TeamSexType 
{ 
	Male = 0, 
	Female = 1, 
}
