/*
 * Draws a tournament bracket screen with a table texture, a country flag for each bracket slot, a
 * title and a play button. Start builds the GUI objects and hides them. SetTournamentManager links
 * the layer and the manager both ways, and OnGUI draws no flags until that link exists. Each OnGUI
 * call first computes an alpha for every pair from the current level and appearenceFlagsTimer. It
 * then draws the flags with those alphas and advances the timer. Update treats a press and release
 * over the play button as a click that starts the current level.
 */
using UnityEngine;

[System.Serializable]
public class TournamentLayerScript : GUIObject
{
	// Textures
	public Texture2D backTex;
	public Texture2D buttonTex;
	public Texture2D buttonTexSelect;
	public Texture2D tableTex;
	public Texture2D playerBackground;
	
	public float appearenceFlagsTimer;
	public bool isNeedAppearFlags;
	public bool isFlagsDisplayed;
	public bool isPlayerLose;
	public bool isNeedUseAppearMechanism;
	
	private TournamentManager tournamentManager;
	
	// Game objects
	public GameObject playButton;
	public GameObject buttonText;
	private GameObject gameTitle;
	
	private float buttonWidth;
	private float buttonHeight;
	
	//nonserialized
	private bool pressed = false;
	private Vector3 lastMousePosition;
	private Rect tableRect;
	
	private Font textFont;
	private Localization texts;
	private SceneManagerScript sceneManager;
	
	public override void Start () 
	{
		playerBackground = Resources.Load("Textures/Tournament/white_cell") as Texture2D;
		appearenceFlagsTimer = 0.0f;
		this.texts = Localization.GetInstance();
		textFont = FontManager.GetInstance().GetFont(FontSize.Big);
		
		
		buttonWidth = GetTrueX(0.585f);
		buttonHeight = GetY(0.066f);
		
		// The table is centred horizontally: its left edge is the centre minus half its width.
		tableRect = new Rect(GetX(0.5f) - GetTrueX(0.833f)/2, GetY(0.13f), GetTrueX(0.833f), GetY(0.332f)); 
		
		var playButtonY = 0.05f;
	
		GameObject tmp = CreateObjectWithGUITexture("Back", backTex, 0.0f);
		tmp.guiTexture.pixelInset = new Rect(
			this.GetX(0.0f),
			this.GetY(0.0f),
			this.GetX(1.0f),
			this.GetY(1.0f)
		);
		
		playButton = CreateObjectWithGUITexture("Button", buttonTex, 0.1f);
		playButton.guiTexture.pixelInset = new Rect(
			GetX(0.5f) - buttonWidth*0.5f,
			GetY(playButtonY),
			buttonWidth, 
			buttonHeight
		);
			
		// Play button text
		buttonText = TextCamera.createTextObject(
			texts.GetText("Tournament_PlayButton"),
			new Vector2(GetX(0.5f), GetY(playButtonY) + buttonHeight*0.5f),
			0.09f,
			Color.white,
			TextAnchor.MiddleCenter,
			TextAlignment.Center
		);
		
		// Title of table
		gameTitle = TextCamera.createTextObject(
			string.Empty,
			new Vector2(GetX(0.5f), GetY(0.5f)),
			0.09f,
			Color.white,
			TextAnchor.MiddleCenter,
			TextAlignment.Center
		);
		
		gameTitle.name = "TeamVsTeam";
		
		// This must run after gameTitle and buttonText exist, because the override below touches
		// their renderers.
		SetGUIVisible(false);
		sceneManager = (SceneManagerScript)GameObject.Find("SceneManager").GetComponent(typeof(SceneManagerScript));
	}
	
	/// <summary>
	/// The text objects get their renderers switched here as well as whatever the base class does.
	/// </summary>
	public override void SetGUIVisible(bool isVisible)
	{
		base.SetGUIVisible(isVisible);
		gameTitle.renderer.enabled = isVisible;
		buttonText.renderer.enabled = isVisible;
	}
	
	/// <summary>
	/// Maps pair ids 1 to 14 to fixed screen positions. Ids 7 to 10 share one row and ids 11 to 14
	/// share another. Any other id, including 0, leaves the position at (0,0). Every slot has the
	/// same size.
	/// </summary>
	public virtual Rect GetRectByPairId(int pairId)
	{
		var tempPosition = new Vector2();
		switch(pairId)
		{
		case 1: 
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.143f)/2,
			GetY(0.38f)); break;
	
		case 2: 
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.143f)/2,
			GetY(0.56f)); break;
		
		case 3: 
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.289f),
			GetY(0.269f)); break;
		
		case 4:
			tempPosition = new Vector2(
			GetX(0.5f) + GetTrueX(0.146f),
			GetY(0.265f)); break;
			
		case 5:
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.289f),
			GetY(0.67f)); break;
		
		case 6: 
			tempPosition = new Vector2(
			GetX(0.5f) + GetTrueX(0.146f),
			GetY(0.67f)); break;
		
		case 7: 
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.395f),
			GetY(0.15f)); break;
	
		case 8: 
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.183f),
			GetY(0.15f)); break;
		
		case 9:
			tempPosition = new Vector2(
			GetX(0.5f) + GetTrueX(0.040f),
			GetY(0.15f)); break;
		
		case 10:
			tempPosition = new Vector2(
			GetX(0.5f) + GetTrueX(0.252f),
			GetY(0.15f)); break;
			
		case 11:
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.395f),
			GetY(0.785f)); break;
		
		case 12: 
			tempPosition = new Vector2(
			GetX(0.5f) - GetTrueX(0.183f),
			GetY(0.785f)); break;
		
		case 13: 
			tempPosition = new Vector2(
			GetX(0.5f) + GetTrueX(0.040f),
			GetY(0.785f)); break;
		
		case 14: 
			tempPosition = new Vector2(
			GetX(0.5f) + GetTrueX(0.252f),
			GetY(0.785f)); break;		
		}
		
		return new Rect(tempPosition.x, tempPosition.y, GetTrueX(0.143f), GetY(0.064f));
	}
	
	// firstCountry - country of team 
	// secondCountry - country of opponent team 
	// if firstIsWinner - only firstCountry wining 
	public virtual void SetPlayerCountries(TeamCountry firstCountry, TeamCountry secondCountry, bool firstIsWinner)
	{
		// This gives "A vs B", or "A - " followed by the localized winner text when firstIsWinner
		// is set.
		var name = this.sceneManager.GetCountryName(firstCountry);
		if(!firstIsWinner) name += " vs " + this.sceneManager.GetCountryName(secondCountry);
		else name += " - " + Localization.GetInstance().GetText("Game_Winner");
		(gameTitle.GetComponent(typeof(TextMesh)) as TextMesh).text = name;
	}
	
	public virtual void OnGUI () 
	{	
		if(this.isVisible)
		{
			GUI.DrawTexture(this.tableRect, this.tableTex);
			
			var oldMatrix = GUI.matrix;
			// The table is drawn a second time, rotated 180 degrees about the screen centre. The
			// saved matrix is then restored so later drawing is not rotated.
			GUIUtility.RotateAroundPivot(180, new Vector2(Screen.width*0.5f, Screen.height*0.5f));
			GUI.DrawTexture(tableRect, this.tableTex);
			GUI.matrix = oldMatrix;
			
			// alpha is indexed both by position in pairs and by the subPair ids, so those two
			// numberings must agree for sub-pair fades to reach the right flags.
			var alpha = new float[15];
			var alphaIndex = 0;
			var startTimeAppearence = 2.0f;
			var durationAppearence = new int[] { 0, 2, 6 };
			// This flag starts true on every call, and any pair still before or inside its reveal
			// window sets it to false.
			isFlagsDisplayed = true;
			
			if(isPlayerLose) (gameTitle.GetComponent(typeof(TextMesh)) as TextMesh).text = string.Empty; 
			
			if( this.tournamentManager != null )
			{
				foreach( var pair in this.tournamentManager.pairs)
				{
					// Skipped pairs still advance alphaIndex, which keeps it in step with the list
					// position.
					if( !pair.setData || pair.id == 0 ) 
					{
						alphaIndex++;
						continue;
					}
					
					if(pair.playerType == PlayerType.Human)
					{
						// The human's current pair gets a pulsing highlight whose alpha,
						// (sin(2t)+1)/2, swings between 0 and 1. The rect grows about its centre
						// by 1.25 in width and 1.5 in height. For example, a width of 100 becomes
						// 125 and x moves left by 12.5.
						var playerPair = this.tournamentManager.GetPlayerPairByLevel(tournamentManager.currentPairLevel);
						if( playerPair != null && pair.id == playerPair.id )
						{
							var scaleX = 1.02f;
							var scaleY = 1.25f;
							var scaleH = 1.50f;
							
							GUI.color = new Color(0.05098039f, 0.7647059f, 0.9607843f, (Mathf.Sin(Time.time*2.0f) + 1.0f)/2.0f);
							var rect = GetRectByPairId(pair.id);
							rect.x -= (rect.width*scaleY - rect.width)/2.0f;
							rect.y -= (rect.height*scaleH - rect.height)/2.0f;
							rect.width *= scaleY;
							rect.height *= scaleH;
							
							GUI.DrawTexture(rect, this.playerBackground);
							GUI.color = Color.white;
						}
					}
					else GUI.color = Color.white;
					
					
					// Level 3 and level 0 show every flag, and levels 1 and 2 use timed reveals.
					// Any other level leaves the alphas at 0.
					if(this.tournamentManager.currentPairLevel == 3)
						alpha[alphaIndex] = 1.0f;
					else if(this.tournamentManager.currentPairLevel < 3 && this.tournamentManager.currentPairLevel != 0)
					{
						// While the player has not lost, human pairs, pair 8, and pair 4 at level
						// 1 are always fully shown.
						if(!isPlayerLose)
							if( pair.playerType == PlayerType.Human || pair.id == 8 || ( pair.id == 4 && tournamentManager.currentPairLevel == 1) ) 
						{
							alpha[alphaIndex] = 1.0f;
							alphaIndex++;
							continue;
						}
						
						// After a loss, a pair whose first sub-pair is human is shown fully at its
						// own level.
						if(isPlayerLose &&  tournamentManager.pairs[pair.subPair1Id].playerType == PlayerType.Human && tournamentManager.currentPairLevel == pair.level)
							alpha[alphaIndex] = 1.0f;
						else
						if( pair.level == 3 && this.tournamentManager.currentPairLevel == 1) //if teams are first in division they can not wait
							alpha[alphaIndex] = 1.0f;
						else 
						{
							// A pair one level above the current one is fully shown outside a
							// 2-second window. That window starts at 2 +
							// (durationAppearence[level] - parent id) * 2. For example, at level 1
							// with parent id 1 it spans 4 to 6, and inside it the pair stays
							// hidden.
							if(pair.level == this.tournamentManager.currentPairLevel + 1)
								if(appearenceFlagsTimer < startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - this.tournamentManager.GetParentPair(pair.id).id)*2 || 
									appearenceFlagsTimer > startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - this.tournamentManager.GetParentPair(pair.id).id)*2 + 2)
							{
								alpha[alphaIndex] = 1.0f;
								alphaIndex++;
								continue;
							}
								
							// For a pair at the current level, the window starts at 2 +
							// (durationAppearence[level] - id) * 2. For example, at level 2 with
							// id 5 it spans 4 to 6. Inside the window the pair is hidden and its
							// two sub-pairs blink with |sin(2πt)|, four pulses in 2 seconds. After
							// the window all three are fully shown. Before it the reveal counts as
							// unfinished.
							if(pair.level == this.tournamentManager.currentPairLevel)
								if(appearenceFlagsTimer > startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - pair.id)*2 &&
							         	appearenceFlagsTimer < startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - pair.id)*2 + 2)
							{
								isFlagsDisplayed = false;
								alpha[alphaIndex] = 0.0f;
								alpha[pair.subPair1Id] = Mathf.Abs(Mathf.Sin((appearenceFlagsTimer - (startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - pair.id)*2))*2*Mathf.PI));
								alpha[pair.subPair2Id] = Mathf.Abs(Mathf.Sin((appearenceFlagsTimer - (startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - pair.id)*2))*2*Mathf.PI));
							}
								else
							if( appearenceFlagsTimer > startTimeAppearence + (durationAppearence[this.tournamentManager.currentPairLevel] - pair.id)*2 + 2)
							{
								alpha[alphaIndex] = 1.0f;
								alpha[pair.subPair1Id] = 1.0f;
								alpha[pair.subPair2Id] = 1.0f;
							}
								else
							isFlagsDisplayed = false;
						}
					}
					else if(this.tournamentManager.currentPairLevel == 0)
						alpha[alphaIndex] = 1.0f;
					
					alphaIndex++;
				}
				
				alphaIndex = 0;
				foreach( var pair in this.tournamentManager.pairs)
				{
					if( !pair.setData || pair.id == 0 ) 
					{
						alphaIndex++;
						continue;
					}
					
					GUI.color = Color.white;
					// With the appear mechanism off, every drawn flag is opaque whatever alpha was
					// computed.
					if(isNeedUseAppearMechanism)
					{
						var tempColor = GUI.color;
						tempColor.a = alpha[alphaIndex];
						GUI.color = tempColor;
					}
					else
					{
						var tempColor = GUI.color;
						tempColor.a = 1;
						GUI.color = tempColor;
					}
					GUI.DrawTexture(GetRectByPairId(pair.id), this.sceneManager.GetFlagTexture(pair.country));
					
				
					alphaIndex++;
				}
				
				// The timer stops advancing after about 20 seconds, which is past every reveal
				// window. It advances once a frame, on the repaint, though OnGUI runs for every event.
				if(Event.current.type == EventType.Repaint && appearenceFlagsTimer <= 20 && isNeedAppearFlags) appearenceFlagsTimer += Time.deltaTime;
				
				// After a loss, once no reveal is pending, the level is finished and the timer is
				// set to 3. At level 0 only the player title is updated.
				if(isFlagsDisplayed && isPlayerLose && tournamentManager.currentPairLevel != 0)
				{
					tournamentManager.playingLevel = true;
					appearenceFlagsTimer = 3.0f;
					tournamentManager.FinishPlayCurrentLevel();
				}
				else if(isFlagsDisplayed && isPlayerLose && tournamentManager.currentPairLevel == 0)
					tournamentManager.UpdatePlayerTitle();
			}
		}
	}
	
	/// <summary>
	/// Maps the four stone colours to Unity colours and returns white for any other value. Each
	/// call logs the colour.
	/// </summary>
	public virtual Color getRealColor(StoneColor color)
	{
		Debug.Log(color.ToString());
		switch(color)
		{
		case StoneColor.Red: return Color.red;
		case StoneColor.Green: return Color.green;
		case StoneColor.Blue: return Color.blue;
		case StoneColor.Yellow: return Color.yellow;
		}
		
		return Color.white;
	}
	
	public virtual void SetTournamentManager(TournamentManager manager)
	{
		this.tournamentManager = manager;
		// The manager gets a back-reference to this layer.
		manager.tournamentLayer = this;
	}
	
	/// <summary>
	/// A click counts only while the layer and button are visible. Any held key or mouse button
	/// counts as a press. The position is tracked while it is held, and on release the last held
	/// position is tested against the button.
	/// </summary>
	public virtual void Update()
	{
		if(!this.isVisible) return;
		if(!this.playButton.guiTexture.enabled) return;
		if(Input.anyKey) 
		{
			this.lastMousePosition = Input.mousePosition;
			if(!pressed)
			{
				pressed = true;
				if(this.playButton.guiTexture.pixelInset.Contains(Input.mousePosition))
					this.playButton.guiTexture.texture = this.buttonTexSelect;
				
			}
		}
		else if(pressed)
		{
			pressed = false;
			this.playButton.guiTexture.texture = this.buttonTex;
			if (this.playButton.guiTexture.pixelInset.Contains(lastMousePosition))
			{
				if(this.tournamentManager != null)
				{
					this.SetGUIVisible(false);
					this.tournamentManager.StartPlayCurrentLevel();
				}
				// The click sound plays even when no manager is set.
				SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
			}
		}
	}
}
