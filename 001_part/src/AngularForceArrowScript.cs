/*
 * Bends the force arrow into a half circle around its origin and shows only as much of it as the
 * current angle covers. Start lets the base build the segments, then lays them out on one side.
 * SetAngle stores the angle and lets ShowArrow pick the visible segments through GetHighVisibleID.
 * It flips the whole layout when the angle changes sign, then moves and recolors the cap to the
 * angle itself.
 */
using System;
using UnityEngine;

[Serializable]
 public class AngularForceArrowScript : ForceArrowClassScript {

	//Current arrow angle
	float currentAngle;

	//Last arrow angle
	float lastAngle;

	//Corner arrow fall
	float offset;
	
	public AngularForceArrowScript() {
		offset = 6f;
	}
	
	public override int GetHighVisibleID()
	{
	  	// Degrees become a segment index after pulling back by offset: with 18 segments, 90
	  	// degrees gives (90-6)/180*18 = 8.4, truncated to 8. Angles under 6 degrees give a
	  	// negative value, clamped to 0 so nothing shows.
	  	var id = (int)((Mathf.Abs(currentAngle)-offset)/180*segmentCount);
		if(id<0)
			id=0;
		return id;
	}
	
	public override void GetSegmentCount() {
		segmentSize = 10; //less than 45
		segmentScale = 0.3f;
		// Ten-degree segments give Round(180/10) = 18 segments, the count that the index, color
		// and layout math all divide by.
		segmentCount = (int) Mathf.Round(180/segmentSize);
	}
	
	//Set position
	public virtual void SetPosition(GameObject obj, float angle)
	{
		// This shadows the offset field: here it is the radius of the arc in local units, not the
		// cap's angular pullback.
		const float offset = 0.8f;
		var radAngle = angle*Mathf.PI/180f;
		// Angle 0 puts the segment at (0, 0, 0.8), and 90 puts it at (0.8, 0, 0).
		obj.transform.localPosition = new Vector3(Mathf.Sin(radAngle)*offset, 0 , Mathf.Cos(radAngle) * offset);
	}
	
	//Set rotation
	public virtual void SetRotation(GameObject obj, float angle)
	{	
		float tmp;
		// Negative angles get +90 and others -90, so both 90 and -90 give yaw 0; this sets the
		// world rotation, while SetPosition sets a local position.
		if (angle < 0)tmp = 90f; else tmp = -90f;
		obj.transform.rotation  = Quaternion.Euler (new Vector3(0, angle+tmp, 0));
	}
	
	public override void Start()
	{
		base.Start();
		lastAngle = 0;
		
		for( var i = 0; i < segmentCount; ++i)
		{
			// Spreads the segments evenly from 0 to -180 degrees: i = 0 sits at 0, and i =
			// segmentCount - 1 (the cap) sits at -180.
			var j = 180f * (UnityScript.Lang.UnityBuiltins.parseFloat(i) / (segmentCount - 1));
			SetPosition(segments[i], -j);
			SetRotation(segments[i], -j);
			(segments[i].GetComponent(typeof (Renderer)) as  Renderer).material.color = GetColor(i);
		}
	}
	
	//Set arrow angle			
	public virtual void SetAngle(float newAngle)
	{
		// An out-of-range angle is ignored, leaving the arrow as it was.
		if(Mathf.Abs(newAngle) > 180f)
			return;
		
		currentAngle = newAngle; 

		ShowArrow();
		var j = (Mathf.Abs(currentAngle)) / 180f*segmentCount;
		(segments[segmentCount-1].GetComponent(typeof (Renderer)) as  Renderer).material.color = GetColor(j);

		// The arc is laid out again only when the angle crosses to the other side of zero.
		// lastAngle starts at 0, so the first nonzero angle always triggers this, and an angle of
		// exactly 0 never does.
		if((lastAngle >= 0 && currentAngle < 0) ||
			(lastAngle <= 0 && currentAngle > 0))
		{
			int sign = 1;
			if (currentAngle < 0)
				sign = -1;
			for( var i = 0; i < segmentCount; ++i)
			{
				var segmentAngle = 180f * (UnityScript.Lang.UnityBuiltins.parseFloat(i) / (segmentCount - 1));
				SetPosition(segments[i], segmentAngle * sign);
				SetRotation(segments[i], segmentAngle * sign);
			}
			lastAngle = currentAngle;
		}
		SetRotation(segments[segmentCount - 1], currentAngle);
		
		// The cap sits offset degrees short of the angle, toward zero: 90 puts it at 84 and -90 at
		// -84.
		if (currentAngle >= 0)
			SetPosition(segments[segmentCount - 1], currentAngle - offset);
		else
			SetPosition(segments[segmentCount - 1], currentAngle + offset);
		
	}
}
