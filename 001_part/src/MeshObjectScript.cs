/*
 * Shows or hides an object by switching every Renderer on it and its active children.
 */
using System;
using UnityEngine;

[Serializable]
public class MeshObjectScript : MonoBehaviour
{
	
	//******************************************************************
	public virtual void SetVisible (bool visible) {
		Component[] rens = gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer  ren in rens)
		{
			ren.enabled = visible; 
		}
	}
}
