/*
 * Three-button game mode selector on the team choice screen: single, double and tournament, laid
 * out left to right around the screen centre. Start resets the globals to single with no
 * tournament and highlights the first button. A click writes Global.gameMode or
 * Global.playTournament, then UpdateButtons redraws the highlight and refreshes the opponent's
 * visibility and the player panel from those globals.
 */
using UnityEngine;

[System.Serializable]
public class Panel4Script : GUIObject {
	public GameObject leftButtonTexture;
	public GameObject centerButtonTexture;
	public GameObject rightButtonTexture;
	public TextMesh rightButtonText;
	
	public Texture2D leftNoneActiveTex;
	public Texture2D leftActiveTex;
	public Texture2D centerNoneActiveTex;
	public Texture2D centerActiveTex;
	public Texture2D rightNoneActiveTex;
	public Texture2D rightActiveTex;
	
	private int buttonId;
	
	private bool pressed;
	
	private Panel1Script panel1Script;
	private ChooseTeamInterfaceScript chooseInterface;
	
	public override void Start () {
		base.Start();
		
		SetGuiRect(new Rect(0.125f, 0.34f, 0.25f, 0.047f));
		
		leftButtonTexture.guiTexture.pixelInset = guiRect;
		rightButtonTexture.guiTexture.pixelInset = guiRect;
		
		// The centre button is centred on GetX(0.5), and the left and right buttons sit one button
		// width to either side of it.
		float xPos = GetX(0.5f) - guiRect.width/2 - guiRect.width;
		Rect leftTexPos = leftButtonTexture.guiTexture.pixelInset;
		leftTexPos.x = xPos;
		leftButtonTexture.guiTexture.pixelInset = leftTexPos;
		
		centerButtonTexture.guiTexture.pixelInset = guiRect;
		
		xPos = GetX(0.5f) - guiRect.width/2;
		Rect centerTexPos = centerButtonTexture.guiTexture.pixelInset;
		centerTexPos.x = xPos;
		centerButtonTexture.guiTexture.pixelInset = centerTexPos;
		
		xPos = GetX(0.5f) + guiRect.width/2;
		Rect rightTexPos = rightButtonTexture.guiTexture.pixelInset;
		rightTexPos.x = xPos;
		rightButtonTexture.guiTexture.pixelInset = rightTexPos;
		
		rightButtonText.text = Localization.GetInstance().GetText("ChooseComand_Tournament");
		// Only the tournament button gets a label here, centred on that button.
		rightButtonText.transform.position = TextCamera.getWorldVector3(GetX(0.5f) + guiRect.width/2 + rightButtonTexture.guiTexture.pixelInset.width/2, guiRect.y + guiRect.height/2);
		
		chooseInterface = GameObject.Find("ChooseTeamInterface").GetComponent(typeof(ChooseTeamInterfaceScript)) as ChooseTeamInterfaceScript;
		// Needs a ChooseTeamInterface object in the scene whose panel1 carries a Panel1Script.
		panel1Script = chooseInterface.panel1.GetComponent(typeof(Panel1Script)) as Panel1Script;
		
		Global.gameMode = GameMode.Single;
		Global.playTournament = false;
		UpdateButtons(0);
	}
	
	public virtual void UpdateButtons (int bId)
	{
		buttonId = bId;
		// The opponent is made visible first and hidden again only for tournament, which also
		// moves the marker to the first player.
		chooseInterface.SetVisibleOponent(true);
		leftButtonTexture.guiTexture.texture = leftNoneActiveTex;
		centerButtonTexture.guiTexture.texture = centerNoneActiveTex;
		rightButtonTexture.guiTexture.texture = rightNoneActiveTex;
		switch (buttonId) {
			case 0:
				leftButtonTexture.guiTexture.texture = leftActiveTex;
				break;
			case 1:
				centerButtonTexture.guiTexture.texture = centerActiveTex;
				break;
			case 2:
				rightButtonTexture.guiTexture.texture = rightActiveTex;
				panel1Script.SetMarkerForPlayer(true);
				chooseInterface.SetVisibleOponent(false);
				break;
		}
		// Refreshes the player-type icons from the globals set before this call.
		panel1Script.OnChangePlayerType();
	}
	
	public virtual void Update () {
		if (Input.anyKey) {
			// pressed makes the handler run once per press, because it resets only when no key is
			// held.
			if (!pressed) {
				pressed = true;
				
				int pressedButtonId = -1;
				if (leftButtonTexture.guiTexture.pixelInset.Contains(Input.mousePosition)) {
					pressedButtonId = 0;
				}
				
				if (centerButtonTexture.guiTexture.pixelInset.Contains(Input.mousePosition)) {
					pressedButtonId = 1;
				}
				
				// Checks run in order, so if insets overlap, the later button wins.
				if (rightButtonTexture.guiTexture.pixelInset.Contains(Input.mousePosition)) {
					pressedButtonId = 2;
				}
				
				if (pressedButtonId > -1) {
					// Cleared first so that picking single or double ends tournament play, while
					// picking tournament keeps the previous gameMode.
					Global.playTournament = false;
					switch (pressedButtonId) {
						case 0:
							Global.gameMode = GameMode.Single;
							break;
						case 1:
							Global.gameMode = GameMode.Double;
							break;
						case 2:
							Global.playTournament = true;
							break;
					}
					UpdateButtons(pressedButtonId);
					SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
				}
			}
		} else {
			pressed = false;
		}
	}
}
