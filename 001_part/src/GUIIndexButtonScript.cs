using System;
using UnityEngine;

[Serializable]
public class GUIIndexButtonScript : MonoBehaviour
{
    public Texture2D    buttonTex;
    public Texture2D    buttonTexActive;
    public int          index;
	
	public GUITexture	guiTex;
	public bool			isActive;
	
	public virtual void Awake()
	{
        // Awake resets index to 0; CreateIndexButton sets it after AddComponent, so its value
        // holds.
        index = 0;
    }

	/// <summary>
	/// With no guiTex yet, the first call caches the GUITexture and then applies the texture.
	/// </summary>
	public virtual void SetButtonTexture(bool activeTex)
	{
		isActive = activeTex;
		if(guiTex)
		{
			if(activeTex) guiTex.texture = buttonTexActive;
			else		  guiTex.texture = buttonTex;
		}
		else
		{
			if(guiTexture)
			{
				guiTex = gameObject.guiTexture;
				SetButtonTexture(activeTex);
			}
		}
	}
}
