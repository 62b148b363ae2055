/*
 * Averages the frame rate over short intervals and, when the screen's 50-pixel bottom-left corner
 * is pressed, toggles a debug overlay. The overlay draws the Global settings, both players' data,
 * game-manager flags and the averaged frame rate. Start must run before OnGUI shows the overlay,
 * because it looks up the scene and game managers that OnGUI reads. Update does both the rate
 * averaging and the corner-press toggle, and OnGUI only reads the resulting fps and showDebug
 * values.
 */
using UnityEngine;
using System;

[Serializable]
public class FPSLabel : MonoBehaviour {     // FPSLabel
	/// <summary>
	/// Length in seconds of each averaging window, so fps is refreshed this often.
	/// </summary>
	public float updateInterval = 0.2f;
	private float accum = 0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	/// <summary>
	/// Seconds left in the current window; it counts down from updateInterval and is reset when it
	/// reaches zero.
	/// </summary>
	private float timeleft;
	/// <summary>
	/// Last finished average, read by OnGUI.
	/// </summary>
	private float fps;
	private SceneManagerScript sms;
	private GameManagerScript gms;
	private bool showDebug = false;
	/// <summary>
	/// Cooldown in seconds after a toggle, so one press held over several frames does not flip the
	/// overlay on every frame.
	/// </summary>
	private float touchTime = 0.0f;
	
	public virtual void Start () {
		timeleft = updateInterval;  
		// Both objects must exist under these exact names when Start runs, since GameObject.Find
		// returns null otherwise and the GetComponent call on it then throws.
		sms = GameObject.Find("SceneManager").GetComponent(typeof(SceneManagerScript)) as SceneManagerScript;
		gms = GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript;
	}
	
	// Update is called once per frames
	public virtual void Update () {
		timeleft -= Time.deltaTime;
		// Adds this frame's instantaneous rate scaled by timeScale: with deltaTime 0.02 and
		// timeScale 1 it adds 50, and with timeScale 0 it adds nothing, so a paused game reads as
		// 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ) {
			// Mean of the per-frame rates, not frames divided by elapsed time: at a steady 60 fps
			// a 0.2 s window gathers about 12 frames each adding 60, so 720 / 12 gives 60.
			fps = accum/frames;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		// Counts the cooldown down each frame, so after a toggle the next one is possible 0.2 s
		// later.
		if(touchTime > 0) touchTime -= Time.deltaTime;
		// Input.mousePosition has its origin at the bottom-left, so this rectangle is the
		// bottom-left 50-by-50-pixel corner of the screen.
		Rect rct = new Rect((float)(0), (float)(0), (float)(50), (float)(50));
		// Input.anyKey is also true while a mouse button is held, so holding the corner keeps
		// flipping the overlay every 0.2 s.
		if(touchTime <= 0 && Input.anyKey && rct.Contains(Input.mousePosition)) {
			touchTime = 0.2f;
			showDebug = !showDebug;
		}
	}

	public virtual void OnGUI () {
		// GUI rectangles are measured from the top, so Screen.height minus an offset keeps the
		// column anchored to the bottom on any screen. Most rows are 10 pixels apart, with larger
		// steps between groups.
		if(showDebug) {
			GUI.contentColor = Color.black;
			GUI.Label(new Rect((float)(0), (float)(Screen.height-660), (float)(300), (float)(30)), "Global.gameMode : " + Global.gameMode);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-650), (float)(300), (float)(30)), "Global.gameAction : " + Global.gameAction);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-640), (float)(300), (float)(30)), "Global.teamSexType : " + Global.teamSexType);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-630), (float)(300), (float)(30)), "Global.stoneCount : " + Global.stoneCount);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-620), (float)(300), (float)(30)), "Global.endCount : " + Global.endCount);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-610), (float)(300), (float)(30)), "Global.firstCountry : " + Global.firstCountry);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-600), (float)(300), (float)(30)), "Global.secondCountry : " + Global.secondCountry);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-590), (float)(300), (float)(30)), "Global.firstColor : " + Global.firstColor);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-580), (float)(300), (float)(30)), "Global.secondColor : " + Global.secondColor);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-570), (float)(300), (float)(30)), "Global.difficultyLevel : " + Global.difficultyLevel);
			
			// gms.firstPlayer and gms.secondPlayer must be set by the time the overlay is shown,
			// since their fields are read directly.
			GUI.Label(new Rect((float)(0), (float)(Screen.height-550), (float)(300), (float)(30)), "1Name : " + gms.firstPlayer.name);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-540), (float)(300), (float)(30)), "1Color : " + gms.firstPlayer.color);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-530), (float)(300), (float)(30)), "1Type : " + gms.firstPlayer.type);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-520), (float)(300), (float)(30)), "1TotalPlayedTime : " + gms.firstPlayer.totalPlayedTime);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-510), (float)(300), (float)(30)), "1StoneUsed : " + gms.firstPlayer.stoneUsed);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-500), (float)(300), (float)(30)), "1Win : " + gms.firstPlayer.win);
			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-480), (float)(300), (float)(30)), "2Name : " + gms.secondPlayer.name);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-460), (float)(300), (float)(30)), "2Color : " + gms.secondPlayer.color);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-450), (float)(300), (float)(30)), "2Type : " + gms.secondPlayer.type);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-440), (float)(300), (float)(30)), "2TotalPlayedTime : " + gms.secondPlayer.totalPlayedTime);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-430), (float)(300), (float)(30)), "2StoneUsed : " + gms.secondPlayer.stoneUsed);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-420), (float)(300), (float)(30)), "2Win : " + gms.secondPlayer.win);
			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-400), (float)(300), (float)(30)), "firstPlayerPusherIndex : " + gms.firstPlayerPusherIndex);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-390), (float)(300), (float)(30)), "secondPlayerPusherIndex : " + gms.secondPlayerPusherIndex);
			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-380), (float)(300), (float)(30)), "firstPusherPushFirst : " + gms.firstPusherPushFirst);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-370), (float)(300), (float)(30)), "secondPusherPushFirst : " + gms.secondPusherPushFirst);
			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-350), (float)(300), (float)(30)), "lastSelectAngle : " + gms.lastSelectAngle.ToString("f2"));
			GUI.Label(new Rect((float)(0), (float)(Screen.height-340), (float)(300), (float)(30)), "biasAngularFactor : " + gms.biasAngularFactor.ToString("f2"));
			GUI.Label(new Rect((float)(0), (float)(Screen.height-330), (float)(300), (float)(30)), "sweepCount : " + gms.sweepCount);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-320), (float)(300), (float)(30)), "totalPushStone : " + gms.totalPushStone);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-310), (float)(300), (float)(30)), "endPlayed : " + gms.endPlayed);
			
			// Reads length on the scene manager's stones collection, so that collection must exist
			// whenever the overlay is on.
			GUI.Label(new Rect((float)(0), (float)(Screen.height-300), (float)(300), (float)(30)), "Stone count - " + sms.stones.length);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-280), (float)(300), (float)(30)), "sweeping : " + gms.sweeping);
			
			// Reference comparison: true when the current player is the same object as
			// firstPlayer, false when it is any other player.
			GUI.Label(new Rect((float)(0), (float)(Screen.height-270), (float)(300), (float)(30)), "currentPlayer = first : " + (gms.currentPlayer == gms.firstPlayer));
			GUI.Label(new Rect((float)(0), (float)(Screen.height-260), (float)(300), (float)(30)), "nextStartPlayer = first : " + (gms.nextStartPlayer == gms.firstPlayer));
			GUI.Label(new Rect((float)(0), (float)(Screen.height-250), (float)(300), (float)(30)), "selectCurrentStone : " + gms.selectCurrentStone);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-240), (float)(300), (float)(30)), "selectAngularArrow : " + gms.selectAngularArrow);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-230), (float)(300), (float)(30)), "currentPlayerPushedStone : " + gms.currentPlayerPushedStone);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-220), (float)(300), (float)(30)), "shouldCallPerformShoot : " + gms.shouldCallPerformShoot);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-210), (float)(300), (float)(30)), "shouldCallShowShoot : " + gms.shouldCallShowShoot);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-200), (float)(300), (float)(30)), "shouldCallSweeping : " + gms.shouldCallSweeping);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-190), (float)(300), (float)(30)), "showComputerHandHelp : " + gms.showComputerHandHelp);

			GUI.Label(new Rect((float)(0), (float)(Screen.height-180), (float)(300), (float)(30)), "movedHog : " + gms.movedHog);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-170), (float)(300), (float)(30)), "movedBackLine : " + gms.movedBackLine);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-160), (float)(300), (float)(30)), "movedHouseLine : " + gms.movedHouseLine);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-150), (float)(300), (float)(30)), "currentPlayerWent : " + gms.currentPlayerWent);
			
			// Calls into the scene manager on every GUI pass while the overlay is visible, not
			// just once per frame.
			GUI.Label(new Rect((float)(0), (float)(Screen.height-140), (float)(300), (float)(30)), "IsStonesMoving() : " + sms.IsStonesMoving());

			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-120), (float)(300), (float)(30)), "skipPhase : " + gms.skipPhase);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-110), (float)(300), (float)(30)), "GamePhase : " + gms.gamePhase);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-100), (float)(300), (float)(30)), "gameState : " + gms.gameState);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-90), (float)(300), (float)(30)), "sweepPhase : " + gms.sweepPhase);
			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-80), (float)(300), (float)(30)), "AngularForce : " + gms.angularForce);
			
			GUI.Label(new Rect((float)(0), (float)(Screen.height-60), (float)(300), (float)(30)), "forceVec : " + gms.forceVec);
			GUI.Label(new Rect((float)(0), (float)(Screen.height-50), (float)(300), (float)(30)), "startStoneVelocity : " + gms.startStoneVelocity);
			
			// The averaged rate with two decimals, placed lowest in the column.
			GUI.Label(new Rect((float)(0), (float)(Screen.height - 20.0f), (float)(300), (float)(30)), fps.ToString("f2"));
		}
	}

	public virtual void Main () {
	}
}
