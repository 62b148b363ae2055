/*
 * Screen-space button that places its GUITexture from a rect given as screen fractions, centres a
 * localized caption text object over it, and polls input each frame to swap between the idle and
 * pressed textures. A click calls the virtual OnClick, which subclasses override, and fires only
 * when both the press and the release fall inside the button.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIButtonScript : GUIObject
{
    public    string    buttonCaption;
    public    GameObject  buttonText;
    public    Rect    rect;
    public    Texture2D   noneActiveTex;
    public    Texture2D   activeTex;
    public    FontSize    textSize;
                                 
    private Font                    textFont;

    [HideInInspector]
    public    bool    enable;
    [HideInInspector]
    public    bool    pressed;
    [HideInInspector]
    public    bool    pressedInGUI;

    public override void Awake()
    {
        base.Awake();

        enable = true;
        pressed = false;
        pressedInGUI = false;

        // rect holds fractions: x scales by screen width, y and height by screen height, and width
        // by 0.65 of screen height, so on 800x480 a rect (0.1, 0.2, 0.5, 0.1) becomes (80, 96,
        // 156, 48) pixels.
        SetGuiRect(rect);
        
        guiTexture.texture = noneActiveTex;
    }

    public virtual void UpdateRect()
    {
        guiTexture.pixelInset = guiRect;

        // The caption is measured from its text, as Start gives it to the text mesh; the measured
        // size is not used.
        Vector2 textSize = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(textFont, Localization.GetInstance().GetText(buttonCaption));

        if(buttonText)
        {
            // Needs a camera object tagged TextCamera; the caption goes to the world point under
            // the button's pixel centre, on that camera's near plane.
            GameObject go = GameObject.FindWithTag("TextCamera") as GameObject;
            Camera cam = go.GetComponent(typeof(Camera)) as Camera;
            
            buttonText.transform.position = cam.ScreenToWorldPoint(new Vector3(guiRect.x + guiRect.width / 2.0f,
                                                    guiRect.y + guiRect.height / 2.0f,
                                                    cam.nearClipPlane));
        }
    }
	
	public override void Start()
	{
        // The font must be fetched before UpdateRect, which measures the caption with it.
        textFont = FontManager.GetInstance().GetFont(textSize);
		
        TextMesh	txtMesh;
        txtMesh = buttonText.GetComponent(typeof(TextMesh)) as TextMesh;
        if(txtMesh) txtMesh.text = Localization.GetInstance().GetText(buttonCaption);

        UpdateRect();
    }
	
	public override void SetGUIVisible(bool visible)
    {
        base.SetGUIVisible(visible);
		
		if(buttonText.renderer)
        	buttonText.renderer.enabled = visible;
    }
	
	public override void SetZLevel(float zValue)
    {
        base.SetZLevel(zValue);
		
		// Puts the caption 0.1 further along z than the button's textures.
		float z = zValue + 0.1f;
		
        buttonText.transform.localPosition = new Vector3(buttonText.transform.localPosition.x,
                                    buttonText.transform.localPosition.y,
                                    z);
    }

	public virtual void Update()
	{
        if (!enable) return;
		
		if(Input.anyKey)
		{
			// pressed follows any held key or mouse button, so the position is tested only on the
			// first frame of a press, and a press that starts outside the rect never arms the
			// button.
			if (!pressed)
			{
				pressed = true;
				
				if (guiRect.Contains(Input.mousePosition))
				{
                    pressedInGUI = true;
					guiTexture.texture = activeTex;
				}
			}
		}
		else
		{
			if(pressed)
			{	
                if (guiRect.Contains(Input.mousePosition) && pressedInGUI)
                {
					OnClick();
                }

				pressed = false;
				pressedInGUI = false;
				guiTexture.texture = noneActiveTex;
			}
		}
    }

    public virtual void OnClick()
    {
    }
}
