/*
 * Shared enums for the match: the game mode by player count, the phases of a single shot from
 * setup through the shot, and the overall screen state from team choice to tournament display.
 */
using UnityEngine;

[System.Serializable]
public enum GameMode 
{ 
	None = 0, 
	Single = 1, 
	Double = 2, 
}

[System.Serializable]
public enum GamePhase 
{ 
    PrepareFieldForShoot = 0, 
    StartShowShoot = 1, 
    StartPushStone = 2, 
    PushStone = 3, 
    MovedHog = 4, 
    MovedBackLine = 5, 
    PlayerWent = 6, 
    ShotPhase = 7, 
}

[System.Serializable]
public enum GameState 
{ 
    ChooseTeam = 0, 
    Playing = 1, 
    EndPlay = 2, 
    ShowTournament = 3, 
}
