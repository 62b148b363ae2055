/*
 * Runs a two-player country selection screen. Each player drags a horizontal carousel of flags,
 * and the flag that lands in the middle becomes that player's country in Global; that choice then
 * rebuilds a 3D preview model with a country-specific head, scale and material. Update reads the
 * pointer, sends each frame's horizontal drag delta to MoveFlags for the panel that was touched,
 * and eases released carousels back to center. OnGUI only draws the flag rects those methods
 * compute. Awake must run before Start, which fills both carousels and builds the models through
 * UpdateTeamSex; SetGUIVisible later rebuilds or destroys those models.
 */
using UnityEngine;

[System.Serializable]
public class ChooseTeamInterfaceScript : GUIObject {

	//###########################################################################
	//public field
	//###########################################################################

	public GameObject firstTeamLabel;
	public GameObject secondTeamLabel;
	public GameObject firstTeamCountryText;
	public GameObject secondTeamCountryText;
	
	public TextMesh firstTeamCountryTextMesh;
	public TextMesh secondTeamCountryTextMesh;
	
	public GameObject firstPlayerFlag;
	public GameObject secondPlayerFlag;
	
	public GameObject panel1;
	public GameObject secondPanel;

	public GameObject firstPanelArrowRight3;
	
	public GameObject secondPanelArrowLeft1;
	public GameObject secondPanelArrowRight1;
	
	public GameObject secondPanelArrowLeft2;
	public GameObject secondPanelArrowRight2;
	
	public GameObject secondPanelPlayerTitle;
	public GameObject secondPanelCountryTitle;
	
	//###########################################################################
	//public field
	//###########################################################################
	public GameObject chooseCamera;
	
	/// <summary>
	/// Both clips are added to every body under the names "idleMen" and "idleWomen", which are the
	/// two values animName can take.
	/// </summary>
	public AnimationClip idleMenAnim;
	public AnimationClip idleWomenAnim;
	
	//###########################################################################
	//attribute
	//###########################################################################
	private Panel1Script panel1Script; //script for Panel1
	private Panel3Script secondPanelScript; //script for second panel
	private GUITextureObject firstPlayerFlagGUIScript; //script for first flag
	private GUITextureObject secondPlayerFlagGUIScript; //script for second flag
	private SceneManagerScript sceneManager; //script for SceneManager
	private GameManagerScript gameManager; //script for GameManager
	
	/// <summary>
	/// Instances created by UpdateModels under chooseCamera and removed by DestroyModels;
	/// SetCountryForPlayer reads them, so they must exist before it runs.
	/// </summary>
	private GameObject firstModelBody; //first body model
	private GameObject secondModelBody; //second body model
	
	private GameObject firstHumanBodyMesh; //first mesh for current sex
	private GameObject secondHumanBodyMesh; //second mesh for current sex
	
	private GameObject firstModelHead; //first head model
	private GameObject secondModelHead; //second head model
	
	/// <summary>
	/// Start at -1 in Awake; each id is passed into the other player's GetRandomHeadPrefabId call.
	/// </summary>
	private int firstModelHeadId; //current id for first model's head
	private int secondModelHeadId; //current id for second model's head
	
	private Color fontColor = new Color(0.222f, 0.133f, 0.375f); //text color
	
	private float firstAnimationTime; //anim time for first model
	private float secondAnimationTime; //anim time for second model
	
	/// <summary>
	/// Local positions under chooseCamera: the two models stand 0.6 units left and right of the
	/// camera axis and 3.1 units in front of it.
	/// </summary>
	private Vector3 firstPlayerOffset = new Vector3(-0.6f, 0, 3.1f); //first model position
	private Vector3 secondPlayerOffset = new Vector3(0.6f, 0, 3.1f); //second model position
	
	private float switchLength = 0.15f; //abs offset, after that will be taked next country
	private float passedLength; //current traveled length since start of mouse/finger press
	
	private bool press = false; //is not pressed
	/// <summary>
	/// Set by Update to the panel whose touch zone was last hit; it keeps that value while the
	/// pointer is outside both zones.
	/// </summary>
	private bool setForFirst; //is changing for first player
	
	private float lastX; //last x (was presed at this)
	
	private string animName; //current animation name
	
	/// <summary>
	/// Update, UpdateTeamSex and UpdateModels return early while this is false, and OnGUI draws
	/// nothing.
	/// </summary>
	public bool isActive; //is active this instance, need for false menu button: flags continue to move
	
	//###########################################################################
	//flag position physic
	//###########################################################################
	private float minFlagWidth; //min size
	/// <summary>
	/// All in pixels from GetTrueX in Awake; each height is 0.6 of the matching width, so a flag
	/// keeps a 5:3 shape as it grows toward the panel center.
	/// </summary>
	private float maxFlagWidth; //max size
	private float minFlagHeight; //min size
	private float maxFlagHeight; //max size
	/// <summary>
	/// minFlagWidth + flagSpace is one carousel slot: the drag distance that shifts a carousel by
	/// one country and the spacing between flag centers.
	/// </summary>
	private float flagSpace; //space between flags
	/// <summary>
	/// Seconds a released carousel takes to ease its center flag back to the panel middle.
	/// </summary>
	private float moveCenterTime = 0.5f; //time of move to center
	
	//first flag array
	private Rect firstPanelRect; //self rect
	/// <summary>
	/// Four entries per carousel: 0 is the left neighbor, 1 the center (the player's selected
	/// country), 2 the right neighbor, and 3 a spare placed just past whichever edge the drag is
	/// heading toward.
	/// </summary>
	private Texture2D[] firstFlags; //flags
	private TeamCountry[] firstCountry; //countrys
	/// <summary>
	/// x holds a flag's horizontal center inside the panel, not its left edge; OnGUI converts it,
	/// and UpdateFlags sets y, width and height.
	/// </summary>
	private Rect[] firstFlagRect; //flags rects
	
	/// <summary>
	/// Signed drag distance since the last one-slot shift, positive when dragged right; the Last
	/// value is the one before the latest MoveFlags call and is used to detect a change of
	/// direction.
	/// </summary>
	private float firstFlagPassed; 
	private float firstFlagLastPassed;
	/// <summary>
	/// Counts up to moveCenterTime while the carousel eases back; Update resets it to 0 on release.
	/// </summary>
	private float firstMoveCenterTime; //current move time
	
	//second flag array
	private Rect secondPanelRect; //self rect
	private Texture2D[] secondFlags; //flags
	private TeamCountry[] secondCountry; //countrys
	private Rect[] secondFlagRect; //flags rects

	private float secondFlagPassed;
	private float secondFlagLastPassed;
	private float secondMoveCenterTime; //current move time
	
	//current flag array
	private Rect currentPanelRect; //self rect
	/// <summary>
	/// Aliases MoveFlags points at the panel being dragged. The arrays are shared with that panel,
	/// so writes through them change its state; the two floats are copies, so MoveFlags also
	/// updates the panel's own counters.
	/// </summary>
	private Texture2D[] currentFlags; //flags
	private TeamCountry[] currentCountry; //countrys
	private Rect[] currentFlagRect; //flags rects
	
	private float currentFlagPassed;
	private float currentFlagLastPassed;
	
	//###########################################################################
	//flag position physic
	//###########################################################################
	private Rect firstPlayerRect1; //zone for changing first team country action
	/// <summary>
	/// Tested against Input.mousePosition in Update. The first player's zones span the left half of
	/// the screen and the second player's the right half.
	/// </summary>
	private Rect firstPlayerRect2; //zone for changing first team country action
	private Rect secondPlayerRect1; //zone for changing second team country action
	private Rect secondPlayerRect2; //zone for changing second team country action
	
	//###########################################################################
	//block for moving spam
	//###########################################################################
	
	private bool changing; //if start changing - mouse/finger position don't detected
	
	//###########################################################################
	//second panel state
	//###########################################################################
	
	private bool showSecondPanel = true; //if second panel is not visible - skip related actions
	
	//###########################################################################
	private Font smallTextFont;
	private Font bigTextFont;
	
	//###########################################################################
	//Main functions
	//###########################################################################
	
	//render function
	public virtual void OnGUI() {
		// While changing is set around UpdateFlags in MoveFlags, drawing is skipped so a
		// half-resized carousel is not shown.
		if (!isActive || changing) return;
		
		Rect pos = new Rect();
		
		//render first panel
		GUI.BeginGroup(firstPanelRect);
		for (int i=0; i<4; ++i) {
			//left-corner position
			pos = firstFlagRect[i];
			// minFlagWidth / 2 * (pos.width / minFlagWidth) reduces to pos.width / 2, which turns
			// the stored center x into the left edge; a flag 80 wide centered at 150 is drawn from
			// 110.
			pos.x = pos.x - (float)(minFlagWidth / 2 * (pos.width / minFlagWidth));
			GUI.DrawTexture(pos, firstFlags[i]);
		}
		GUI.EndGroup();
		
		// A hidden opponent panel is neither drawn nor steerable, because Update checks the same
		// flag.
		if (showSecondPanel) {
			//render second panel
			GUI.BeginGroup(secondPanelRect);
			for (int i=0; i<4; ++i) {
				//left-corner position
				pos = secondFlagRect[i];
				pos.x = pos.x - (float)(minFlagWidth / 2 * (pos.width / minFlagWidth));
				GUI.DrawTexture(pos, secondFlags[i]);
			}
			GUI.EndGroup();
		}
	}
	
	///Get country for next player (current + takeNextCountry)
	public virtual TeamCountry GetCountryForPlayer(TeamCountry country, bool forFirst, bool next) {
		// Only oponentCountry matters here: the Global value first put in nextCountry is replaced
		// by TakeNextCountry. The method takes one step in the given direction and, if that lands
		// on the opponent's country, one more step. For example, if the opponent holds the country
		// right after X, asking for the next country after X returns the one two places after X.
		TeamCountry nextCountry = new TeamCountry();
		TeamCountry oponentCountry = new TeamCountry();
		if (forFirst) {
			nextCountry = Global.firstCountry;
			oponentCountry = Global.secondCountry;
		} else {
			nextCountry = Global.secondCountry;
			oponentCountry = Global.firstCountry;
		}
		
		nextCountry = TakeNextCountry(country, next);
		if (nextCountry == oponentCountry) nextCountry = TakeNextCountry(nextCountry, next);
		return nextCountry;
	}
	
	//update flag's coords
	public virtual void UpdateFlags(bool forFirst) {

		//for detect field
		Rect[] targetCopyFlagRect = null;
		// The flag rect array is the panel's own array, so writing its elements resizes the live
		// flags; the panel rect is a copy that is only read.
		Rect targetCopyPanelRect = new Rect();
		float targetCopyPanelRectHeigth = new float();
		
		if (forFirst) {
			targetCopyPanelRect = firstPanelRect;
			targetCopyFlagRect = firstFlagRect;
			targetCopyPanelRectHeigth = firstPanelRect.height;
		}
		else {
			targetCopyPanelRect = secondPanelRect;
			targetCopyFlagRect = secondFlagRect;
			targetCopyPanelRectHeigth = secondPanelRect.height;
		}
		
		//update size, position of flags
		for (int i=0; i<4; ++i) {
			// rate is 1 at the panel's horizontal middle and falls linearly to 0 at either edge;
			// with a panel 300 wide, a flag centered at 150 gets rate 1 and full size, and one at
			// 75 gets 0.5 and a size halfway between min and max.
			float rate = 1 - Mathf.Abs(targetCopyFlagRect[i].x - targetCopyPanelRect.width / 2) / (targetCopyPanelRect.width / 2);
			targetCopyFlagRect[i].width = GFunc.LerpFloat(minFlagWidth, maxFlagWidth, rate);
			targetCopyFlagRect[i].height = GFunc.LerpFloat(minFlagHeight, maxFlagHeight, rate);
			// Keeps each flag vertically centered in the panel as its height changes.
			targetCopyFlagRect[i].y = targetCopyPanelRectHeigth / 2 - targetCopyFlagRect[i].height / 2;
		}
	}
	
	///Return new flag if opponentsFlag are last or first in array
	public virtual void UpdateOpponentFlagList(bool forFirst) {
		
		// Called by MoveFlags for the panel that was not dragged, after the dragged panel changed
		// the opponent country in Global. Any neighbor now showing that country is replaced, and
		// so is the spare if it sits on that side.
		Texture2D[] targetCopyFlags = null;
		TeamCountry[] targetCopyCountry = null;
		TeamCountry currentCountry = new TeamCountry();
		TeamCountry opponentCountry = new TeamCountry();
		float targetCopyFlagPassed = new float();
		
		if (forFirst) {
			targetCopyFlags = firstFlags;
			targetCopyCountry = firstCountry;
			currentCountry = Global.firstCountry;
			opponentCountry = Global.secondCountry;
			targetCopyFlagPassed = firstFlagPassed;
		} else {
			targetCopyFlags = secondFlags;
			targetCopyCountry = secondCountry;
			currentCountry = Global.secondCountry;
			opponentCountry = Global.firstCountry;
			targetCopyFlagPassed = secondFlagPassed;
		}
		
		//if first flag is current country
		if (targetCopyCountry[0] == opponentCountry) {
			targetCopyCountry[0] = GetCountryForPlayer(targetCopyCountry[1], forFirst, false);
			targetCopyFlags[0] = sceneManager.GetFlagTexture(targetCopyCountry[0]);
			if (targetCopyFlagPassed > 0) {
				targetCopyCountry[3] = GetCountryForPlayer(targetCopyCountry[0], forFirst, false);
				targetCopyFlags[3] = sceneManager.GetFlagTexture(targetCopyCountry[3]);
			}
		}
		
		//if last flag is current country
		if (targetCopyCountry[2] == opponentCountry) {
			targetCopyCountry[2] = GetCountryForPlayer(targetCopyCountry[1], forFirst, true);
			targetCopyFlags[2] = sceneManager.GetFlagTexture(targetCopyCountry[2]);
			if (targetCopyFlagPassed < 0) {
				targetCopyCountry[3] = GetCountryForPlayer(targetCopyCountry[2], forFirst, true);
				targetCopyFlags[3] = sceneManager.GetFlagTexture(targetCopyCountry[3]);
			}
		}
	}
	
	///Move flags by Swipe
	public virtual void MoveFlags(float byX, bool forFirst) {
		// byX is this frame's horizontal pointer delta in pixels. In the next step, a delta larger
		// than one slot is cut with %, which keeps its sign: with a 100-pixel slot, 250 becomes 50
		// and -250 becomes -50. Since the counter stays at or below one slot between calls, a
		// frame can then trigger at most one shift.
		if (byX == 0) return; //pixel-distance, must be float!
		
		//kostyl
		if (Mathf.Abs(byX) > minFlagWidth + flagSpace)
			byX %= minFlagWidth + flagSpace;
		
		
		if (forFirst) {
			currentPanelRect = firstPanelRect;
			currentFlags = firstFlags;
			currentCountry = firstCountry;
			currentFlagRect = firstFlagRect;
			currentFlagPassed = firstFlagPassed;
			currentFlagLastPassed = firstFlagLastPassed;
		} else {
			currentPanelRect = secondPanelRect;
			currentFlags = secondFlags;
			currentCountry = secondCountry;
			currentFlagRect = secondFlagRect;
			currentFlagPassed = secondFlagPassed;
			currentFlagLastPassed = secondFlagLastPassed;
		}

		//create flag for next motion
		if (currentFlagPassed > 0 && currentFlagLastPassed <= 0 || currentFlagPassed < 0 && currentFlagLastPassed >= 0) {
			if (currentFlagPassed < 0) {
				// Dragging left pulls flags in from the right, so the spare goes one slot right of
				// slot 2 with the following country.
				currentCountry[3] = GetCountryForPlayer(currentCountry[2], forFirst, true);
				currentFlagRect[3].x = currentFlagRect[2].x + (minFlagWidth + flagSpace);
			} else { //translate left
				// Dragging right pulls flags in from the left, so the spare goes one slot left of
				// slot 0 with the preceding country.
				currentCountry[3] = GetCountryForPlayer(currentCountry[0], forFirst, false);
				currentFlagRect[3].x = currentFlagRect[0].x - (minFlagWidth + flagSpace);
			}
			currentFlags[3] = sceneManager.GetFlagTexture(currentCountry[3]);
		}
		currentFlagLastPassed = currentFlagPassed;
		currentFlagPassed += byX;
		// The current* values are copies, so the panel's own counters must be advanced as well, or
		// the next call would reload stale values.
		if (forFirst) {
			firstFlagLastPassed = firstFlagPassed;
			firstFlagPassed += byX;
		} else {
			secondFlagLastPassed = secondFlagPassed;
			secondFlagPassed += byX;
		}

		//move all
		for (int i=0; i<4; ++i)
			currentFlagRect[i].x = currentFlagRect[i].x + byX;

		// UpdateFlags resizes the flags now that their x values have moved.
		changing = true;
		UpdateFlags(forFirst);
		changing = false;

		//if complete whole state
		if (Mathf.Abs(currentFlagPassed) > minFlagWidth + flagSpace) {
			// The drag has passed one full slot: the sound plays and the carousel rotates by one
			// country. Example with a 100-pixel slot: a counter of 105 rotates and keeps 5, so the
			// flags do not jump.
			SoundManager.GetInstance().PlaySound(
				"Sounds/popup",
				AudioSourceType.Sound,
				false
			);
			
			// Dragged right: the spare on the left becomes slot 0, the old center moves to slot 2,
			// and the old slot 2 drops out; the spare is then placed one slot left of the new slot
			// 0 with the country before it.
			if (currentFlagPassed > 0) { //move right
				currentFlagRect[2].x = currentFlagRect[1].x;
				currentFlagRect[1].x = currentFlagRect[0].x;
				currentFlagRect[0].x = currentFlagRect[3].x;
				currentCountry[2] = currentCountry[1];
				currentCountry[1] = currentCountry[0];
				currentCountry[0] = currentCountry[3];
				currentFlags[0] = sceneManager.GetFlagTexture(currentCountry[0]);
				currentFlags[1] = sceneManager.GetFlagTexture(currentCountry[1]);
				currentFlags[2] = sceneManager.GetFlagTexture(currentCountry[2]);
				currentFlagRect[3].x = currentFlagRect[3].x - (minFlagWidth + flagSpace);
				currentCountry[3] = GetCountryForPlayer(currentCountry[0], forFirst, false);
				currentFlags[3] = sceneManager.GetFlagTexture(currentCountry[3]);
				// The new center becomes that player's country, which also rebuilds the model head
				// and text. setForFirst is the same panel flag Update passes as forFirst.
				SetCountryForPlayer(currentCountry[1], setForFirst);
				if (forFirst) firstFlagPassed -= minFlagWidth + flagSpace; else secondFlagPassed -= minFlagWidth + flagSpace;
			} else { //move left
				// Dragged left: mirror of the rotation above, with the spare entering from the
				// right and being placed one slot past the new slot 2.
				currentFlagRect[0].x = currentFlagRect[1].x;
				currentFlagRect[1].x = currentFlagRect[2].x;
				currentFlagRect[2].x = currentFlagRect[3].x;
				currentCountry[0] = currentCountry[1];
				currentCountry[1] = currentCountry[2];
				currentCountry[2] = currentCountry[3];
				currentFlags[0] = sceneManager.GetFlagTexture(currentCountry[0]);
				currentFlags[1] = sceneManager.GetFlagTexture(currentCountry[1]);
				currentFlags[2] = sceneManager.GetFlagTexture(currentCountry[2]);
				currentFlagRect[3].x = currentFlagRect[3].x + (minFlagWidth + flagSpace);
				currentCountry[3] = GetCountryForPlayer(currentCountry[2], forFirst, true);
				currentFlags[3] = sceneManager.GetFlagTexture(currentCountry[3]);
				SetCountryForPlayer(currentCountry[1], setForFirst);
				if (forFirst) firstFlagPassed += minFlagWidth + flagSpace; else secondFlagPassed += minFlagWidth + flagSpace;
			}
			
			//updating sizes
			UpdateFlags(forFirst);
			// The other player's carousel may now show this player's new country as a neighbor, so
			// it is refreshed.
			UpdateOpponentFlagList(!forFirst);
		}
	}
	
	//after init
	public override void Awake() {
		// The base class runs first, before the GetX, GetY and GetTrueX helpers are used below.
		base.Awake();
		
		press = false;
		passedLength = 0;
		
		flagSpace = GetTrueX(0.048f);
		
		minFlagWidth = GetTrueX(0.0664f);
		maxFlagWidth = GetTrueX(0.1144f);
		
		// Heights use the width fractions times 0.6, so a flag's aspect ratio stays the same at
		// every size.
		minFlagHeight = GetTrueX(0.0664f) * 0.6f;
		maxFlagHeight = GetTrueX(0.1144f) * 0.6f;
		
		// The first player's zones start at the left screen edge; the second player's end at the
		// right edge, each half a screen wide.
		firstPlayerRect1 = new Rect(GetX(0), GetY(0.5f), GetTrueX(0.5f), GetY(0.3f));
		firstPlayerRect2 = new Rect(GetX(0), GetY(0.13f), GetTrueX(0.5f), GetY(0.2f));
		secondPlayerRect1 = new Rect(GetX(1.0f) - GetTrueX(0.5f), GetY(0.5f), GetTrueX(0.5f), GetY(0.3f));
		secondPlayerRect2 = new Rect(GetX(1) - GetTrueX(0.5f), GetY(0.13f), GetTrueX(0.5f), GetY(0.2f));
		
		//first panel initialize
		firstMoveCenterTime = 0;
		firstFlagPassed = 0;
		firstFlagLastPassed = 0;
		
		firstPanelRect = new Rect(GetTrueX(0.031f), GetY(0.69f), GetTrueX(0.32f), GetY(0.138f));
		firstFlags = new Texture2D[4];
		firstCountry = new TeamCountry[4];
		firstFlagRect = new Rect[4];
		for (int i=0; i<4; ++i) {
			// Flag i is centered at i * slot + minFlagWidth / 2, so the row starts at the panel's
			// left edge. Because both move times start at 0, Update's MoveToCenter then eases slot
			// 1 to the middle.
			firstFlagRect[i] = new Rect(i * (minFlagWidth + flagSpace) + minFlagWidth / 2, firstPanelRect.height / 2 - minFlagHeight / 2, minFlagWidth, minFlagHeight);
		}
		
		//second panel initialize
		secondMoveCenterTime = 0;
		secondFlagPassed = 0;
		secondFlagLastPassed = 0;
		
		secondPanelRect = new Rect(GetX(1) - GetTrueX(0.351f), GetY(0.69f), GetTrueX(0.32f), GetY(0.138f));
		secondFlags = new Texture2D[4];
		secondCountry = new TeamCountry[4];
		secondFlagRect = new Rect[4];
		for (int i=0; i<4; ++i) {
			secondFlagRect[i] = new Rect(i * (minFlagWidth + flagSpace) + minFlagWidth / 2, secondPanelRect.height / 2 - minFlagHeight / 2, minFlagWidth, minFlagHeight);
		}

		// Both objects are found by name and must exist in the scene when Awake runs.
		sceneManager = GameObject.Find("SceneManager").GetComponent(typeof(SceneManagerScript)) as SceneManagerScript;
		gameManager = GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript;
		
		//get components
		firstPlayerFlagGUIScript = firstPlayerFlag.GetComponent(typeof(GUITextureObject)) as GUITextureObject;
		secondPlayerFlagGUIScript = secondPlayerFlag.GetComponent(typeof(GUITextureObject)) as GUITextureObject;
		
		panel1Script = panel1.GetComponent(typeof(Panel1Script)) as Panel1Script;
		secondPanelScript = secondPanel.GetComponent(typeof(Panel3Script)) as Panel3Script;
		
		firstModelHeadId = -1;
		secondModelHeadId = -1;
		
		GUITextureObject script = null;
		//setting arrows position
		script = secondPanelArrowLeft1.GetComponent(typeof(GUITextureObject)) as GUITextureObject;
		// Places the opponent's arrows relative to the right screen edge, with a small 3-pixel
		// nudge; a texture already set on the object is handed to its script.
		script.guiRect.x = GetX(1) - GetTrueX(0.4f) + 3;
		//if image is preloaded, set it
		if (secondPanelArrowLeft1.guiTexture.texture) script.SetGuiTexture((Texture2D)secondPanelArrowLeft1.guiTexture.texture);
		
		script = secondPanelArrowRight1.GetComponent(typeof(GUITextureObject)) as GUITextureObject;
		script.guiRect.x = GetX(1) - GetTrueX(script.rect.width);
		if (secondPanelArrowRight1.guiTexture.texture) script.SetGuiTexture((Texture2D)secondPanelArrowRight1.guiTexture.texture);
		
		script = firstPanelArrowRight3.GetComponent(typeof(GUITextureObject)) as GUITextureObject;
		script.guiRect.x = GetTrueX(0.369f) - 3;
		if (firstPanelArrowRight3.guiTexture.texture) script.SetGuiTexture((Texture2D)firstPanelArrowRight3.guiTexture.texture);
	}
	
	///Visible/disable opponent labels, models and arrows
	public virtual void SetVisibleOponent(bool value) {
		//visible model
		Component[] renderComponents = secondModelBody.GetComponentsInChildren(typeof(Transform), true); //true - for render inactive objects
		foreach (Component c in renderComponents) c.gameObject.active = value;
		
		//force play anim
		if (value) secondModelBody.animation.Play(animName);
		
		//visible arrows and titles labels
		secondPanelArrowLeft1.active = value;
		secondPanelArrowRight1.active = value;
		
		secondPanelArrowLeft2.active = value;
		secondPanelArrowRight2.active = value;
		
		secondPanelPlayerTitle.active = value;
		secondPanelCountryTitle.active = value;
		
		// Gates OnGUI drawing and Update input for the second carousel, and UpdateTeamSex
		// reapplies it after building new models.
		showSecondPanel = value;
		
		//visible countrys flags and bottom text
		secondPanelScript.SetGUIVisible(value);
	}
	
	//before render
	public override void Start() {
		// Runs after Awake, which has created the flag arrays and found sceneManager; it sets up
		// the labels, fills both carousels and builds the models.
		smallTextFont = FontManager.GetInstance().GetFont(FontSize.Small);
		bigTextFont = FontManager.GetInstance().GetFont(FontSize.Big);
		
		string labelText = Localization.GetInstance().GetText("ChooseComand_FirstPlayerCountryPanel");
		Vector2 size = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(smallTextFont, labelText);
		
		firstTeamLabel.guiText.font = smallTextFont;
		firstTeamLabel.guiText.text = labelText;
		
		TextMesh labelTextMesh = (TextMesh)firstTeamLabel.GetComponent(typeof(TextMesh));
		
		labelTextMesh.text = labelText;
		// GUI rects measure y from the top, so Screen.height minus y gives the bottom-up screen
		// value passed to TextCamera.getWorldVector3; the label sits 0.2 of a panel height below
		// the panel's top, centered on the panel.
		firstTeamLabel.transform.position = TextCamera.getWorldVector3(
			firstPanelRect.x + firstPanelRect.width * 0.5f,
			Screen.height - firstPanelRect.y - firstPanelRect.height * 0.2f
	        );
		
		labelText = Localization.GetInstance().GetText("ChooseComand_SecondPlayerCountryPanel");
		size = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(smallTextFont, labelText);
		
		labelTextMesh = (TextMesh)secondTeamLabel.GetComponent(typeof(TextMesh));
		labelTextMesh.text = labelText;
		
		secondTeamLabel.transform.position = TextCamera.getWorldVector3(
		    secondPanelRect.x + secondPanelRect.width * 0.5f,
		    Screen.height - secondPanelRect.y - secondPanelRect.height * 0.2f
		);
		
		secondTeamLabel.guiText.font = smallTextFont;
		secondTeamLabel.guiText.text = labelText;
		
		// Centers the label by its measured width: the panel's middle minus half the text width.
		secondTeamLabel.guiText.pixelOffset = new Vector2(
			secondPanelRect.x + secondPanelRect.width * 0.5f - size.x * 0.5f,
			Screen.height - secondPanelRect.y - size.y * 0.7f);
		
		firstTeamLabel.guiText.color = Color.white;
		secondTeamLabel.guiText.color = Color.white;
		
		firstTeamCountryText.guiText.font = bigTextFont;
		secondTeamCountryText.guiText.font = bigTextFont;
		
		firstTeamCountryText.guiText.color = fontColor;
		secondTeamCountryText.guiText.color = fontColor;
		
		
		// 1.35 panel heights below the panel's top places the country name below the flag strip.
		firstTeamCountryText.transform.position = TextCamera.getWorldVector3(
			firstPanelRect.x + firstPanelRect.width * 0.5f,
			Screen.height - firstPanelRect.y - firstPanelRect.height * 1.35f
		);
		firstTeamCountryText.renderer.material.color = fontColor;

		secondTeamCountryText.transform.position = TextCamera.getWorldVector3(
			secondPanelRect.x + secondPanelRect.width * 0.5f,
			Screen.height - secondPanelRect.y - secondPanelRect.height * 1.35f
		);
		secondTeamCountryText.renderer.material.color = fontColor;
		// This must be set before UpdateTeamSex below, which returns early while isActive is
		// false.
		isActive = true;

		// Filled in the slot layout: previous, current, next, and the spare one further right; the
		// spare begins on the right.
		firstCountry[0] = GetCountryForPlayer(Global.firstCountry, true, false);
		firstCountry[1] = Global.firstCountry;
		firstCountry[2] = GetCountryForPlayer(Global.firstCountry, true, true);
		firstCountry[3] = GetCountryForPlayer(firstCountry[2], true, true);
		firstFlags[0] = sceneManager.GetFlagTexture(firstCountry[0]);
		firstFlags[1] = sceneManager.GetFlagTexture(firstCountry[1]);
		firstFlags[2] = sceneManager.GetFlagTexture(firstCountry[2]);
		firstFlags[3] = sceneManager.GetFlagTexture(firstCountry[3]);
		
		// Slot 1 is set first because slots 0 and 2 are computed from it.
		secondCountry[1] = Global.secondCountry;
		secondCountry[0] = GetCountryForPlayer(secondCountry[1], false, false);
		secondCountry[2] = GetCountryForPlayer(secondCountry[1], false, true);
		secondCountry[3] = GetCountryForPlayer(secondCountry[2], false, true);
		secondFlags[0] = sceneManager.GetFlagTexture(secondCountry[0]);
		secondFlags[1] = sceneManager.GetFlagTexture(secondCountry[1]);
		secondFlags[2] = sceneManager.GetFlagTexture(secondCountry[2]);
		secondFlags[3] = sceneManager.GetFlagTexture(secondCountry[3]);
		
		UpdateFlags(true);
		UpdateFlags(false);
		
		// Creates both models and applies the current countries to them.
		UpdateTeamSex(Global.teamSexType);
	}
	
	///Take next country, fromCountry - from, isNext - next or prev
	public virtual TeamCountry TakeNextCountry(TeamCountry fromCountry, bool isNext) {
		// The steps wrap around the enum: forward from USA goes to Russia and back from Russia
		// goes to USA, so the cycle covers the values from Russia to USA in enum order by +1 and
		// -1.
		TeamCountry country = new TeamCountry();

		if (isNext)
			country = fromCountry != TeamCountry.USA ? fromCountry + 1 : TeamCountry.Russia;
		else 
			country = fromCountry != TeamCountry.Russia ? fromCountry - 1 : TeamCountry.USA;
		
		return country;
	}
	
	//move flags to center state
	public virtual void MoveToCenter(bool forFirst, float alpha) {
		
		//for detect field
		Rect[] targetCopyFlagRect = null;
		// Each call moves all four flags by alpha times the remaining gap between slot 1's center
		// and the panel middle; a 60-pixel gap with alpha 0.2 moves 12 and leaves 48. Because
		// Update passes a rising alpha against a shrinking gap, the motion eases out.
		Rect targetCopyPanelRect = new Rect();
		
		if (forFirst) {
			targetCopyPanelRect = firstPanelRect;
			targetCopyFlagRect = firstFlagRect;
		}
		else {
			targetCopyPanelRect = secondPanelRect;
			targetCopyFlagRect = secondFlagRect;
		}
		
		float rect = (targetCopyPanelRect.width / 2 - targetCopyFlagRect[1].x) * alpha;
		
		for (int i=0; i<4; ++i)
			targetCopyFlagRect[i].x += rect;
		
		UpdateFlags(forFirst);
	}
	
	//updating
	public virtual void Update() {
		// Per frame, the carousels first ease toward center, then pointer input is read.
		if (!isActive) return;
		
		//moving flags
		if (firstMoveCenterTime < moveCenterTime) {
			MoveToCenter(true, firstMoveCenterTime / moveCenterTime);
			firstMoveCenterTime += Time.deltaTime;
			if (firstMoveCenterTime >= moveCenterTime) {
				// When the time runs out, a last call with alpha 1 closes any remaining gap
				// exactly.
				MoveToCenter(true, 1);
			}
		}
		
		//moving flags
		if (secondMoveCenterTime < moveCenterTime) {
			MoveToCenter(false, secondMoveCenterTime / moveCenterTime);
			secondMoveCenterTime += Time.deltaTime;
			if (secondMoveCenterTime >= moveCenterTime) {
				MoveToCenter(false, 1);
			}
		}
		
		//if any touch area
		if (Input.anyKey) {
			//store last state
			bool oldPress = press;
			// A press inside a panel's zones selects that panel; if both zones are missed, press
			// and setForFirst keep their previous values.
			if (firstPlayerRect1.Contains(Input.mousePosition) || firstPlayerRect2.Contains(Input.mousePosition)) {
				setForFirst = true;
				press = true;
			}
			
			if (secondPlayerRect1.Contains(Input.mousePosition) || secondPlayerRect2.Contains(Input.mousePosition)) {
				setForFirst = false;
				press = true;
			}
			
			// Input for a hidden second panel is ignored entirely, including updates to lastX.
			if (!setForFirst && !showSecondPanel) return;
			
			// On the first frame of a press, the drag origin is reset so the first MoveFlags delta
			// is zero.
			if (!oldPress && press) { 
				passedLength = 0;
				lastX = Input.mousePosition.x; //lastX define
				panel1Script.SetMarkerForPlayer(setForFirst);
			}
			
			//count lenght
			passedLength = passedLength + (Input.mousePosition.x - lastX);
			
			//if pressed
			if (press) MoveFlags(Input.mousePosition.x - lastX, setForFirst); //distance since last update call

			// Keeps the next frame's delta limited to new movement only.
			lastX = Input.mousePosition.x; //lastX update
		} else if (press) {
			// On release, that panel's move time is reset, which restarts its ease back to center.
			press = false; //released

			//restore move to center animation
			if (setForFirst) firstMoveCenterTime = 0; else secondMoveCenterTime = 0;
		}
	}  
	
	///Updateing models to current sex
	public virtual void UpdateTeamSex(TeamSexType teamSex) {
		// Rebuilds both models for the chosen sex and then reapplies countries and the opponent's
		// visibility.
		if (!isActive) return;
		//if men selected
		if (teamSex == TeamSexType.Male) {
			// animName must be set before UpdateModels, which plays it and whose DestroyModels
			// call reads it.
			animName = "idleMen";
			UpdateModels(sceneManager.playerMenBodyPrefab, true);
			
			// The sex-specific mesh child is what SetCountryForPlayer gives the country material.
			firstHumanBodyMesh = GFunc.GetChildByName(firstModelBody, "man");
			secondHumanBodyMesh = GFunc.GetChildByName(secondModelBody, "man");
		} else {//if women selected 
			animName = "idleWomen";
			UpdateModels(sceneManager.playerWomenBodyPrefab, false);
			
			firstHumanBodyMesh = GFunc.GetChildByName(firstModelBody, "woman");
			secondHumanBodyMesh = GFunc.GetChildByName(secondModelBody, "woman");
		}
		
		// Newly built bodies have no heads, scale or material yet, so both countries are applied
		// again.
		SetCountryForPlayer(Global.firstCountry, true);
		SetCountryForPlayer(Global.secondCountry, false);
		
		// The new models start active, so a hidden opponent has to be hidden again.
		SetVisibleOponent(showSecondPanel);
	}
	
	///Return human grouth for country, using for setting scale in Set Country 
	public virtual float GetCountryHumanGrowth(TeamCountry forCountry) {
		// Returns a uniform scale factor for the model; a country not listed falls through and
		// yields 0.
		float growth = new float();
		
		TeamCountry country = forCountry;
			
		if (country == TeamCountry.Russia) 
			growth = 0.79f;
		else if (country == TeamCountry.Canada) 
			growth = 0.8f;
		else if (country == TeamCountry.China)
			growth = 0.75f;
		else if (country == TeamCountry.Denmark)
			growth = 0.775f;
		else if (country == TeamCountry.France) 
			growth = 0.78f;
		else if (country == TeamCountry.Germany)
			growth = 0.76f;
		else if (country == TeamCountry.Japan)
			growth = 0.77f;
		else if (country == TeamCountry.Norway)
			growth = 0.79f;
		else if (country == TeamCountry.Sweden)
			growth = 0.78f;
		else if (country == TeamCountry.Switzerland)
			growth = 0.76f;
		else if (country == TeamCountry.UK)
			growth = 0.77f;
		else if (country == TeamCountry.USA)
			growth = 0.78f;
		
		return growth;
	}
	
	///Setting playerType model by country
	public virtual void SetCountryForPlayer(TeamCountry country, bool forFirst) {
		//first and second model body
		GameObject bodyMesh = null;
		// Requires the models and meshes built by UpdateTeamSex. The country is written to Global,
		// then the name text, flag, head, scale and material follow.
		bool isMale = (Global.teamSexType == TeamSexType.Male); 
		
		Vector2 size = new Vector2();
		
		GameObject modelBody = null;
		
		GameObject headPrefab = null;
		
		if (forFirst) {
			Global.firstCountry = country;
			bodyMesh = firstHumanBodyMesh;
			
			modelBody = firstModelBody;
			
			firstTeamCountryText.guiText.text = sceneManager.GetCountryName(country);
			firstTeamCountryTextMesh.text = sceneManager.GetCountryName(country);
			
			size = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(firstTeamCountryText.guiText.font, firstTeamCountryText.guiText.text);
			
			// Centers the name over the panel: with a panel x of 30, a width of 300 and text 120
			// wide, the offset is 30 + 150 - 60 = 120.
			float textOffsetX = firstPanelRect.x + firstPanelRect.width * 0.5f - size.x * 0.5f;
			Vector2 pixelOffset = firstTeamCountryText.guiText.pixelOffset;
			
			pixelOffset.x = textOffsetX;
			firstTeamCountryText.guiText.pixelOffset = pixelOffset;
			
			firstPlayerFlagGUIScript.SetGuiTexture(sceneManager.GetFlagTexture(Global.firstCountry));
			// The other player's current head id is passed in. The chosen id is stored on
			// sceneManager as well as here.
			firstModelHeadId = sceneManager.GetRandomHeadPrefabId(Global.firstCountry, isMale, secondModelHeadId);
			sceneManager.firstPlayerHead0Id = firstModelHeadId;
			
			headPrefab = sceneManager.CreateHead(firstModelBody, sceneManager.GetHeadPrefabById(firstModelHeadId, isMale));
			
			((Renderer)headPrefab.GetComponent(typeof(Renderer))).enabled = true;
			
			// Layer 10 matches the layer UpdateModels gives the bodies.
			GFunc.SetLayerForGameObject(headPrefab, 10);
		} else {
			Global.secondCountry = country;
			bodyMesh = secondHumanBodyMesh;
			
			modelBody = secondModelBody;

			secondTeamCountryText.guiText.text = sceneManager.GetCountryName(country);
			secondTeamCountryTextMesh.text = sceneManager.GetCountryName(country);
			
			size = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(secondTeamCountryText.guiText.font, secondTeamCountryText.guiText.text);
			
			float textOffsetX = secondPanelRect.x + secondPanelRect.width * 0.5f - size.x * 0.5f;
			Vector2 pixelOffset = secondTeamCountryText.guiText.pixelOffset;
			
			pixelOffset.x = textOffsetX;
			secondTeamCountryText.guiText.pixelOffset = pixelOffset;
			
			secondPlayerFlagGUIScript.SetGuiTexture(sceneManager.GetFlagTexture(Global.secondCountry));
			secondModelHeadId = sceneManager.GetRandomHeadPrefabId(Global.secondCountry, isMale, firstModelHeadId);
			sceneManager.secondPlayerHead0Id = secondModelHeadId;
			
			headPrefab = sceneManager.CreateHead(secondModelBody, sceneManager.GetHeadPrefabById(secondModelHeadId, isMale));
			
			((Renderer)headPrefab.GetComponent(typeof(Renderer))).enabled = true;
			
			GFunc.SetLayerForGameObject(headPrefab, 10);
		}
		
		// The body's uniform scale follows the country's growth value.
		float newGrowth = GetCountryHumanGrowth(country);
		modelBody.transform.localScale = new Vector3(newGrowth, newGrowth, newGrowth);
		
		sceneManager.SetMaterialForModel(bodyMesh, country);
	}
	
	///Create modeld for menSex or womenSex using male === true
	public virtual void UpdateModels(GameObject modelBodyPrefab, bool forMen) {
		// Any earlier models are destroyed first, so at most one pair exists.
		if (!isActive) return;
		DestroyModels();
		
		// Both bodies come from the same prefab; placement and layer are set after parenting.
		firstModelBody = Instantiate(modelBodyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		secondModelBody = Instantiate(modelBodyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		firstModelBody.transform.parent = chooseCamera.transform;
		secondModelBody.transform.parent = chooseCamera.transform;
		
		firstModelBody.transform.localPosition = firstPlayerOffset;
		secondModelBody.transform.localPosition = secondPlayerOffset;
		
		GFunc.SetLayerForGameObject(firstModelBody, 10);
		GFunc.SetLayerForGameObject(secondModelBody, 10);
		
		GFunc.SetUpdateForSkinnedMeshRenderer(firstModelBody, true);
		GFunc.SetUpdateForSkinnedMeshRenderer(secondModelBody, true);
		
		// Both clips are added to each body so the current animName can be played whichever sex
		// the prefab is.
		firstModelBody.animation.AddClip(idleMenAnim, "idleMen");
		firstModelBody.animation.AddClip(idleWomenAnim, "idleWomen");
		secondModelBody.animation.AddClip(idleMenAnim, "idleMen");
		secondModelBody.animation.AddClip(idleWomenAnim, "idleWomen");
		
		firstModelBody.animation.wrapMode = WrapMode.Loop;
		secondModelBody.animation.wrapMode = WrapMode.Loop;
		
		firstModelBody.animation.Play(animName);	
		// Each model starts its loop at a random point, and Sample applies that pose at once.
		firstModelBody.animation[animName].normalizedTime = Random.Range(0, 1.0f);	
		firstModelBody.animation.Sample();
		
		secondModelBody.animation.Play(animName);	
		secondModelBody.animation[animName].normalizedTime = Random.Range(0, 1.0f);	
		secondModelBody.animation.Sample();
	}
	
	///Destroy models
	public virtual void DestroyModels() {
		// Reads the animName state, so animName must already match the playing clip, as
		// UpdateTeamSex ensures.
		if (firstModelBody) {
			firstAnimationTime = firstModelBody.animation[animName].time;
			firstModelBody.animation.Stop();
			Object.Destroy(firstModelBody);
			firstModelBody = null;
			firstHumanBodyMesh = null;
		}
		
		if (secondModelBody) {
			secondAnimationTime = secondModelBody.animation[animName].time;
			Object.Destroy(secondModelBody);
			secondModelBody.animation.Stop();
			secondModelBody = null;
			secondHumanBodyMesh = null;
		}
	}
	
	///Set panel visible
	public override void SetGUIVisible(bool visible) {
		// Showing the panel rebuilds the models for the current sex; hiding it destroys them.
		base.SetGUIVisible(visible);

		if (visible)
			UpdateTeamSex(Global.teamSexType);
		else
			DestroyModels();
	}
}
