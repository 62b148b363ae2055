/*
 * Steps of the skip's delivery, from push-off through sliding, releasing the stone and stopping.
 */
using UnityEngine;

[System.Serializable]
public enum SkipPhase 
{ 
    Init = 0, 
    PushStone = 1, 
    SlideWithStone = 2, 
    DropStone = 3, 
    DropedStone = 4, 
    Stoping = 5, 
}
