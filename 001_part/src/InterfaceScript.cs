/*
 * Builds and runs the main menu. Start lays out the background, logo, caption line and a panel of
 * text buttons, each tagged with an action index; the social buttons are made only on the iPhone
 * player or the macOS editor. Update does nothing until enable is set (LogoViewer sets it when its
 * logo ends) or while the confirm box is showing. Otherwise it highlights the button under the
 * press and, on release, passes that button's index to UpdateButtonPress, which loads a scene,
 * asks for confirmation or opens an external page. GetAnswer is the confirm box callback that
 * undoes the dimming and may start a new game.
 */
using UnityEngine;

[System.Serializable]
public class InterfaceScript : GUIObject{	
	
	//rectangles
	
	 public GameObject back;

	 public GameObject logo;

	 public GameObject captionLine;

	 public GameObject panel;

	//textures
	 public Texture2D buttonTex;
	
	 public Texture2D buttonTexSelect;
	
	 public Texture2D faceBookTex;
	
	 public Texture2D twitterTex;
	

	//buttons
	
	private  GameObject faceBookButton;
	
	private  GameObject twitterButton;
	
	/// <summary>
	/// Count of buttons added so far, used in each object name and to place each new button one
	/// slot lower; RemoveButtons does not reset it.
	/// </summary>
	private int buttonCount;
	
	private float fieldPosX;
	
	private float fieldPosY;
	
	private float buttonWidth;
	
	private float buttonHeight;
	
	private float advButtonWidth;
	
	private float advButtonHeight;

	private Vector2 buttonOffset;
	
	private float buttonSpace;
	
	private  bool pressed;
	
	private bool tapOnFacebook;
	
	private bool tapOnTwitter;


	/// <summary>
	/// Parallel to buttonsText: index i in both holds one button and its label.
	/// </summary>
	private  UnityScript.Lang.Array buttons;

	private  UnityScript.Lang.Array buttonsText;

	/// <summary>
	/// Index of the highlighted button, or -1 when none; on release its action fires.
	/// </summary>
	private int lastPressButtonId;
	
	/// <summary>
	/// Last pointer position seen while held; the release test uses it instead of the position at
	/// release.
	/// </summary>
	private Vector3 lastMousePosition;
	
	private Font textFont;
	
	private ConfirmBoxScript confirmBox;
	
	public bool enable;
	
	/// <summary>
	/// Page opened by the more-games button on the iPhone player.
	/// </summary>
	public string urlString = "http://store.example/baners/moregames/iosportrait.html";
	
	public override void Awake () {
		base.Awake();
		Global.LoadGameSetting();

		enable = false;

	}

	public override void Start(){
		buttons = new UnityScript.Lang.Array();
		buttonsText = new UnityScript.Lang.Array();

		buttonCount = 0;

		lastPressButtonId = -1;
		tapOnFacebook = false;
		
		tapOnTwitter = false;
		 
		pressed=false;
		fieldPosX = 0.5f; fieldPosY = 0.3f;
		
		buttonWidth = GetTrueX(0.585f);
		buttonHeight = GetY(0.066f);
		
		advButtonWidth = GetTrueX(0.083f);
		
		advButtonHeight = GetY(0.063f);
		
		buttonSpace = GetY(0.01f);
		
		buttonOffset = new Vector2(GetTrueX(-0.04f),GetY(0.065f));



 
		
		
		textFont = FontManager.GetInstance().GetFont(FontSize.Big);
		
		
		
		

		
		
		// Background is screen-wide and twice as tall, centred vertically; e.g. 640x1136 gives
		// height 1280 and y -72.
		back.guiTexture.pixelInset = new Rect(0, 
		-(1024*Screen.width/512f-Screen.height)/2,
		512*Screen.width/512f,
		1024*Screen.width/512f);
		
		

		logo.guiTexture.pixelInset = new Rect(GetX(0.15f),GetY(0.85f) - GetX(0.35f)*0.35f,GetX(0.7f),GetX(0.7f)*0.35f);
		logo.transform.position = new Vector3(0,0,0.1f);
		
		
		var captionLinePos = new Vector2(0.2f,0.7f);
		
		captionLine.transform.position = new Vector3(0,captionLinePos.y,0f);
		
		CaptionLineScript cls = captionLine.GetComponent(typeof(CaptionLineScript)) as CaptionLineScript;
		cls.ShowLogo(false);
		cls.SetLineWidth(0.8f);
		cls.SetZLevel(0.2f);
		
		
		//панель с кнопками		
		if(
			Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXEditor
			){
			
		//	Go to Facebook
			faceBookButton = CreateObjectWithGUITexture("FaceBook", faceBookTex ,0.1f);
			// Created only on these platforms; Update checks the same condition before touching
			// them, since they stay null elsewhere.
			faceBookButton.guiTexture.pixelInset = new Rect(GetX(0.8f),GetY(0.01f),
															advButtonWidth,advButtonHeight);
																
			
			twitterButton = CreateObjectWithGUITexture("Twitter", twitterTex ,0.1f);
			twitterButton.guiTexture.pixelInset = new Rect(GetX(0.9f),GetY(0.01f),
															advButtonWidth,advButtonHeight);

		}
		
		GUIPanelScript panelScript = panel.GetComponent(typeof(GUIPanelScript)) as GUIPanelScript;
		
		// Centres the panel horizontally and puts its top at fieldPosY below the top of the
		// screen.
		panelScript.guiRect.x = GetX(0.5f) - panelScript.elementWidth/2;
		panelScript.guiRect.y = GetY(1 - fieldPosY);
		
		panelScript.SetPanelHeight(0.48f);
		
		panelScript.SetZLevel(0.1f);
		
		

		Localization lc = Localization.GetInstance();
 		// Base panel height, grown by 0.07 for each optional button: load game when a save file
 		// exists, and gift when not on Android. With both it becomes 0.62.
 		float availHeight = 0.48f;
		
		// Added first so it takes the top slot and the first label.
		if(System.IO.File.Exists(Global.GetDocumentsPath()+Global.gameFile)){
			
			AddButton(lc.GetText("MainMenu_LoadGame"),1);
			availHeight+=0.07f;

		}
		
		AddButton(lc.GetText("MainMenu_Game"),2);
		AddButton(lc.GetText("MainMenu_Statistics"),3);
		AddButton(lc.GetText("MainMenu_Setting"),4);
		AddButton(lc.GetText("MainMenu_Help"),5);

		AddButton(lc.GetText("MainMenu_MoreGames"),6);

		if(Application.platform != RuntimePlatform.Android){
			AddButton(lc.GetText("MainMenu_Gift"),7);
			availHeight+=0.07f;
		}
		
	 
		
		(panel.GetComponent(typeof(GUIPanelScript)) as GUIPanelScript).SetPanelHeight(availHeight);
			// Shrinks the last label for some languages; that is the gift label, or the more-games
			// label on Android where gift is not added.
			if(Localization.currentLanguage == Language.Ja || Localization.currentLanguage == Language.Ko)
		(buttonsText[buttonsText.length-1]as GameObject).GetComponent<TextMesh>().characterSize = 0.05f;
			else if(Localization.currentLanguage == Language.It || Localization.currentLanguage ==Language.Fr)
		(buttonsText[buttonsText.length-1]as GameObject).GetComponent<TextMesh>().characterSize = 0.065f;
		
		
		Global.LoadGameSetting();
		cls.SetStoneColor(Global.firstColor);
		
		confirmBox = ConfirmBoxScript.GetInstance();
		// Shows every label in white, the state that GetAnswer restores after dimming.
		for(var i = 0; i < buttonsText.length; i++){
			(buttonsText[i] as  GameObject).renderer.enabled = true;
			(buttonsText[i] as GameObject).renderer.material.color = Color.white;
		}
		
		PluginMessageReciever.showBanner(0, 
				PluginMessageReciever.BannerPosition.top);
		
	}
	
	/// <summary>
	/// Destroys each button and label and empties both arrays; buttonCount keeps counting, so
	/// buttons added later start below the old positions.
	/// </summary>
	public virtual void RemoveButtons(){
		int i = 0;
		for(i = 0; i < buttons.length; i++){		
			Destroy((buttons[i] as GameObject));			
		}
		buttons.Clear();
		for(i = 0; i < buttonsText.length; i++){		
			Destroy((buttonsText[i] as GameObject));			
		}
		buttonsText.Clear();
	}
	
	
	
	/// <summary>
	/// Increments first, so the first button sits one slot (buttonHeight + buttonSpace) plus
	/// buttonOffset.y below the panel top, and each later one a slot lower. The label goes to the
	/// rect's centre, pos.x + GetTrueX(0.025), and is parented to this object.
	/// </summary>
	public virtual void AddButton(string buttonText,int taskIndex){
		buttonCount++;
		var res = CreateObjectWithGUITexture("Button"+buttonCount,buttonTex,0.2f);
		var ag = res.AddComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript;
		ag.index = taskIndex;
		var pos = new Vector2(GetX(fieldPosX) - GetTrueX(0.07f),GetY(1-fieldPosY) - (buttonHeight + buttonSpace)*buttonCount - buttonOffset.y);
		
		res.guiTexture.pixelInset = new Rect(pos.x -buttonWidth/2+GetTrueX(0.025f),pos.y,buttonWidth,buttonHeight);
		
		GameObject res2 = TextCamera.createTextObject(buttonText,new Vector2(pos.x + GetTrueX(0.025f),pos.y+buttonHeight/2), .1f, Color.white, TextAnchor.MiddleCenter, TextAlignment.Center );
		res2.transform.parent = this.transform;
		buttons.Add(res);		
		buttonsText.Add(res2);		
	}
	
	
	public virtual void Update(){	
		
		// Reads as (confirmBox && confirmBox.isShowing) || !enable.
		if(confirmBox && confirmBox.isShowing || !enable) return;
		
		// A held key counts as a press only with touches present, or in the macOS editor.
		if(Input.anyKey &&(Input.touchCount>0 || Input.anyKey && Application.platform == RuntimePlatform.OSXEditor )){
			lastMousePosition = Input.mousePosition;
			for(var i = 0; i < buttons.length; i++){
				
				// Skips the highlighted button, so it stays selected while held even if the
				// pointer leaves it; the release test against lastMousePosition then cancels it.
				if(lastPressButtonId == i) continue;
					
				var g=(buttons[i] as GameObject).guiTexture;
										
				
				if(g.pixelInset.Contains(Input.mousePosition)){
					
					g.texture= buttonTexSelect;
					lastPressButtonId = i;
				}
				else{ 
					
					g.texture = buttonTex; 				
				}
				
			}
			// The social buttons note only where the press began; the release must also land
			// inside for the dialog to open.
			if(!pressed){
				pressed = true;
 				
				if(	
				Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.OSXEditor
				){
				if(faceBookButton.guiTexture.pixelInset.Contains(Input.mousePosition))
					tapOnFacebook = true;
				if(twitterButton.guiTexture.pixelInset.Contains(Input.mousePosition))
					tapOnTwitter = true;
					
				}
				
				
			}
			
		}
		else if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor){
				lastPressButtonId = -1;
				PluginMessageReciever.askUserAboutExit();
			}			
		}
		else{

			if(pressed){

				if(tapOnFacebook)
						if(faceBookButton.guiTexture.pixelInset.Contains(Input.mousePosition))
							InternalPlugin.ShowFacebookDialog();

				if(tapOnTwitter)
						if(twitterButton.guiTexture.pixelInset.Contains(Input.mousePosition))
							InternalPlugin.ShowTwitterDialog();					
					
			}
			
			// Fires only if the last held position is still inside the selected button, so sliding
			// off before release cancels.
			if(lastPressButtonId != -1){
				var g=(buttons[lastPressButtonId] as GameObject).guiTexture;
						
				g.texture = buttonTex; 		
				//touch on button			
				if(g.pixelInset.Contains(lastMousePosition)){
					//отработка нажатия
					UpdateButtonPress(((buttons[lastPressButtonId]as GameObject)
					.GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript)
					.index);
				SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
				}
				
			}
			// Resets the press state even when nothing fired.
			lastPressButtonId = -1;
			pressed=false;
			tapOnFacebook=false;
			tapOnTwitter=false;
		}
		
		
	}
	
	
	/// <summary>
	/// Undoes the dimming from case 2 and assumes at least five labels, guarding indices 5 and 6.
	/// Starts a new game only if the confirm box reports OK as the last choice.
	/// </summary>
	public virtual void GetAnswer(){		
			
		(buttonsText[0] as GameObject).renderer.material.color = Color.white;
		(buttonsText[1] as  GameObject).renderer.enabled = true;
		(buttonsText[2] as  GameObject).renderer.enabled = true;
		(buttonsText[3] as  GameObject).renderer.enabled = true;
		(buttonsText[4] as  GameObject).renderer.enabled = true;
		if(buttonsText.length >5) (buttonsText[5] as GameObject).renderer.material.color = Color.white;
		if(buttonsText.length >6) (buttonsText[6] as GameObject).renderer.material.color = Color.white;

		
		if(confirmBox.okIsLast){
			
			Global.gameMode = GameMode.Single;
			Global.gameAction = LoadGameAction.StartNewGame;
			Global.DeleteSave();
			Application.LoadLevel(ScenesList.GameScene);			
		}		
	}
	
	public virtual void UpdateButtonPress(int taskIndex){
		 
		switch(taskIndex){
			// Hides the banner before loading the saved game.
			case 1:
				PluginMessageReciever.hideBanner();
				Global.gameAction = LoadGameAction.LoadLastGame;
				Application.LoadLevel(ScenesList.GameScene);
				break;
			case 2:
			
				// With a save present, dims labels 0, 5 and 6 and hides 1–4 while the confirm box
				// asks before the save is deleted; GetAnswer receives the answer.
				if(Global.ExistSave()){ 
					
					(buttonsText[0]as GameObject).renderer.material.color = Color.gray;
					
					(buttonsText[1] as GameObject).renderer.enabled = false;
					(buttonsText[2] as GameObject).renderer.enabled = false;
					(buttonsText[3] as GameObject).renderer.enabled = false;
					(buttonsText[4] as GameObject).renderer.enabled = false;
					if(buttonsText.length >5) (buttonsText[5] as GameObject).renderer.material.color = Color.gray;
					if(buttonsText.length >6) (buttonsText[6] as GameObject).renderer.material.color = Color.gray;
	
					confirmBox.ShowBoxAtScreenCenter(GetAnswer,
					Localization.GetInstance().GetText("MainMenu_ConfirmNewGame"),0);
				}
				else{	Global.gameMode = GameMode.Single;
					Global.gameAction = LoadGameAction.StartNewGame;
					Global.DeleteSave();
					Application.LoadLevel(ScenesList.GameScene);
				}
			break;
			
		case 3:
					Application.LoadLevel(ScenesList.StatisticsScene);
				break;
		case 4:
					Application.LoadLevel(ScenesList.GameSettingScene);
					break;
			case 5:
				Application.LoadLevel(ScenesList.HelpScene);
				break;
			// The iPhone player opens urlString directly; other platforms pass a page to the
			// plugin's more-games window.
			case 6:
					if(Application.platform == RuntimePlatform.IPhonePlayer)
						Application.OpenURL(urlString);
					else
						PluginMessageReciever.openMoreGamesWindow("http://store.example/baners/moregames/androidportrait.html");
					break;
			// Opens a gift page whose address depends on isUniversalBundle.
			case 7:
				
if(InternalPlugin.isUniversalBundle()){
Debug.Log("HD");
Application.OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_HD_APP_ID&productType=C&pricingParameter=STDQ");
}
else{
Debug.Log("non HD");
Application.OpenURL(
"https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_APP_ID&productType=C&pricingParameter=STDQ"
);
}
				break;
			default:
				break;
		}
		
		
	
	}
	
	
}
