/*
 * Shows help text as horizontal pages in a framed panel that the user can drag, or step through by
 * tapping the side margins, with a back button that loads the main menu. Awake lays out the frame,
 * arrows and back button in pixels and fills the page list; Start then places the demo button from
 * textRect, which Awake computed. Update turns held and released input into totalShifted, where
 * page n rests at -n times the text width, and OnGUI draws the page nearest that offset plus the
 * neighbour sliding in.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class HelpSceneScript : GUIObject{    
	
	 public Texture2D backTex;
	
	 public Texture2D topTex;
	
	 public Texture2D middleTex;
	
	 public Texture2D bottomTex;
	
	 public Texture2D buttonActiveTex;
	
	 public Texture2D buttonNotActiveTex;
	
	 public Texture2D arrowLeftTex;
	
	 public Texture2D arrowRightTex;
	
	private float panelWidth;
	
	private float panelHeight;
	
	private float elementHeight;
	
	private  GameObject buttonBack;

	//text styles
	private  GUIStyle guiStyle;

 	private  Rect textRect;

	//text parse
	private  ArrayList  pages;
	
	/// <summary>
	/// Horizontal scroll offset in pixels; Update keeps it between -(pages.Count-1)*textRect.width
	/// and 0, so with 3 pages 600 px wide it ranges from -1200 to 0.
	/// </summary>
	public float totalShifted;
	
	/// <summary>
	/// Seconds left in the snap toward currentPage after a drag; set to 2 on release and counted
	/// down by frame time, so moveBackTime/2 falls from 1 to 0.
	/// </summary>
	private float moveBackTime;
	
	private float lastTouchX;
	
	/// <summary>
	/// True while a press has reached the text area, so the release knows a drag happened.
	/// </summary>
	private  bool pressed;
	
	/// <summary>
	/// True for the whole of any press; its first frame records where the press began for the taps
	/// and the back button.
	/// </summary>
	private  bool pressed2;
	
	private  bool pressedInButton;
	
	private  bool pressedOnLeft;
	
	private  bool pressedOnRight;
	//touch
	private Rect leftRect;
	
	private Rect rightRect;
	
	private Font smallFont;
	
	private Font bigFont;
	
	/// <summary>
	/// Page the snap animation settles on; 0-based index into pages.
	/// </summary>
	private int currentPage;
	
	private int demoPage;
	
	private DemoButtonScript demoButton;
	
	private FontManager fm;
	
	public virtual void Update(){
		// A press counts as a tap on the back button or a margin only if it both began (first held
		// frame) and ended (release frame) inside that region.
		if(Input.anyKey){
			
			if(!pressed2){
				pressed2 = true;
				
				if(buttonBack.guiTexture.pixelInset.Contains(Input.mousePosition)){
					pressedInButton = true;
					buttonBack.guiTexture.texture = buttonActiveTex;
				}
				
				
				if(leftRect.Contains(Input.mousePosition)) pressedOnLeft = true;
				if(rightRect.Contains(Input.mousePosition)) pressedOnRight = true;
				
			}
			
			// Dragging works only while the pointer is over the text area; leaving it stops the
			// shift without ending the press.
			if(textRect.Contains(Input.mousePosition)){
			
				if(!pressed){
					pressed = true;
					lastTouchX =  Input.mousePosition.x;			
				}
							
				// Adds the pointer's movement since the last frame, e.g. lastTouchX 300 and
				// pointer at 260 shifts by -40, moving the text left toward later pages.
				totalShifted = totalShifted + Input.mousePosition.x - lastTouchX ;	
				lastTouchX = Input.mousePosition.x;
				if(totalShifted > 0) totalShifted = 0;
				if(totalShifted < -(pages.Count-1)*textRect.width ) totalShifted = -(pages.Count-1)*textRect.width;
			}
		}
		else{
			
			if(pressed2){
				var res = false;

				// Margin taps step one page within 0..pages.Count-1 and jump straight to it,
				// cancelling any snap in progress.
				if(leftRect.Contains(Input.mousePosition) && pressedOnLeft){
					res = true;
					if(currentPage > 0) currentPage--;
				}
				if(rightRect.Contains(Input.mousePosition) && pressedOnRight){
					res = true;
					if(currentPage < pages.Count-1) currentPage++;
				}
				if(res){
					moveBackTime = 0;
					totalShifted = - currentPage*textRect.width;
				}
				
				if(buttonBack.guiTexture.pixelInset.Contains(Input.mousePosition) && pressedInButton){
					Application.LoadLevel(ScenesList.MainMenuScene);
					SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
				}
				
				pressed2 = false;
				pressedInButton = false;
				pressedOnLeft = false;
				pressedOnRight = false;
				buttonBack.guiTexture.texture = buttonNotActiveTex;
				
			}	
		
		
		
			// Runs after the tap handling, so a tap that also dragged keeps the tapped page, since
			// totalShifted was just set to it. Otherwise the nearest page wins, e.g. -700 with
			// width 600 rounds to -1, giving page 1.
			if(pressed){
				pressed = false;
				lastTouchX = 0;
				moveBackTime = 2;
				currentPage =  (int)Mathf.Abs(Mathf.Round(totalShifted / textRect.width));
				
			}		
			// The snap only advances while nothing is held, so a new press freezes the text where
			// it is.
			if(moveBackTime > 0){
				var a = - currentPage*textRect.width;
				totalShifted  = GFunc.LerpFloat(a, totalShifted,moveBackTime/2);
				moveBackTime-=Time.deltaTime;
			}			
		}
	}
	
	/// <summary>
	/// Only swaps guiStyle's font; guiStyle is created in Awake, so this must run after Awake.
	/// </summary>
	public virtual void ApplyFontSize(bool big){
		if(big){
			guiStyle.font = bigFont;
		}else{
			guiStyle.font = smallFont;
		}
	}
	
	public virtual void OnGUI(){
		if(pages.Count > 0){

			// Example: totalShifted -700, width 600 gives activePage 1, currPageX 600 and offSet
			// -100, so page 1 is drawn 100 px left and page 2 at x 500.
			int activePage = (int)Mathf.Abs(Mathf.Round(totalShifted / textRect.width));	
			int neighbourPage;
			var currPageX = activePage*textRect.width;
			float neighbourPageX;
		
			var offSet = currPageX - Mathf.Abs(totalShifted);

			// A positive offset means the active page has moved right, so the previous page shows
			// on the left; at the first and last page the neighbour clamps to the active one and
			// is not drawn twice.
			if(currPageX - Mathf.Abs(totalShifted) > 0){

				neighbourPage = Mathf.Max(0, activePage-1);
				neighbourPageX = offSet - textRect.width;
				
			}
			else{	
				neighbourPageX = offSet + textRect.width;
				neighbourPage = Mathf.Min(pages.Count-1,activePage+1);
				
			}
			
			
			var enableDemoButton = false;
			// The demo button appears only when the demo page has settled within 0.1 px of its
			// rest position.
			if(activePage == demoPage){
				if(Mathf.Abs(offSet) <= 0.1f) 
					enableDemoButton = true;
			}
				
			
			demoButton.enable = enableDemoButton;
			demoButton.SetGUIVisible(enableDemoButton);
			
			// Page rects are relative to textRect and clipped to it, so the offscreen part of a
			// sliding page is hidden.
			GUI.BeginGroup(textRect);
			RenderPage(new Rect(offSet,0,textRect.width,textRect.height), (string)pages[activePage]);
			if(neighbourPage != activePage)
				RenderPage(new Rect(neighbourPageX,0,textRect.width,textRect.height), (string)pages[neighbourPage]);
			GUI.EndGroup();
			
		}		
		
	}
	
	
	
	public override  void Awake(){
		
		base.Awake();
		fm = FontManager.GetInstance();
		demoPage = 0;
		totalShifted = 0;
		moveBackTime = 0;
		currentPage = 0;
		elementHeight = 0.021f;
		pressed=false;
		SetGuiRect(new Rect(0.05f,0.1f,0.9f,0.8f));

		//калькуляция для рамочки
		guiRect.width =GetX(0.9f);
	    // textRect is inset by edge.x on each side and loses four times edge.y from its height.
	    Vector2 edge = new Vector2(GetTrueX(0.1f),GetY(0.02f));
		textRect =new Rect(guiRect.x+edge.x,guiRect.y+edge.y,
						   guiRect.width-edge.x*2,guiRect.height-edge.y*4);

		leftRect = new Rect(guiRect.x,guiRect.y,edge.x,guiRect.height);
		rightRect = new Rect(guiRect.x + guiRect.width - edge.x,guiRect.y,edge.x,guiRect.height);
		
		GameObject res =null;
		
		//фон
		res = CreateObjectWithGUITexture("Back", backTex,0f);
		res.guiTexture.pixelInset = new Rect(0,0,GetX(1f),GetY(1f));
		
		//верх
		res = CreateObjectWithGUITexture("Top", topTex,0.1f);
		// The frame is built from three slices: top and bottom strips elementHeight tall and a
		// middle that fills the rest.
		res.guiTexture.pixelInset = new Rect(guiRect.x,(guiRect.y+guiRect.height)-GetY(elementHeight),guiRect.width,GetY(elementHeight));
		//середина
		res = CreateObjectWithGUITexture("Middle", middleTex,0.1f);
		res.guiTexture.pixelInset = new Rect(guiRect.x,guiRect.y+GetY(elementHeight),guiRect.width,guiRect.height-GetY(elementHeight)*2);
		//низ

		res = CreateObjectWithGUITexture("Bottom", bottomTex,0.1f);
		res.guiTexture.pixelInset = new Rect(guiRect.x,guiRect.y,guiRect.width,GetY(elementHeight));
		
		
		Vector2 a = new Vector2(GetTrueX(0.031f),GetY(0.039f));
		
//		arrows
		res = CreateObjectWithGUITexture("LeftArrow", arrowLeftTex,0.2f);
		// Each arrow is centred in its side margin and at half the panel height.
		res.guiTexture.pixelInset = new Rect(guiRect.x + edge.x*0.5f-a.x*0.5f,guiRect.y+guiRect.height*0.5f-a.y*0.5f,a.x,a.y);
		res = CreateObjectWithGUITexture("RightArrow", arrowRightTex,0.2f);
		res.guiTexture.pixelInset = new Rect(guiRect.x+guiRect.width-  edge.x*0.5f-a.x*0.5f,guiRect.y+guiRect.height*0.5f-a.y*0.5f,a.x,a.y);
		
		
		//font settings
		var buttonWidth = GetTrueX(0.585f);
		var buttonHeight = GetY(0.066f);

		smallFont = fm.GetFont(FontSize.Middle);
		bigFont = fm.GetFont(FontSize.Big);

		Localization lc = Localization.GetInstance();

		buttonBack = CreateObjectWithGUITexture("Button", buttonNotActiveTex,0.2f);
		// The back button is centred horizontally and straddles the panel's lower edge, half its
		// height below guiRect.y.
		buttonBack.guiTexture.pixelInset = new Rect(guiRect.x+ (guiRect.width -buttonWidth)*0.5f,guiRect.y-buttonHeight*0.5f,buttonWidth,buttonHeight);
 		GameObject bbText = TextCamera.createTextObject(lc.GetText("SettingMenu_BackButton"), new Vector2(buttonBack.guiTexture.pixelInset.x + buttonWidth/2,
																			buttonBack.guiTexture.pixelInset.y+buttonHeight/2), .1f, Color.white, TextAnchor.MiddleCenter, TextAlignment.Center);
			bbText.renderer.material.color = Color.white;	
	


		guiStyle = new GUIStyle();
        guiStyle.font = bigFont;
       	guiStyle.normal.textColor = Color.white;
		
		// pages must exist before CreatePages, which presumably fills it through AddPage.
		pages = new ArrayList();
		CreatePages();
	}
	
	
	/// <summary>
	/// Uses textRect from Awake to centre the demo button horizontally over the text; the button
	/// starts hidden until OnGUI finds the demo page settled.
	/// </summary>
	public  override void Start(){
		demoButton = (GameObject.Find ("DemoButton").GetComponent(typeof(DemoButtonScript))) as DemoButtonScript;
		demoButton.SetZLevel(0.2f);
		demoButton.guiRect.x = textRect.x+(textRect.width-demoButton.guiRect.width)/2;
		demoButton.guiRect.y = textRect.y+textRect.height*0.09f;
		demoButton.enable = false;
		demoButton.SetGUIVisible(false);
		demoButton.UpdateRect();
		
	}
	
	/// <summary>
	/// endId is exclusive: for "abcdef" with 1 and 4 the page is "bcd"; Substring throws if endId
	/// is below startId or past the text's end.
	/// </summary>
	public virtual  void AddPage(string allText,int startId,int endId){
		pages.Add ((string)allText.Substring( startId,endId - startId));
	}
	
}
