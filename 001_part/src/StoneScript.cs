/*
 * Keeps the state of one stone: its owner, colour, zone flags and a snapshot of its position and
 * rotation that can be restored later. SaveToStream and LoadFromStream write and read the
 * transform, the flags and the rigidbody velocities in one fixed order. SetVisible and
 * SetPhysicalActive change child renderers and colliders along with the flags. The collision
 * callbacks play one impact sound per stone-to-stone contact. They also tell an assigned
 * ComputerPlayer once, when this stone first touches another stone.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class StoneScript : MonoBehaviour
{
	public int stoneName = 0;
	public PlayerName playerName;
	public StoneColor stoneColor;
	
	public bool inFreeGuardZone = false;
	public bool isOut = false;
	public bool isVisible;
	public bool physicalActive;
	private bool playedSound = false;
	
	//Save\Load
	private Vector3 oldPosition = Vector3.zero;
	private Quaternion oldRotation = new Quaternion(0, 0, 0, 0);
	public Vector3 lastMovePosition = Vector3.zero;
	public float lastMoveDistance;
		
	public ComputerPlayer computerNotified = null;
	public bool shouldSetNotified = false;
	
	/// <summary>
	/// The write order here must match LoadFromStream field for field. computerNotified is stored
	/// only as a presence flag, not as a reference.
	/// </summary>
	public virtual void SaveToStream(BinaryWriter writer)
	{
		GFunc.WriteVector3(writer, transform.position);
		GFunc.WriteQuaternion(writer, transform.rotation);
		GFunc.WriteVector3(writer, oldPosition);
		GFunc.WriteVector3(writer, lastMovePosition);
		GFunc.WriteQuaternion(writer, oldRotation);
		
		writer.Write((int)this.stoneName);
		writer.Write((int)this.playerName);
		writer.Write((int)this.stoneColor);
		writer.Write((bool)this.inFreeGuardZone);
		writer.Write((bool)this.isVisible);
		writer.Write((bool)this.physicalActive);
		writer.Write(this.computerNotified != null);
		writer.Write((float)this.lastMoveDistance);
		GFunc.WriteVector3(writer, gameObject.rigidbody.velocity);
		GFunc.WriteVector3(writer, gameObject.rigidbody.angularVelocity);
	}
	
	public virtual void LoadFromStream(BinaryReader reader)
	{
		transform.position = GFunc.ReadVector3(reader);
		transform.rotation = GFunc.ReadQuaternion(reader);
		oldPosition = GFunc.ReadVector3(reader);
		lastMovePosition = GFunc.ReadVector3(reader);
		oldRotation = GFunc.ReadQuaternion(reader);
		
		this.stoneName = reader.ReadInt32();
		this.playerName = (PlayerName) reader.ReadInt32();
		this.stoneColor = (StoneColor) reader.ReadInt32();
		this.inFreeGuardZone = reader.ReadBoolean();
		// The flags go through the setters so renderers, colliders and kinematic state follow
		// them. physicalActive must be set before the velocity checks below.
		this.SetVisible(reader.ReadBoolean());
		this.SetPhysicalActive(reader.ReadBoolean());
		// The ComputerPlayer reference itself cannot be restored, so only shouldSetNotified
		// records that one was assigned.
		this.shouldSetNotified = reader.ReadBoolean();
		this.lastMoveDistance = reader.ReadSingle();
		// Both velocity vectors are read even when they are not applied, which keeps the reader
		// aligned with the stream.
		var vect = GFunc.ReadVector3(reader);
		if (physicalActive) gameObject.rigidbody.velocity = vect;
		vect = GFunc.ReadVector3(reader);
		if (physicalActive) gameObject.rigidbody.angularVelocity = vect;
	}
	
    public virtual void Awake()
	{
		this.computerNotified = null;
		this.oldPosition = Vector3.zero;
		this.oldRotation = new Quaternion(0, 0, 0, 0);
		
		this.playerName = PlayerName.None;
		this.stoneColor = StoneColor.None;
		this.inFreeGuardZone = false;
		this.isOut = false;
		this.isVisible = true;
		this.physicalActive = true;
		this.shouldSetNotified = false;
		this.playedSound = false;
		this.lastMovePosition = Vector3.zero;
		// lastMoveDistance starts at Mathf.Infinity rather than zero.
		this.lastMoveDistance = Mathf.Infinity;
		
		if(this.gameObject.rigidbody)
		{
			// Removes the rigidbody's cap on spin speed.
			this.gameObject.rigidbody.maxAngularVelocity = Mathf.Infinity;
			this.gameObject.rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
		}
	}
	
	public virtual void SavePosition()
	{
		this.oldPosition = this.gameObject.transform.position;
		this.oldRotation = this.gameObject.transform.rotation;
	}
	
	/// <summary>
	/// Restores the snapshot taken by SavePosition and stops any motion. Velocities are zeroed only
	/// on a non-kinematic body.
	/// </summary>
	public virtual void MoveToOldPosition() 
	{
		this.gameObject.transform.position = this.oldPosition;
		this.gameObject.transform.rotation = this.oldRotation;
		if(!gameObject.rigidbody.isKinematic)
		{
			this.gameObject.rigidbody.velocity = Vector3.zero;
			this.gameObject.rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	public virtual void SetVisible(bool value)
	{
		this.isVisible = value;
		Component[] components = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach(Renderer c in components)
		{
			c.enabled = value;
		}
	}
	
	public virtual void StopStone()
	{
		if(!gameObject.rigidbody.isKinematic)
		{
			this.gameObject.rigidbody.velocity = Vector3.zero;
			this.gameObject.rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// When inactive, the rigidbody becomes kinematic and every child collider becomes a trigger,
	/// so the stone ignores forces and no longer collides solidly.
	/// </summary>
	public virtual void SetPhysicalActive(bool value) 
	{
		this.physicalActive = value;
		gameObject.rigidbody.isKinematic = !value;
		Component[] colliders = this.gameObject.GetComponentsInChildren(typeof(Collider));
		foreach(Collider c in colliders)
		{
			c.isTrigger = !value;
		}
	}
	
	public virtual void OnCollisionExit(Collision collisionInfo)
	{
		// The ComputerPlayer is told once and then cleared, so later exits or stays do nothing
		// until another one is assigned.
		if(computerNotified != null)
		{
			var monoBehaviour = (MonoBehaviour)collisionInfo.gameObject.GetComponent(typeof(MonoBehaviour)) as MonoBehaviour;
			// The match is on the exact type name, so the other object's first MonoBehaviour must
			// be a StoneScript itself and not a subclass.
			if(monoBehaviour && monoBehaviour.GetType().ToString () == "StoneScript")
			{
				computerNotified.OnExitFirstCollisionWithStone(collisionInfo.gameObject);
				computerNotified = null;
			}
		}
	}
	
	/// <summary>
	/// This does the same as OnCollisionExit, so the notice fires on the first frame of contact
	/// that either callback reports.
	/// </summary>
	public virtual void OnCollisionStay(Collision collisionInfo)
	{
		if(computerNotified != null)
		{
			var monoBehaviour = (MonoBehaviour)collisionInfo.gameObject.GetComponent(typeof(MonoBehaviour)) as MonoBehaviour;
			if(monoBehaviour && monoBehaviour.GetType().ToString () == "StoneScript")
			{
				computerNotified.OnExitFirstCollisionWithStone(collisionInfo.gameObject);
				computerNotified = null;
			}
		}
	}
	
	/// <summary>
	/// Both stones receive this event. The first to run plays the sound and sets its own
	/// playedSound flag. The second sees that flag on the other stone, clears it and returns, so a
	/// contact gives one sound.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collisionInfo)
    {
		var monoBehaviour = (MonoBehaviour)collisionInfo.gameObject.GetComponent(typeof(MonoBehaviour)) as MonoBehaviour;
		if(monoBehaviour && monoBehaviour.GetType().ToString () == "StoneScript")
		{
			if((monoBehaviour as StoneScript).playedSound)
			{
				(monoBehaviour as StoneScript).playedSound = false;
				return;
			}
			
			string soundName = null; 
			// The faster of the two bodies picks the sound. For example, speeds 1.0 and 2.0 give
			// 2.0, which selects collision3.
			var velocity = Mathf.Max(gameObject.rigidbody.velocity.magnitude, collisionInfo.gameObject.rigidbody.velocity.magnitude);
			if(velocity <= 0.8f) soundName = "collision1";
			if(velocity > 0.8f && velocity <= 1.6f) soundName = "collision2";
			if(velocity > 1.6f && velocity <= 2.4f) soundName = "collision3";
			if(velocity > 2.4f && velocity <= 3.2f) soundName = "collision4";
			if(velocity > 3.2f) soundName = "collision5";
			
			SoundManager.GetInstance().PlaySound("Sounds/"+soundName, AudioSourceType.Sound, false);
			playedSound = true;
		}
	}
}
