/*
 * Requests to show or hide a panel, with None meaning no change.
 */
using UnityEngine;

[System.Serializable]
public enum PanelAction 
{ 
    None = 0, 
    Show = 1, 
    Hide = 2, 
}
