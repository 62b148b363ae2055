/*
 * A single confirmation box kept across scene loads, made of a stretchable panel, a full-screen
 * background, OK and Cancel buttons and a message, all children of its object. Start builds these
 * parts and hides them, so ShowBoxAtScreenCenter can only run after Start. Each show wraps the
 * message, sizes and centres the box on its row count, lays the parts out through ApplyRect and
 * stores a callback. Update then polls input, and a release on either button calls HideBox, which
 * hides everything and runs the callback; okIsLast and arg let that callback tell OK from Cancel
 * and recover the caller's value.
 */
using System;
using UnityEngine;

public delegate void ConfirmBoxCallBack();

[Serializable]
public class ConfirmBoxScript : GUIObject
{
    public Texture2D backgroundTex;

    public Texture2D backTopTex;
    public Texture2D backMiddleTex;
    public Texture2D backBottomTex;
    
    public Texture2D buttonActiveTex;
    public Texture2D buttonNotActiveTex;

    /// <summary>
    /// Cleared by each show and set only when OK closes the box, before the callback runs.
    /// </summary>
    public bool okIsLast = false;
	public bool	isShowing = false;
	public int arg;
	private GameObject back;

    private GameObject  topElement;
    private GameObject  middleElement;
    private GameObject  bottomElement;

    private GameObject      panel;
    private GUIPanelScript  panelScript;

    private GameObject  boxMessage;
    
    private GameObject  buttonOk;
    private GameObject  buttonCancel;
    private GameObject  buttonOkText;
    private GameObject  buttonCancelText;

    private float   buttonWidth;
    private float   buttonHeight;
    private float   elementWidth;
    private float   elementHeight;
    private float   messageTextBorder;

    private Font    textFont;

    private bool    pressed;
    private bool    pressedOk;
    private bool    pressedCancel;

    private Action   callBack;

	/// <summary>
	/// Seconds left during which input is ignored after a show; each show sets it to 0.5.
	/// </summary>
	private float  showTime;

	[NonSerialized]
    private static ConfirmBoxScript  instance;
	
    public static ConfirmBoxScript    GetInstance()
	{
		return instance;
	}
	
    public override void Awake()
	{
		if(instance != null && instance != this)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
		    instance = this;

    		base.Awake();

            // Layout values are screen fractions: widths go through GetTrueX and heights through
            // GetY.
            messageTextBorder = 0.02f;
            buttonWidth = 0.3f;
            buttonHeight = 0.079f;
            elementWidth = 0.65f;
            elementHeight = 0.035f;

            // Each show replaces this rect before the box is drawn.
            guiRect = new Rect(GetX(0), GetX(1), GetTrueX(elementWidth), GetY(elementHeight));

            pressed = false;
            pressedOk = false;
            pressedCancel = false;
			isShowing = false;
			
		    DontDestroyOnLoad(this.gameObject);
		}
	}

	public override void Start()
	{        
        // FontManager must have woken by now; this is the font the message is wrapped with.
        textFont = FontManager.GetInstance().GetFont(FontSize.Big);

        panel = new GameObject();
        panel.name = "Panel";
        panel.transform.parent = this.gameObject.transform;

        panelScript = panel.AddComponent(typeof(GUIPanelScript)) as GUIPanelScript;
        panelScript.topTex = backTopTex;
        panelScript.centerTex = backMiddleTex;
        panelScript.downTex = backBottomTex;
        // The panel's Awake already ran inside AddComponent, so these lines overwrite its defaults
        // before ResetObject applies them. The z values of 1.0 for the background, 1.1 for the
        // panel and 1.2 for the buttons order the layers.
        panelScript.elementWidth = GetTrueX(447.0f / 1000.0f);
        panelScript.zLevel = 1.1f;

        panelScript.guiRect = guiRect;
        panelScript.SetPanelHeight(0.4f);

        panelScript.ResetObject();
		
		back = CreateObjectWithGUITexture("Back", backgroundTex, 1.0f);
		back.guiTexture.pixelInset = new Rect(GetX(0), GetY(0), GetX(1.0f), GetY(1.0f));

        buttonOk = CreateObjectWithGUITexture("Ok", buttonNotActiveTex, 1.2f);
        buttonCancel = CreateObjectWithGUITexture("Cancel", buttonNotActiveTex, 1.2f);

        buttonOkText = TextCamera.createTextObject(Localization.GetInstance().GetText("ConfirmBox_Ok"),
                                                new Vector2(0, 0),
                                                0.065f,
                                                Color.white,
                                                TextAnchor.MiddleCenter,
                                                TextAlignment.Center);
        buttonOkText.transform.parent = this.transform;
        // Text meshes are not GUITexts, so SetGUIVisible does not reach them; their renderers are
        // switched by hand here and on each show and hide.
        buttonOkText.renderer.enabled = false;
        buttonOkText.renderer.material.color = Color.white;

        buttonCancelText = TextCamera.createTextObject(Localization.GetInstance().GetText("ConfirmBox_Cancel"),
                                                new Vector2(0, 0),
                                                0.065f,
                                                Color.white,
                                                TextAnchor.MiddleCenter,
                                                TextAlignment.Center);
        buttonCancelText.transform.parent = this.transform;
        buttonCancelText.renderer.enabled = false;
        buttonCancelText.renderer.material.color = Color.white;

        boxMessage = TextCamera.createTextObject(string.Empty,
                                                new Vector2(0, 0),
                                                0.1f,
                                                Color.white,
                                                TextAnchor.LowerCenter,
                                                TextAlignment.Center);
        boxMessage.name = "BoxMessage";
        boxMessage.transform.parent = this.transform;
        boxMessage.renderer.enabled = false;
        boxMessage.renderer.material.color = Color.white;

        (boxMessage.GetComponent(typeof(TextMesh)) as TextMesh).lineSpacing = 1f;

        SetGUIVisible(false);
	}	
    
	public virtual void ShowBoxAtScreenCenter(Action cBack, string messageText, int withArg)
	{
        okIsLast = false;
		isShowing = true;
		arg = withArg;
        callBack = cBack;
		showTime = 0.5f;

        // The wrap width is GetTrueX(0.65 / 0.9 - 0.04), about GetTrueX(0.682); at a screen height
        // of 1000 that is about 443 pixels.
        messageText = GFunc.WrapWord(messageText, textFont, GetTrueX(elementWidth / 0.9f - messageTextBorder * 2));
        (boxMessage.GetComponent(typeof(TextMesh)) as TextMesh).text = messageText;

        // Each wrapped row adds GetTrueX(0.1), and the buttons plus two cap heights add
        // GetY(0.149); at a height of 1000, three rows give 195 + 149 = 344 pixels.
        float realHeight = GetTrueX(0.1f) * GFunc.rowCountInLastUseWrapWord +
                            GetY(buttonHeight + elementHeight * 2);

        // The box is centred horizontally, and its middle sits at 42% of screen height; a
        // 344-pixel box runs from 592 down to 248.
        guiRect = new Rect(GetX(0.5f) - GetTrueX(elementWidth * 0.5f), GetY(0.42f) + realHeight / 2,
                                GetTrueX(elementWidth), realHeight);
		
		ApplyRect();

        buttonOkText.renderer.enabled = true;
        buttonCancelText.renderer.enabled = true;
        boxMessage.renderer.enabled = true;
		
		buttonOkText.renderer.material.color = Color.white;
		buttonCancelText.renderer.material.color = Color.white;
		boxMessage.renderer.material.color = Color.white;

        SetGUIVisible(true);
	}
	
	public virtual void HideBox()
	{
        // Plays the click sound on each close, whether by OK or Cancel.
        SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
		
		isShowing = false;
		
        buttonOkText.renderer.enabled = false;
        buttonCancelText.renderer.enabled = false;
        boxMessage.renderer.enabled = false;
		
		buttonOkText.renderer.material.color = Color.white;
		buttonCancelText.renderer.material.color = Color.white;
		boxMessage.renderer.material.color = Color.white;

        SetGUIVisible(false);
        // The callback is cleared before it runs, so it fires once per show and a callback that
        // opens a new box keeps that box's callback.
        if(callBack != null)
        {
            Action done = callBack;
            callBack = null;
            done();
        }

	}	

    public virtual void ApplyRect()
    {
        panelScript.guiRect = guiRect;
        panelScript.ResetObject();


        // The button row sits one cap height above the box's bottom edge; only the y, width and
        // height of this rect are used.
        Rect buttonRect = new Rect(0, guiRect.y - guiRect.height + GetY(elementHeight),
                            GetTrueX(buttonWidth), GetY(buttonHeight));


        buttonOk.guiTexture.pixelInset = new Rect(guiRect.x + GetTrueX(messageTextBorder), buttonRect.y,
                                            buttonRect.width, buttonRect.height);

        // OK is inset by the border from the left and Cancel by the same border from the right; at
        // a height of 1000 both are 195 wide, at 13 and 214.5 pixels from the left of a
        // 422.5-pixel box.
        buttonCancel.guiTexture.pixelInset = new Rect(guiRect.x +
                                                    GetTrueX(elementWidth - buttonWidth - messageTextBorder),  buttonRect.y,
                                            buttonRect.width, buttonRect.height);


        // The captions are centred on the insets just assigned, so these lines must follow the
        // ones above.
        buttonOkText.transform.position = TextCamera.getWorldVector3(
                                                    buttonOk.guiTexture.pixelInset.x + buttonRect.width / 2f,
                                                    buttonRect.y + buttonRect.height / 2f);
        
        buttonCancelText.transform.position = TextCamera.getWorldVector3(
                                                    buttonCancel.guiTexture.pixelInset.x + buttonRect.width / 2f,
                                                    buttonRect.y + buttonRect.height / 2f);
																	
		// The message is anchored at its lower centre, one button height plus one cap height above
		// the bottom edge, so extra rows grow upward.
		boxMessage.transform.position = TextCamera.getWorldVector3(GetX(0.5f),													
                                guiRect.y - guiRect.height + GetY(buttonHeight + elementHeight));
    }

    public virtual void Update()
    {
        if(!isShowing) return;

		if(showTime > 0)
		{
			showTime -= Time.deltaTime;
			return;
		}
		
		if(Input.anyKey)
		{
			// Only the first frame of a press is tested, and each button arms on its own if the
			// press falls on it.
			if (!pressed)
			{
				pressed = true;

                if (buttonOk.guiTexture.pixelInset.Contains(Input.mousePosition))
				{
					pressedOk = true;
					buttonOk.guiTexture.texture = buttonActiveTex;
				}

                if (buttonCancel.guiTexture.pixelInset.Contains(Input.mousePosition))
				{
					pressedCancel = true;
					buttonCancel.guiTexture.texture = buttonActiveTex;
				}
			}
		}
		else
		{
			if(pressed)
			{	
                // A button fires only when it is both pressed and released on; okIsLast is set
                // before HideBox so the callback sees it.
                if (buttonOk.guiTexture.pixelInset.Contains(Input.mousePosition) && pressedOk)
                {
                    okIsLast = true;
					HideBox();
                }

                if(buttonCancel.guiTexture.pixelInset.Contains(Input.mousePosition) && pressedCancel)
                {
					HideBox();
                }
				
				// Press state and textures reset on every release, including after HideBox or
				// after a callback that opened a new box.
				pressed = false;
				pressedOk = false;
				pressedCancel = false;
				
				buttonOk.guiTexture.texture = buttonNotActiveTex;
                buttonCancel.guiTexture.texture = buttonNotActiveTex;
			}
		}
    }
}
