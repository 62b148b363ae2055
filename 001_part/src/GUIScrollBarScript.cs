/*
 * Shows a horizontal fill bar: a background, a filled track made of a left cap, a stretched center
 * and a right cap, and a slider knob at the fill end. Awake sizes everything from screen
 * fractions, creates the five parts and fills the bar. SetSliderPosition lays out all insets from
 * guiRect, so the size setters only store values, which show at its next call. SetZLevel stacks
 * the slider above the track parts.
 */
using UnityEngine;

[System.Serializable]
public class GUIScrollBarScript : GUIObject
{
	public Texture2D backTex;
	public Texture2D sliderTex;
	public Texture2D leftTex;
	public Texture2D centerTex;
	public Texture2D rightTex;
	public float sliderPosition;
	private GameObject backElement;
	private GameObject sliderElement;
	private GameObject leftElement;
	private GameObject centerElement;
	private GameObject rightElement;
	private float scrollBarWidth;
	private float elementWidth;
	private float elementHeight;
	private float sliderWidth;
	private float sliderHeight;
	public virtual void SetSliderPosition(float newValue)
	{
		if(newValue < 0 || newValue > 1)
			return;
		// Values within 0.05 of either end snap to it, and the right cap is shown only when the
		// bar is full.
		if(newValue >= 0.95f)
		{
			newValue = 1;
			rightElement.guiTexture.pixelInset = new Rect(guiRect.x + scrollBarWidth - elementWidth, guiRect.y, 
			                                         	elementWidth, elementHeight);
			rightElement.guiTexture.enabled = true;
		}
		else
			rightElement.guiTexture.enabled = false;
		if(newValue <= 0.05f)
		{
			newValue = 0;
			centerElement.guiTexture.enabled = false;
			leftElement.guiTexture.enabled = false;
		}
		else
		{
			centerElement.guiTexture.enabled = true;
			leftElement.guiTexture.enabled = true;
		}
		// The center width leaves room for both caps. With width 400, caps of 15 and value 0.5 it
		// is 170, so the fill ends at x + 185; at value 1 it is 370, and caps plus center span the
		// full 400.
		float centerElementWidth = Mathf.Max(scrollBarWidth * newValue - elementWidth * 2, 0);
		backElement.guiTexture.pixelInset = guiRect;
		leftElement.guiTexture.pixelInset = new Rect(guiRect.x, guiRect.y, 
		                                         	elementWidth, elementHeight);
		centerElement.guiTexture.pixelInset = new Rect(guiRect.x + elementWidth, guiRect.y, 
						centerElementWidth, elementHeight);
		
		float sliderMaxPosition = guiRect.x + scrollBarWidth - sliderWidth;
		// The knob is centered on the fill end, then clamped to stay inside the bar; in the
		// example above it sits at x + 185 - sliderWidth / 2.
		float sliderPosition = guiRect.x + elementWidth + centerElementWidth - 
							   sliderWidth/2;
		if(sliderPosition > sliderMaxPosition)
			sliderPosition = sliderMaxPosition;
		if(sliderPosition < guiRect.x)
			sliderPosition = guiRect.x;
		sliderElement.guiTexture.pixelInset = new Rect(sliderPosition,
		                guiRect.y + elementHeight/2 - sliderHeight/2,
						sliderWidth, sliderHeight);			
		// The local sliderPosition shadows the field, hence this.; the stored value is the snapped
		// one.
		this.sliderPosition = newValue;
	}
	public virtual void SetScrollBarWidth (float value)
	{
		scrollBarWidth = GetTrueX(value);
		guiRect.width = scrollBarWidth;
	}
	public virtual void SetElementWidth (float value)
	{
		elementWidth = GetTrueX(value);		
	}
	public virtual void SetElementHeight (float value)
	{
		elementHeight = GetY(value);
		guiRect.height = GetY(value);
	}
	public override void Awake()
	{
		base.Awake();
		scrollBarWidth = GetTrueX(0.441f);
		elementWidth = GetTrueX(0.016f);
		elementHeight = GetY(0.056f);			
		sliderWidth = GetTrueX (0.049f);
		sliderHeight = GetY (0.037f);
		guiRect = new Rect (GetX(0), GetY(0), scrollBarWidth, elementHeight);
		backElement = CreateObjectWithGUITexture ("Back", backTex, 0.1f);
		sliderElement = CreateObjectWithGUITexture ("Slider", sliderTex, 0.3f);
		leftElement = CreateObjectWithGUITexture ("LeftPart",leftTex, 0.2f);
		centerElement = CreateObjectWithGUITexture ("CenterPart",centerTex, 0.2f);
		rightElement = CreateObjectWithGUITexture ("RightPart",rightTex, 0.2f);		
		SetSliderPosition(1);
	}
	public override void SetZLevel(float zValue)
	{
		base.SetZLevel (zValue);
		sliderElement.transform.localPosition = new Vector3(sliderElement.transform.localPosition.x,
			sliderElement.transform.localPosition.y,
			zValue + 0.2F);
		leftElement.transform.localPosition = new Vector3(leftElement.transform.localPosition.x,
			leftElement.transform.localPosition.y,
			zValue + 0.1F);
		centerElement.transform.localPosition = new Vector3(centerElement.transform.localPosition.x,
			centerElement.transform.localPosition.y,
			zValue + 0.1F);
		rightElement.transform.localPosition = new Vector3(rightElement.transform.localPosition.x,
			rightElement.transform.localPosition.y,
			zValue + 0.1F);
	}
} // GUIScrollBarScript
