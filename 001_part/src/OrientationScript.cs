/*
 * Switches between portrait and upside-down portrait from the accelerometer, on an object kept
 * across scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class OrientationScript : MonoBehaviour  {
    
    private ScreenOrientation orientation;
    
	//******************************************************************
	public virtual void Start () {
        DontDestroyOnLoad (this.gameObject);
	}
	
	//******************************************************************
	public virtual void Update () {
        ScreenOrientation uiOrientation;
		uiOrientation = new ScreenOrientation();
        
        // A dot product above 0.8 means gravity lies within about 37 degrees of the axis.
        // Otherwise uiOrientation stays at its default, Unknown, and no change is made.
        if(Vector3.Dot(Input.acceleration.normalized,
            new Vector3(0.0f, 1.0f, 0.0f)) > 0.8f)
            uiOrientation = ScreenOrientation.PortraitUpsideDown;
        else
        if(Vector3.Dot(Input.acceleration.normalized,
                new Vector3(0.0f, -1.0f, 0.0f)) > 0.8f)
            uiOrientation = ScreenOrientation.Portrait;

        if(uiOrientation != orientation && uiOrientation != ScreenOrientation.Unknown) {

			orientation = uiOrientation;
			Screen.orientation = uiOrientation;
		}
	}
}
