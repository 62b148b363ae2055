/*
 * Draws a segmented force arrow whose lit length and tip colour follow a value clamped between
 * zero and a platform-dependent maximum. Start picks the maximum, lays the segments along the
 * local z axis, turns the last segment into a reversed cap and sets the arrow to half length.
 */
using System;
using UnityEngine;

[Serializable]
public class ForceArrowScript : ForceArrowClassScript {     // ForceArrowScript
	public float currentLength;
	private float maxLength = 3.0f;
	private float platformMultiplier = 1.0f;

	public ForceArrowScript () {
		maxLength = 3.0f;
		platformMultiplier = 1.0f;
	}

	public override int GetHighVisibleID () {
		// Index of the last lit segment: with length 1.5, maximum 3 and 25 segments this gives 0.5
		// × 25 − 1 = 11.5, truncated to 11. A length of zero gives −1, which is raised to 0.
		int visibleID = (int)(currentLength / maxLength * segmentCount - 1);
		if(visibleID < 0) visibleID = 0;
		return visibleID;
	}
	
	public override void GetSegmentCount () {
		segmentSize = 0.4f;
		segmentScale = 0.3f;
		// For example 3 / (0.3 × 0.4) = 25 segments, or 4 / 0.12 rounded to 33 when the maximum is
		// 4.
		segmentCount = (int)Mathf.Round(maxLength / (segmentScale * segmentSize));
	}
	
	public override Color GetColor (float value) {
		// The colour fades from yellow (1, 1, 0) at index 0 towards (1, 0.2, 0) at index
		// segmentCount.
		float colorValue = 1.0f - (value * 0.8f / segmentCount);
		return new Color(1.0f, colorValue, 0); 
	}
	
	public virtual float GetCurrentLength () {
		// On the 4.0 platform a full arrow reports 4 × 0.75 = 3, the same full-scale value as the
		// 3.0 platform.
		return currentLength * platformMultiplier;
	}
	
	/// <summary>
	/// Sets the length within 0..maxLength and shows the arrow; the cap moves to the tip and takes the
	/// colour of the last lit segment.
	/// </summary>
	public virtual void SetLength (float newLength) {
		currentLength = Mathf.Clamp(newLength, 0, maxLength);
		ShowArrow();
		int tip = GetHighVisibleID();
		segments[segmentCount-1].transform.localPosition = new Vector3(0, 0, segmentScale/2 + tip*(segmentScale*segmentSize));
		(segments[segmentCount-1].GetComponent(typeof (Renderer)) as  Renderer).material.color = GetColor(tip);
	}
	
	public override void Start () {
		// The maximum is picked before base.Start, because GetSegmentCount derives the segment
		// count from it.
		if(SystemInfo.deviceModel == "iPhone" || SystemInfo.deviceModel == "iPod Touch"){
			maxLength = 4.0f;
			platformMultiplier = 0.75f;
		}
		else{
			maxLength = 3.0f;
			platformMultiplier = 1.0f;
		}
		
		base.Start ();
		for (int i=0; i<segmentCount; i++) {
			// Segment centres are 0.12 apart, starting at 0.15, for example 0.15, 0.27 and 0.39.
			segments[i].transform.localPosition = new Vector3(0, 0, segmentScale/2 + i*(segmentScale*segmentSize));
		}
		segments[segmentCount-1].transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
		SetLength(maxLength/2);
	}
}
