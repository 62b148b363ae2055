/*
 * Left, right or direct variants of a draw shot, with fixed numeric values.
 */
using UnityEngine;

[System.Serializable]
public enum DrawShootType 
{ 
    Direct = 0, 
    Left = 1, 
    Right = 2, 
}
