/*
 * Places a texture using a screen rect given in fractions; Awake converts the rect to pixels and
 * the texture is applied through the guiTexture component.
 */
using System;
using UnityEngine;

[Serializable]
public class GUITextureObject : GUIObject
{
    public Rect rect ;
    public Texture2D guiTex;
    public bool isBackgoundType=false ;
    private bool isInit=false ;

   
    public override void Awake() {

        isInit = false;
        base.Awake();

        // rect.y counts from the top, so the bottom edge is taken as 1 - y - height. Width goes
        // through GetTrueX, except for background images, which use GetX like x.
        if (!isBackgoundType)
            guiRect = new Rect(GetX(rect.x), GetY(1f - rect.y - rect.height), GetTrueX(rect.width), GetY(rect.height));
        else
            guiRect = new Rect(GetX(rect.x), GetY(1f - rect.y - rect.height), GetX(rect.width), GetY(rect.height));

        if (guiTex)
            SetGuiTexture(guiTex);
	}

   

    public virtual void SetGuiTexture(Texture2D newGuiTexture)
    {
        // A null texture is ignored, leaving isInit false.
        if (newGuiTexture)
        {
            guiTexture.texture = newGuiTexture;
            guiTexture.pixelInset = guiRect;

            isInit = true;
        }

    }
}
