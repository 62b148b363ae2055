/*
 * Appearing or disappearing state of a GUI element, or None when idle.
 */
using UnityEngine;

[System.Serializable]
public enum GUIAction 
{ 
    None = 0, 
    Appearing = 1, 
    Disappearing = 2, 
}
