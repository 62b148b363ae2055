/*
 * Drives the main camera through the phases of a shot once the base class has handled the phase,
 * and toggles two particle objects. Each phase picks either a fixed pose or a pose that follows a
 * stone; MovedBackLine leaves the camera where it is.
 */
using System;
using UnityEngine;

[Serializable]
public class MainCameraScript : ScriptingCamera  {
	
	public GameObject particle1;
	public GameObject particle2;
	
	public virtual void Start()
	{
		particle1.active = false;
		particle2.active = false;
	}
	
	public virtual void ShowParticle(){
		
		particle1.active = true;
		particle2.active = true;
	}
	
	public virtual void HideParticle(){
		
		particle1.active = false;
		particle2.active = false;
	}
	
	public override void UpdateGamePhase(GamePhase phase, bool changeCamera, bool onlyTarget) {
		//call base function
    	base.UpdateGamePhase(phase, changeCamera, onlyTarget);
		
		// These are the fixed poses per phase; the quaternions are built directly from four
		// components.
		Vector3 stVectpaePrepareStonePos = new Vector3(2.375f, 2f, 0.7f);
		Vector3 stVectorStartShootPos = new Vector3(3.0f, 3f, 5.5f);
		Vector3 stVectorMovedHogStonePos = new Vector3(2.3f, 5f, 37.4f);
  		Vector3 stVectorMovedLineStonePos = new Vector3(0f, 5f, -1f);
			
			
		Quaternion stPrepareStonePos = new Quaternion(0.3f, 0f, 0f, 1);
		Quaternion stVectorStartShootStonePos = new Quaternion(0.1f, -0.9f, 0.2f, 0.3f);
		Quaternion stMovedHogStoneRot = new Quaternion(0.7f, 0f, 0f, 0.7f);
		Quaternion stMovedLineStoneRot =new Quaternion(0.5f, 0f, 0f, 0.9f);
		
		
		
		switch(phase)
		{
		case GamePhase.PrepareFieldForShoot:
    		MoveTo(stVectpaePrepareStonePos, stPrepareStonePos, 1f);
    		break;

    	case GamePhase.StartShowShoot:
    		// StartShowShoot and StartPushStone both follow the kinematic stone with the same
    		// pose. MoveToObject takes the rotation before the position, the reverse of MoveTo's
    		// order.
    		MoveToObject(manager.SManager.kinematicStone, stVectorStartShootStonePos, stVectorStartShootPos, 0f, true, onlyTarget);
    		break;

    	case GamePhase.StartPushStone:
    		MoveToObject(manager.SManager.kinematicStone, stVectorStartShootStonePos, stVectorStartShootPos, 0f, true, onlyTarget);
    		break;
			
    	case GamePhase.MovedHog:
    		MoveTo(stVectorMovedHogStonePos, stMovedHogStoneRot, 2f);
    		break;
			
    	case GamePhase.MovedBackLine:
    		break;
       		
    	default:
    		// Any other phase follows manager.currentStone.
    		MoveToObject(manager.currentStone, stMovedLineStoneRot, stVectorMovedLineStonePos, 1f, true, onlyTarget);
        	break;
    		
			
			
		}
    }

		
		
}
