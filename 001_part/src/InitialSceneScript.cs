/*
 * Categories of computer shot and the three difficulty levels, the latter stored in each
 * statistics record.
 */
using UnityEngine;

[System.Serializable]
public enum ComputerShootType 
{ 
    None = 0, 
    Guard = 1, 
    GuardForStone = 2, 
    Draw = 3, 
    TakeOut = 4, 
    Raise = 5, 
    HitAndRoll = 6, 
    DoubleTakeOut1 = 7, 
    DoubleTakeOut2 = 8, 
}

[System.Serializable]
public enum DifficultyLevel 
{ 
    Easy = 0, 
    Normal = 1, 
    Hard = 2, 
}
