/*
 * Moves the camera's own transform through scripted shots: to a fixed pose, to an object plus an
 * offset, or to a position while turning toward an object. MoveTo, MoveToObject and
 * LookingForObject record a start pose, a goal and moveType, and LateUpdate then blends from start
 * to goal by the fraction pastTime/toTime. When the time runs out, TimeIsOver snaps to the goal.
 * It then either ends the move or, with followByTarget, hands over to a follow mode that eases
 * toward the target each frame by followSpeed. SaveToStream and LoadFromStream must keep the same
 * field order.
 */
using UnityEngine;
using System;
[Serializable]
public class ScriptingCamera : MonoBehaviour{
	
    public GameManagerScript manager;
    private Transform thisTransform;
    private Transform targetTransform;
    private Vector3 fromPosition;
    private Quaternion fromRotation;

    /// <summary>
    /// Cleared by RemoveScript. LateUpdate does nothing while it is false, and GetActiveScript
    /// returns only instances that have it set.
    /// </summary>
    public bool isActive;
    public bool isLockForGamePhase;
    public GamePhase currentGamePhase;

    private Vector3 toPosition;
    private Quaternion toRotation;
    private Vector3 toOffset;
    private float toTime;
    private bool followByTarget;
    private float pastTime;
    private MoveType moveType;
    /// <summary>
    /// True during the timed approach of a move. TimeIsOver sets it false, which puts MoveToObject
    /// and LookingForObject into their follow branches.
    /// </summary>
    private bool moveToStartPoint;
    public float followSpeed = 1f;

    /// <summary>
    /// Writes the live position and rotation first, then the move state, with enums as ints and
    /// times as floats. targetTransform is not written, and LoadFromStream reads the values back in
    /// exactly this order.
    /// </summary>
    public virtual void SaveToStream(System.IO.BinaryWriter writer)
    {

        GFunc.WriteVector3(writer, gameObject.transform.position);
        GFunc.WriteQuaternion(writer, gameObject.transform.rotation);
        GFunc.WriteVector3(writer, fromPosition);
        GFunc.WriteVector3(writer, toPosition);
        GFunc.WriteVector3(writer, toOffset);
        GFunc.WriteQuaternion(writer, fromRotation);
        GFunc.WriteQuaternion(writer, toRotation);

        writer.Write(isActive);
        writer.Write(isLockForGamePhase);
        writer.Write(followByTarget);
        writer.Write(moveToStartPoint);

        writer.Write((int)currentGamePhase);
        writer.Write((int)moveType);

        writer.Write((float)toTime);
        writer.Write((float)pastTime);
        writer.Write((float)followSpeed);

    }

    public virtual void LoadFromStream(System.IO.BinaryReader reader)
    {
        gameObject.transform.position = GFunc.ReadVector3(reader);
        gameObject.transform.rotation = GFunc.ReadQuaternion(reader);
        fromPosition = GFunc.ReadVector3(reader);
        toPosition = GFunc.ReadVector3(reader);
        toOffset = GFunc.ReadVector3(reader);
        fromRotation = GFunc.ReadQuaternion(reader);
        toRotation = GFunc.ReadQuaternion(reader);

        isActive = reader.ReadBoolean();
        isLockForGamePhase = reader.ReadBoolean();
        followByTarget = reader.ReadBoolean();
        moveToStartPoint = reader.ReadBoolean();

        currentGamePhase = (GamePhase)reader.ReadInt32();
        moveType = (MoveType)(reader.ReadInt32());

        toTime = reader.ReadSingle();
        pastTime = reader.ReadSingle();
        followSpeed = reader.ReadSingle();
    }
	///////////////////////
	// Static methods ////
	/////////////////////
	
	public static void RemoveScript(GameObject cam)
    {
        ScriptingCamera script = cam.GetComponent(typeof(ScriptingCamera)) as ScriptingCamera;
	
		if (script)
        {
            // Cleared first because Destroy only takes effect at the end of the frame, so
            // GetActiveScript stops returning this script at once.
            script.isActive = false;
            Destroy(script);
        }
	}
	
	public static ScriptingCamera GetActiveScript(GameObject cam)
    {
        // Returns the first active script in component order, or null when none is active or the
        // object has none.
        Component[] scripts = cam.GetComponents(typeof(ScriptingCamera));
		
		foreach (ScriptingCamera  cameraScript in scripts)
			if (cameraScript.isActive)
				return cameraScript;
				
		return null;
	}
	
	/////////////////////
	// Class methods ////
	/////////////////////	
	
	// when we stop camera - we must clear all vars and prepare to next job
	public virtual void Stop()
    {
		targetTransform = null;
		moveType = MoveType.None;
	}	
	
	public virtual bool Moving()
    {
		return (moveType != MoveType.None);
	}	
	
	public virtual void Awake()
    {
		isActive = true;
        isLockForGamePhase = false;
        thisTransform = gameObject.transform;
		toOffset = Vector3.zero;
		moveType = MoveType.None;
        // Throws if no object named GameManager exists in the scene.
        manager = GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript;
	}
	
	/// <summary>
	///  If camera can not be move to an object until positive time than it use this method by complete time 
	///  this method can be switch camera move to stop OR 
	///  there was an error so we must complete moving
	/// </summary>
	public virtual void TimeIsOver()
    {
		
		switch (moveType)
        {
            case MoveType.MoveToPosition:
				// clear move type, because we moved to a point
				moveType = MoveType.None;
				
				thisTransform.position = toPosition;
				thisTransform.rotation = toRotation;
                break;

            case MoveType.MoveToObject:
                {
                    // Snaps to the target's current position plus offset. With followByTarget the
                    // move stays MoveToObject, and LateUpdate then keeps tracking the target.
                    thisTransform.position = targetTransform.position + toOffset;
                    thisTransform.rotation = toRotation;
                    if (!followByTarget)
                        moveType = MoveType.None;
                }
		        break;
                
            case MoveType.LookingForObject:
                thisTransform.position = toPosition;
				thisTransform.rotation = Quaternion.LookRotation(targetTransform.position - thisTransform.position);

                if (!followByTarget)
                    moveType = MoveType.None;
                break;
		}
		
		moveToStartPoint = false;
	}
	 
	public virtual void LateUpdate()
    {
		if (!isActive)
			return;

        if (moveType != MoveType.None)
        {
            // Checked before blending, so the frame on which time runs out lands exactly on the
            // goal. With a toTime of 0 this fires on the first frame, because pastTime starts at
            // 0.
            if (pastTime >= toTime && moveToStartPoint)
                TimeIsOver();

            float dv = 0;

            // dv is the approach fraction: with toTime 2 and pastTime 0.5 it is 0.25, a quarter of
            // the way. In follow mode it stays 0.
            if (moveToStartPoint)
            {
                if (toTime > 0)
                    dv = pastTime / toTime;
                else
                    dv = 1.0f;
            }

            switch (moveType)
            {
                case MoveType.MoveToPosition:
			            thisTransform.position = Vector3.Lerp(fromPosition, toPosition, dv);			  
				        thisTransform.rotation = Quaternion.Lerp(fromRotation, toRotation, dv);
                        break;

                case MoveType.MoveToObject:
                    if (moveToStartPoint)
                    {
                        thisTransform.position = Vector3.Lerp(fromPosition, targetTransform.position + toOffset, dv);
                        thisTransform.rotation = Quaternion.Lerp(fromRotation, toRotation, dv);
                    }
                    else
                    {
                        // Follow mode closes a fixed share of the remaining gap each frame. With
                        // followSpeed 1 at 60 frames per second it moves about one sixtieth of the
                        // way, so the camera trails and eases in, and Lerp clamps shares above 1.
                        thisTransform.position = Vector3.Lerp(thisTransform.position, targetTransform.position + toOffset, followSpeed * Time.deltaTime);
                    }
                    break;

                case MoveType.LookingForObject:
                    {
                        // Recomputed from the camera's current position each frame, so the camera
                        // keeps facing the target as either one moves.
                        Quaternion goal = Quaternion.LookRotation(targetTransform.position - thisTransform.position);
                        if (moveToStartPoint)
                        {
                            thisTransform.rotation = Quaternion.Lerp(fromRotation, goal, dv);
                            thisTransform.position = Vector3.Lerp(fromPosition, toPosition, dv);
                        }
                        else
                        {
                            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, goal, followSpeed * Time.deltaTime);
                        }

                        break;
                    }

            }
            // Advanced after the blend, so the first frame of a move uses dv 0, the start pose.
            pastTime += Time.deltaTime;
		}
	}

    /// <summary>
	/// Moves to position.
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='rot'>
	/// Rot.
	/// </param>
	/// <param name='moveTime'>
	/// Move time.
	/// </param>
	public virtual void MoveTo (Vector3 pos, Quaternion rot, float moveTime)
    {
		toPosition = pos;
		toRotation = rot;		
		toTime = moveTime;
		pastTime = 0;
				
		fromPosition = thisTransform.position;
		fromRotation = thisTransform.rotation;
		moveType = MoveType.MoveToPosition;
		moveToStartPoint = true;
		targetTransform = null;
	}

	
	public virtual void MoveToObject (GameObject obj, Quaternion rot, Vector3 offset, float moveTime, bool follow, bool justSetTarget)
    {
		if (obj)
        {
			// With justSetTarget only the target is swapped, so an approach or follow already
			// running continues toward the new object.
			if (!justSetTarget)
			{
				MoveTo(obj.transform.position + offset, rot, moveTime);
				toOffset = offset;
				followByTarget = follow;
				moveType = MoveType.MoveToObject;
			}
			// Assigned after MoveTo because MoveTo clears targetTransform.
			targetTransform = obj.transform;
		}
	}
	
	public virtual void SetTarget (GameObject obj)
    {
		 targetTransform = obj.transform;
	}
	
	public virtual void LookingForObject (GameObject obj, Vector3 fromPos, float moveTime)
    {
		if (obj)
        {
			MoveTo(fromPos, Quaternion.identity, moveTime);
			targetTransform = obj.transform;
			moveType = MoveType.LookingForObject;
			// Set here for every look move, so after arriving the camera keeps turning toward the
			// target until another move or Stop.
			followByTarget = true;
		}
	}
	
	public virtual void UpdateGamePhase (GamePhase phase, bool changeCamera, bool onlyTarget)
    {
       currentGamePhase = phase;
	}
}
