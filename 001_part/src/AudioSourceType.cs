/*
 * Source kinds passed to sound playback; the statistics button passes Sound with its click sound.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public enum AudioSourceType 
{ 
    None = 0, 
    Sound = 1, 
    Music = 2, 
}
