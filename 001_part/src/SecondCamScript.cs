/*
 * Places the camera in fixed poses for each game phase, once the base class has handled the phase
 * first, and ignores phase changes while isLockForGamePhase is set. It follows the current stone
 * during PushStone and MovedHog, and stops on MovedBackLine.
 */
using UnityEngine;

[System.Serializable]
	public class SecondCamScript : ScriptingCamera {
    public SecondCamScript(){
	}

			public virtual void Start(){
					followSpeed = 5f;
				}

		public override void UpdateGamePhase( GamePhase phase, bool changeCamera, bool onlyTarget = false ){
			if( isLockForGamePhase) return;
			base.UpdateGamePhase( phase, changeCamera, onlyTarget);

			// slowlyMove becomes 1 only when onlyTarget is true and changeCamera is false, because
			// changeCamera resets it to 0.
			float slowlyMove = 0;
			if( onlyTarget){
				slowlyMove = 1;
			}
			if( changeCamera){
				slowlyMove = 0;
			}
			switch( phase){
			case GamePhase.PrepareFieldForShoot:	MoveTo( new Vector3( 2.375f, 12f, 37.4f), new Quaternion(0.7f,0,0,0.7f), 0);		break;
			case GamePhase.StartShowShoot:			MoveTo( new Vector3( 2.375f, 2f, 15.4f), new Quaternion(0,1f,-0.2f,0), 0);		break;

			case GamePhase.PushStone:		MoveToObject( manager.currentStone, new Quaternion(0,1f,-0.2f,0), new Vector3( 0, 3.5f, 6), slowlyMove, true, onlyTarget);		break;		
			case GamePhase.MovedBackLine:		Stop();	break;				
			case GamePhase.MovedHog:	MoveToObject( manager.currentStone, new Quaternion(0,1f,-0.2f,0), new Vector3( 0, 3.5f, 6), slowlyMove, true, onlyTarget);	break;
			}
		}

	}
