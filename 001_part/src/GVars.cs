/*
 * Holds one static value, textHeightPercent, read without any instance.
 */
using UnityEngine;

[System.Serializable]
public class GVars : MonoBehaviour{
	
	//locate text
	static public float textHeightPercent = 0.65f;
	
	public void Main () {
	
		
	}
	
	
}
