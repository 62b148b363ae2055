/*
 * Shows a panel with a chosen stone's distance to the house center in feet, while the stone pulses
 * in size with its physics turned off. Awake sets the size constants, and Start builds the
 * background panel and a hidden TextMesh. ShowStoneDistanceToCenter, called from
 * SecondCameraScript, saves the stone's scale and position, fills and wraps the text, and sizes
 * the panel to the wrapped row count. The next press and release seen in Update calls HideBox,
 * which restores the stone through ResetSelectStone and hides everything.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class StoneInfoMessageScript : GUIObject {
	
	public Texture2D backTopTex;
	public Texture2D backMiddleTex;
	public Texture2D backBottomTex;
	
	[HideInInspector]
	public bool isShowing;
	
	private GameObject topElement;
    private GameObject middleElement;
    private GameObject bottomElement;
    private GameObject messageText;
	private Font textFont;
	
	private float elementWidth;
	private float elementHeight;
	private float messageTextBorder;
	
	private GUIPanelScript  panelScript;
	
	private GameObject selectStone;
	private bool pressed;
	private Vector3 stoneScale;
	private Vector3 stonePosition;
    private Localization texts;
	
    public override void Awake()
    {
		base.Awake();
		
		this.messageTextBorder = 0.02f;
		this.elementWidth = 0.4f;
		this.elementHeight = 0.021f;

		this.guiRect = new Rect(this.GetX(0),
								this.GetX(1f),
								this.GetTrueX(elementWidth),
								this.GetY(elementHeight));

        texts = Localization.GetInstance();
	}

	public override void Start ()
    {
		// get TextFont		
		textFont = FontManager.GetInstance().GetFont(FontSize.Big);
		 		
		// create panel object
		GameObject panelObj = new GameObject();
		panelObj.transform.parent = gameObject.transform;
		panelScript = panelObj.AddComponent(typeof(GUIPanelScript)) as GUIPanelScript;
		panelScript.gameObject.layer = gameObject.layer;
		panelScript.topTex = this.backTopTex;
		panelScript.centerTex = this.backMiddleTex;
		panelScript.downTex = this.backBottomTex;
		panelScript.elementWidth = GetTrueX(0.447f);
		panelScript.zLevel = 1.1f;
		panelScript.guiRect = this.guiRect;
		panelScript.SetPanelHeight(0.40f);
		panelScript.ResetObject();
		
		// create mesh object		
		this.messageText = TextCamera.createTextObject(String.Empty, new Vector2(0, 0), 0.10f, Color.white, TextAnchor.MiddleCenter, TextAlignment.Center);

        // line spacing for japanise, korean and chinese
        if (Localization.currentLanguage == Language.Ko ||
			Localization.currentLanguage == Language.Ja ||
			Localization.currentLanguage == Language.Zh)
            (this.messageText.GetComponent(typeof(TextMesh)) as TextMesh).lineSpacing = 1;

		 // hide on init
		 SetGUIVisible(false);
		 messageText.renderer.enabled = false;
	}
    
	public virtual string MeterToFoot(float metr)
    {
		// Uses 0.3048 m per foot and two decimals, so 1.0 m gives 3.28. The decimal separator
		// follows the current culture.
		return (metr / 0.3048f).ToString("f2");
	}

    public virtual void ShowStoneDistanceToCenter(GameObject stone, Vector3 houseCenter)
    {
        // Restores any previously selected stone first, so that its pulsing scale is not saved as
        // its normal scale.
        ResetSelectStone();
		selectStone = stone;
   		stoneScale = stone.transform.localScale;
		stonePosition = stone.transform.position;
		(selectStone.GetComponent(typeof(StoneScript)) as StoneScript).SetPhysicalActive(false);
		
        float distToCenter = Vector3.Distance(stone.transform.position, houseCenter);
        string newText = String.Format(texts.GetText("Game_DistanceToCenter"), MeterToFoot(distToCenter));
        // Wraps to the panel width minus a border on each side: 0.4 - 2*0.02 = 0.36.
        newText = GFunc.WrapWord(newText, textFont, GetTrueX(elementWidth - messageTextBorder*2));
        (this.messageText.GetComponent(typeof(TextMesh)) as TextMesh).text = newText;
		messageText.transform.position = TextCamera.getWorldVector3( GetX(0.5f), GetY(0.45f));

		// Each wrapped row adds GetTrueX(0.1) of height, and the top moves up by half of the
		// total, so three rows give 0.3 of height. This reads the row count of the WrapWord call
		// just above.
		guiRect = new Rect(GetX(0.5f) - GetTrueX(elementWidth*0.5f), GetY(0.45f) + GetTrueX(0.1f)*GFunc.rowCountInLastUseWrapWord/2,
							GetTrueX(elementWidth), GetTrueX(0.1f)*GFunc.rowCountInLastUseWrapWord);
	
		this.ApplyRect();		

		SetGUIVisible(true);		
		messageText.renderer.enabled = true;
		isShowing = true;
	}
	
    public virtual void ResetSelectStone()
    {
		if (selectStone)
        {
			// Restores the saved scale and position and turns physics back on. selectStone itself
			// is kept here, and HideBox clears it.
			selectStone.transform.localScale = stoneScale;
			selectStone.transform.position = stonePosition;
			(selectStone.GetComponent(typeof(StoneScript)) as StoneScript).SetPhysicalActive(true);
		}
	}
	
	public virtual void HideBox()
    {
		ResetSelectStone();
		selectStone = null;
		isShowing = false;
		messageText.renderer.enabled = false;
        SetGUIVisible(false);
	}
	
	public virtual void ApplyRect()
    {
		panelScript.guiRect = this.guiRect;
		panelScript.ResetObject();		
	}

    public override bool IsVisible()
    {
		if (showing)
			return true;
		
		if (currentAction != GUIAction.None)
			return true;
			
		if (isShowing)
			return true;
		
		return false;
	}

	public virtual void Update()
    {
		if (!isShowing)
			return;
		
		// Scales between 0.5 and 1.5 times the saved scale, with a period of about 1.26 seconds.
		selectStone.transform.localScale = stoneScale*(2 + Mathf.Sin(Time.time*5)) / 2.0f;
		
		if (Input.anyKey)
        {
			if (!pressed)
				pressed = true;
		}
		else
        {
			// Closes only on a release that follows a press seen while the box is showing, so the
			// release that opened the box does not close it at once.
			if (pressed)
            {
				pressed = false;
				HideBox();
			}
		}
	}

}
