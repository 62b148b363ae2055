/*
 * Draws a vertically stretchable panel from three child GUITextures: a fixed-height top cap, a
 * centre strip and a bottom cap. guiRect.y is the panel's top edge, and the pieces stack downward
 * from it. Awake creates the children, so SetPanelHeight and ResetObject may only run after it.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIPanelScript : GUIObject
{
    public Texture2D    topTex;
    public Texture2D    centerTex;
    public Texture2D    downTex;

    private GameObject  topElement;
    private GameObject centerElement;
    private GameObject downElement;

    public float zLevel;
    public float elementWidth;
    private float elementHeight;

    public virtual void SetPanelHeight(float newHeight)
    {
        guiRect.height = GetY(newHeight);
        UpdateInset();
    }

    public virtual void UpdateInset()
    {
        // With y 500, height 300 and elementHeight 27, the top spans 473 to 500, the centre spans
        // 227 to 473 (246 high) and the bottom spans 200 to 227.
        float centerElementHeight = guiRect.height - elementHeight * 2;
        
        topElement.guiTexture.pixelInset    = new Rect(guiRect.x, guiRect.y - elementHeight,
                                                         guiRect.width, elementHeight);

        centerElement.guiTexture.pixelInset  = new Rect(guiRect.x, guiRect.y - elementHeight - centerElementHeight,
                                                            guiRect.width, centerElementHeight);

        downElement.guiTexture.pixelInset    = new Rect(guiRect.x, guiRect.y - guiRect.height,
                                                            guiRect.width, elementHeight);
    }

    public virtual void SetElementWidth(float value)
    {
        elementWidth = GetTrueX(value);
        guiRect.width = elementWidth;
    }
    
    public virtual void ResetObject()
    {
        // Textures are replaced only when set, so null fields keep whatever the children already
        // show.
        if(topTex) 
            topElement.guiTexture.texture = topTex;
        if(centerTex) 
            centerElement.guiTexture.texture = centerTex;
        if(downTex) 
            downElement.guiTexture.texture = downTex;

        // zLevel is written as world z, not local z; owners that change zLevel after Awake must
        // call this method to apply it.
        topElement.transform.position = new Vector3(topElement.transform.position.x,
                                topElement.transform.position.y,
                                zLevel);

        centerElement.transform.position = new Vector3(centerElement.transform.position.x,
                                centerElement.transform.position.y,
                                zLevel);

        downElement.transform.position = new Vector3(downElement.transform.position.x,
                                downElement.transform.position.y,
                                zLevel);


        topElement.layer = gameObject.layer;
        centerElement.layer = gameObject.layer;
        downElement.layer = gameObject.layer;

        UpdateInset();
    }

    public override void Awake()
    {
        base.Awake();

        zLevel = 0;

        // Default sizes are a width of 0.577 in GetTrueX units and a cap height of 2.7% of screen
        // height.
        elementWidth = GetTrueX(577.0f / 1000.0f);
        elementHeight = GetY(27.0f / 1000.0f);

        guiRect = new Rect(GetX(0), GetY(0),
                            elementWidth, GetY(0.3f));

        // The children must exist before SetPanelHeight, whose UpdateInset writes their insets.
        topElement = CreateObjectWithGUITexture("TopPart", topTex, zLevel);
        centerElement = CreateObjectWithGUITexture("CenterPart", centerTex, zLevel);
        downElement = CreateObjectWithGUITexture("DownPart", downTex, zLevel);

        SetPanelHeight(0.5f);
    }
}
