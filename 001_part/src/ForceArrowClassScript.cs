/*
 * Base for the force arrows. Start asks the subclass for its segment count and scale through
 * GetSegmentCount, then builds the arrow as a chain of child objects from three prefabs: a start
 * piece, middle pieces and a cap in the last slot. ShowArrow shows the segments below the index
 * from GetHighVisibleID plus the cap, and HideArrow hides them all. GetColor shades segments by
 * index.
 */
using System;
using UnityEngine;

[Serializable]
 public class ForceArrowClassScript : MonoBehaviour {

	//Arrow cap prefab
	public GameObject arrowCapPrefab;
	
	//Arrow segment prefab
	public GameObject arowSegmentPrefab;
	
	//Arrow start prefab
	public GameObject arrowStartPrefab;
	
	//Arrow segment scale
	[HideInInspector]
	public float segmentScale;
	
	//Arrow segment size 
	[HideInInspector]
	public float segmentSize;
	
	//Arrow segment count 
	[HideInInspector]
	public int segmentCount;
	
	//Segments
	[HideInInspector]
	public GameObject [] segments;
	
	//This script transform component
	[HideInInspector]
	public Transform thisTransform;
	
	//GameManager script
	[HideInInspector]
	public GameManagerScript gms;
	
	//Visibility flag
	[HideInInspector]
	public bool isVisible;
	
	public virtual int GetHighVisibleID() {
		return 0;
	}
	
	public virtual void GetSegmentCount() {
		// The base gives no segments; a subclass overrides this with real values before Start
		// allocates the array.
		segmentSize = 0; //less than 45
		segmentScale = 0.3f;
		segmentCount = 0;
	}
	
	public virtual void HideArrow() {
		isVisible = false;
	
		for(var i =0; i < segmentCount; i++)
		{				
			(segments[i].GetComponent(typeof (Renderer)) as  Renderer).enabled = false;
		}
	}
	
	//Show arrow
	public virtual void ShowArrow()
	{
		// Segments below the returned index are shown and the rest hidden; with 18 segments and
		// index 8, segments 0 to 7 show, plus the cap at 17.
		int highId = GetHighVisibleID();
	
		isVisible = true;
	
		var i=0;
		for(i =0; i < highId; i++)
		{
			(segments[i].GetComponent(typeof (Renderer)) as  Renderer).enabled = true;
		}
	
		for(i =highId; i < segmentCount; i++)
		{
			(segments[i].GetComponent(typeof (Renderer)) as  Renderer).enabled = false;
		}	
	
		// The cap in the last slot shows whenever any segment does, overriding the hide loop
		// above.
		if(highId > 0)
		{
			(segments[segmentCount - 1].GetComponent(typeof (Renderer)) as  Renderer).enabled = true;
		}
		else
		{
			(segments[segmentCount - 1].GetComponent(typeof (Renderer)) as  Renderer).enabled = false;
		}
	}
	
	//Set color throw
	public virtual Color GetColor(float value)
	{
		//RGB
		var green = 1- value/segmentCount;
		// Red stays full while green and blue fall with the index: with 18 segments, index 0 gives
		// (1, 1, 0.5) and index 9 gives (1, 0.5, 0).
		var blue = 0.5f - value / segmentCount;
		return new Color(1f, green, blue);
		
	}
	
	//Create segment of arrow
	public virtual GameObject CreateSegment(GameObject segmentPrefab)
	{
		// Each piece is created at the origin and then parented, so its local placement is left to
		// the subclass; only X and Z are scaled by segmentScale.
		GameObject segment = (GameObject) Instantiate(segmentPrefab, Vector3.zero, Quaternion.identity);
		segment.transform.parent = thisTransform;
		segment.transform.localScale = new Vector3(segmentScale, 1, segmentScale);
		return segment;
	}
		
	// Use this for initialization
	public virtual void  Start () {
		// This must run first, because the count it sets sizes the segments array and bounds the
		// loops below.
		GetSegmentCount();
	
		// Without all three prefabs nothing is built and segments stays unset.
		if(arrowCapPrefab && arowSegmentPrefab && arrowStartPrefab)
		{
			thisTransform = gameObject.transform;
			// Looks up the scene object named GameManager and keeps its GameManagerScript in gms.
			gms =  GameObject.Find("GameManager").GetComponent(typeof (GameManagerScript)) as GameManagerScript;
		
			thisTransform.position = Vector3.zero;
		
		
			//Create segments
			segments = new GameObject[segmentCount];
			
		
			segments[0] = CreateSegment(arrowStartPrefab);
			(segments[0].GetComponent(typeof (Renderer)) as Renderer).material.color = GetColor(0);//xr,yg,zb
		
			// Middle slots 1 to segmentCount - 2 use the segment prefab; the cap is left uncolored
			// here.
			for( var i= 1; i < segmentCount - 1 ; ++i)
			{
				segments[i] = CreateSegment(arowSegmentPrefab);
				(segments[i].GetComponent(typeof (Renderer)) as Renderer).material.color = GetColor(i);
			}
		
			segments[segmentCount - 1] = CreateSegment(arrowCapPrefab);
		}
	}
}
