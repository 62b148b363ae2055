/*
 * Draws a horizontal caption bar with a colored stone and a logo laid over it. The bar has three
 * textured parts: a fixed-width left cap, a center part stretched to guiRect.width, and a right
 * cap. Awake creates the five child objects and sizes them. After that, each geometry setter calls
 * ResetObject, which rebuilds every pixel inset from guiRect, partWidth, the stone size and the
 * offsets, centered on GetX(0.5f). The stone and logo are kept 0.1 above the bar's z level.
 */
using UnityEngine;

[System.Serializable]
public class CaptionLineScript : GUIObject
{
	public Texture2D leftTex;
	public Texture2D centerTex;
	public Texture2D rightTex;
	public Texture2D yellowTex;
	public Texture2D greenTex;
	public Texture2D blueTex;
	public Texture2D redTex;
	public Texture2D logoTex;
	private GameObject captionLineLeft;
	private GameObject captionLineCenter;
	private GameObject captionLineRight;
	private GameObject stone;
	private GameObject logo;
	private float partWidth;
	private float stoneTexWidth;
	private float stoneTexHeight;
	public Vector2 stoneOffset;
	public Vector2 logoOffset;
	
	public virtual void ShowLogo(bool value)
	{
		logo.guiTexture.enabled = value;
	}
	
	public virtual void SetLineWidth (float newWidth)
	{												
		// Values outside 0..1 are ignored and leave the layout unchanged; the value is a screen
		// fraction, so 1 makes the center part GetTrueX(1) wide.
		if(newWidth < 0 || newWidth > 1)
			return;
		guiRect.width = GetTrueX(newWidth);				
		ResetObject();
	}
	// ResetObject
	public virtual void ResetObject() 
	{
		logo.guiTexture.pixelInset = new Rect (GetX(0.5f) - GetTrueX(0.262f)/2 + stoneOffset.x, guiRect.y + logoOffset.y, GetTrueX(0.262f), 
		GetY (0.06f));
		
		// The bar's top edge is guiRect.y and it extends guiRect.height below that. The left cap
		// ends where the center starts and the right cap begins at the center's right edge, so the
		// total width is guiRect.width + 2 * partWidth.
		captionLineLeft.guiTexture.pixelInset = new Rect ( GetX(0.5f) - guiRect.width / 2 - partWidth, 
		guiRect.y - guiRect.height, partWidth, guiRect.height);
		
		captionLineCenter.guiTexture.pixelInset = new Rect ( GetX(0.5f) - guiRect.width / 2, 
		guiRect.y - guiRect.height, guiRect.width, guiRect.height);
		
		captionLineRight.guiTexture.pixelInset = new Rect ( GetX(0.5f) + guiRect.width / 2, 
		guiRect.y - guiRect.height, partWidth, guiRect.height);		
		
		// The stone is aligned to the center part's left edge and hangs its own height below the
		// bar top, raised by stoneOffset.y.
		stone.guiTexture.pixelInset = new Rect ( GetX(0.5f) - guiRect.width / 2, 
		guiRect.y - stoneTexHeight + stoneOffset.y, stoneTexWidth, stoneTexHeight);	
		
	} // ResetObject
	public virtual void SetStoneColor (StoneColor stoneColor)
	{
		// A color without a case here keeps the current stone texture.
		switch(stoneColor)
		{
			case StoneColor.Yellow:
							stone.guiTexture.texture = yellowTex;
						break;
			case StoneColor.Green:
							stone.guiTexture.texture = greenTex;
						break;
			case StoneColor.Blue:
							stone.guiTexture.texture = blueTex;
						break;
			case StoneColor.Red:
							stone.guiTexture.texture = redTex;
						break;
		} // switch
	} // SetStoneColor
	public virtual void SetStoneOffset(Vector2 value)
	{
		stoneOffset = value;
		ResetObject();
	}
	public virtual void SetStoneSize (float stoneSize)
	{
		// stoneSize scales the base size, so 0.5 gives half of GetTrueX(0.223f) by half of
		// GetY(0.14f).
		stoneTexWidth = GetTrueX(0.223f) * stoneSize;
		stoneTexHeight = GetY(0.14f) * stoneSize;
		ResetObject();
	}
	// Awake
	public override void Awake()
	{
		base.Awake();
		partWidth = GetTrueX(0.039f);
		stoneOffset = new Vector2(GetX(0.05f), GetY(0.08f));
		logoOffset = new Vector2(GetX(0.4f), GetY(-0.055f));
		guiRect = new Rect (GetX(0), GetY(0), GetTrueX(0.5f), GetY(0.04f));
		stone = CreateObjectWithGUITexture ("Stone", yellowTex, 0.3f);
		logo = CreateObjectWithGUITexture ("Logo", logoTex, 0.3f);		
		captionLineLeft = CreateObjectWithGUITexture ("LeftPart",leftTex, 0);
		captionLineCenter = CreateObjectWithGUITexture ("CenterPart",centerTex, 0);
		captionLineRight = CreateObjectWithGUITexture ("RightPart",rightTex, 0);
		// All five objects and the layout fields must exist before these calls, because each one
		// reaches ResetObject, which dereferences every part.
		SetStoneSize(1);
		SetLineWidth(1);
		SetStoneColor (Global.firstColor);
	} // Awake
	public override void SetZLevel(float zValue)
	{
		base.SetZLevel (zValue);
		stone.transform.localPosition = new Vector3(stone.transform.localPosition.x,
			stone.transform.localPosition.y,
			zValue + 0.1F);
		logo.transform.localPosition = new Vector3(logo.transform.localPosition.x,
			logo.transform.localPosition.y,
			zValue + 0.1F);
	}
} // CaptionLineScript
