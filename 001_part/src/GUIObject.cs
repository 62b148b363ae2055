/*
 * Base for screen-space GUI pieces. It caches the screen size and converts fractions into pixels,
 * holds the on-screen rect and a showing/appearing/disappearing state, and toggles or re-layers
 * every GUITexture and GUIText beneath its object. It also builds child objects that carry a
 * GUITexture, a GUIText or an index button. Subclasses call base.Awake to get the screen size
 * before they convert their own layout.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIObject : MonoBehaviour
{
    [HideInInspector]
	public	int    		ScreenWidth;
    [HideInInspector]
	public 	int    		ScreenHeight;

    [HideInInspector]
    public Rect         guiRect;
    [HideInInspector]
    public Vector2      startPosition;

    [HideInInspector]
    public Vector3      moveStartPosition;
    [HideInInspector]
    public Vector3      moveEndPosition;
    [HideInInspector]
    public float        moveTime;
    [HideInInspector]
    public float        pastTime;
    [HideInInspector]
    public GUIAction    currentAction;
    [HideInInspector]
    public bool         showing;
    [HideInInspector]
    public bool         isVisible;
    [HideInInspector]
    public Transform    moveTransform;

    public virtual float GetX(float value)
    {
        return ScreenWidth * value;
    }	
    
	/// <summary>
	/// Scales by screen height rather than width, so widths keep the same proportion to height on
	/// any aspect ratio; with a height of 1000, a value of 0.5 gives 325 pixels.
	/// </summary>
	public virtual float GetTrueX(float value)
	{
        return ScreenHeight * value * 0.65f;
	}
	
	public virtual float GetY(float value)
    {
        return ScreenHeight * value;
    }

    /// <summary>
    /// Visible while shown or while an appear or disappear action is still running; Showing is true
    /// only once the object is shown and no action is left.
    /// </summary>
    public virtual bool IsVisible()
    {
        return showing || currentAction != GUIAction.None;
    }

    public virtual bool Showing()
    {
        return showing && currentAction == GUIAction.None;
    }

    public virtual void ShowGUI()
    {
        pastTime = 0;
        currentAction = GUIAction.Appearing;
        showing = true;

        SetGUIVisible(true);
    }

    /// <summary>
    /// Only starts the disappearing state; unlike ShowGUI, it does not switch the children.
    /// </summary>
    public virtual void HideGUI()
    {
        pastTime = 0;
        currentAction = GUIAction.Disappearing;
        showing = false;
    }

    public virtual void Awake()
    {
        isVisible = true;
        ResetScreenSize();
    }
	
	public virtual void Start()
	{
		// The size is read again here, after the read in Awake, so conversions done from Start on
		// use the screen size at that point.
		ResetScreenSize();
	}

    public virtual void SetGuiRect(Rect newRect)
    {
        guiRect = new Rect(GetX(newRect.x), GetY(newRect.y),
                            GetTrueX(newRect.width), GetY(newRect.height));
    }
	
	public virtual void ResetScreenSize()
    {	
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
    }

    public virtual void SetGUIVisible(bool visible)
    {
        isVisible = visible;

        // GetComponentsInChildren includes this object and skips inactive children, so only active
        // ones are switched.
        Component[] objs = gameObject.GetComponentsInChildren(typeof(GUITexture));
        foreach (GUITexture obj in objs)
        {
            obj.enabled = visible;
        }
        objs = gameObject.GetComponentsInChildren(typeof(GUIText));
        foreach (GUIText obj in objs)
        {
            obj.enabled = visible;
        }
    }

    public virtual void SetZLevel(float zValue)
    {
        Component[] objs = gameObject.GetComponentsInChildren(typeof(Transform));
        foreach (Transform obj in objs)
        {
            // Only transforms whose object has a GUITexture, this object included, get the new
            // local z; children that have only a GUIText keep theirs.
            if (obj.gameObject.guiTexture)
                obj.localPosition = new Vector3(obj.localPosition.x,
                                    obj.localPosition.y,
                                    zValue);
        }
    }

    public virtual GameObject CreateObjectWithGUITexture(string objectName, Texture2D guiTex, float positionZ)
    {
        GameObject retObject = new GameObject();

        retObject.transform.parent = this.gameObject.transform;
        retObject.layer = this.gameObject.layer;
        retObject.transform.localPosition = new Vector3(0, 0, positionZ);
        retObject.name = objectName;

        // Zero scale leaves the GUITexture sized only by its pixelInset, which callers set later.
        retObject.transform.localScale = Vector3.zero;

        retObject.AddComponent(typeof(GUITexture));

        if (guiTex)
            retObject.guiTexture.texture = guiTex;

        return retObject;
    }

    public virtual GameObject CreateObjectWithGUIText(string objectName, Font textFont, float positionZ)
    {
        GameObject retObject = new GameObject();

        retObject.transform.parent = this.gameObject.transform;
        retObject.layer = this.gameObject.layer;
        retObject.transform.localPosition = new Vector3(0, 0, positionZ);
        retObject.name = objectName;

        retObject.transform.localScale = Vector3.zero;

        retObject.AddComponent(typeof(GUIText));
        retObject.guiText.font = textFont;
        
        return retObject;
    }

    public virtual GameObject CreateIndexButton(string objectName, Texture2D tex, Texture2D texActive, float positionZ, int index)
	{
		GameObject retObject = CreateObjectWithGUITexture(objectName, tex, positionZ);

		// AddComponent runs the button's Awake, which zeroes index, before the assignments below,
		// so the index passed in is the one that remains.
		GUIIndexButtonScript btnScript = retObject.AddComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript;
		btnScript.buttonTex = tex;
		btnScript.buttonTexActive = texActive;
		btnScript.index = index;
		
		return retObject;
	}
}
