/*
 * Steps of a sweeper's action, from approaching the stone through lowering, sweeping and raising
 * the brush.
 */
using UnityEngine;

[System.Serializable]
public enum SweepPhase 
{ 
    Init = 0, 
    MoveToStone = 1, 
    Moving = 2, 
    StartMoveDown = 3, 
    MoveDown = 4, 
    Sweep = 5, 
    StartMoveUp = 6, 
    MoveUp = 7, 
}
