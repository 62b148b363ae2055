/*
 * Interface languages; for Ko, Zh and Ja the statistics screen uses 24-hour time and unstretched
 * score labels.
 */
using UnityEngine;

[System.Serializable]
public enum Language
{
    En = 0,
    Ru = 1,
    De = 2,
    Fr = 3,
    It = 4,
    Es = 5,
    Zh = 6,
    Ko = 7,
    Ja = 8,
}
