/*
 * When the first instance wakes, loads a big, middle and small font, each in an HD and an SD
 * variant, picking the Chinese/Japanese, Korean or default files from the current localization
 * language, and keeps that instance across scene loads. GetFont then hands out one of these six
 * fonts by size, choosing SD or HD from the screen height. CalcTextSize measures a string by
 * swapping the requested font into one shared GUIStyle. Both depend on Awake having run, since
 * Awake fills the fonts and creates the style.
 */
using System;
using UnityEngine;

[Serializable]
public class FontManager : MonoBehaviour
{
    private Font  mainFontBigHD;
    private Font  mainFontMiddleHD;
    private Font  mainFontSmallHD;

    private Font  mainFontBigSD;
    private Font  mainFontMiddleSD;
    private Font  mainFontSmallSD;

    private GUIStyle guiStyle;

	[NonSerialized]
    private static FontManager  instance;
	
    public static FontManager    GetInstance()
	{
		return instance;
	}
	
    public virtual void Awake()
	{
		if(instance != null && instance != this)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
		    instance = this;

            string fontFolderName = null;

            string zz = InternalPlugin.GetLanguage();
            string z = zz;

            fontFolderName = "Fonts/europe/";

            // Localization.currentLanguage must already be set when this runs; the fonts are fixed
            // here for the object's lifetime, so a later language change does not reload them.
            if(Localization.currentLanguage == Language.Zh || Localization.currentLanguage == Language.Ja)
            {
                // These loads pass no type, so a path holding a non-Font asset gives null through
                // the as cast, as does a missing path.
                mainFontBigHD = Resources.Load("Fonts/ChinJapHD") as Font;
                mainFontMiddleHD = Resources.Load("Fonts/ChinJapHD_middle") as Font;
                mainFontSmallHD = Resources.Load("Fonts/ChinJapHD_small") as Font;

                mainFontBigSD = Resources.Load("Fonts/ChinJapSD") as Font;
                mainFontMiddleSD = Resources.Load("Fonts/ChinJapSD_middle") as Font;
                mainFontSmallSD = Resources.Load("Fonts/ChinJapSD_small") as Font;
            }
            else
            if(Localization.currentLanguage == Language.Ko)
            {
                mainFontBigHD = Resources.Load("Fonts/KoreanHD") as Font;
                mainFontMiddleHD = Resources.Load("Fonts/KoreanHD_middle") as Font;
                mainFontSmallHD = Resources.Load("Fonts/KoreanHD_small") as Font;

                mainFontBigSD = Resources.Load("Fonts/KoreanSD") as Font;
                mainFontMiddleSD = Resources.Load("Fonts/KoreanSD_middle") as Font;
                mainFontSmallSD = Resources.Load("Fonts/KoreanSD_small") as Font;
            }
            else
            {

                mainFontBigHD = Resources.Load(fontFolderName + "MyriadProBigHD", typeof(Font)) as Font;
                mainFontMiddleHD = Resources.Load(fontFolderName + "MyriadProMiddleHD", typeof(Font)) as Font;
                mainFontSmallHD = Resources.Load(fontFolderName + "MyriadProSmallHD", typeof(Font)) as Font;

                mainFontBigSD = Resources.Load(fontFolderName + "MyriadProBigSD", typeof(Font)) as Font;
                mainFontMiddleSD = Resources.Load(fontFolderName + "MyriadProMiddleSD", typeof(Font)) as Font;
                mainFontSmallSD = Resources.Load(fontFolderName + "MyriadProSmallSD", typeof(Font)) as Font;
            }
 
            guiStyle = new GUIStyle();

		    DontDestroyOnLoad(this.gameObject);
		}
	}

    public virtual Font GetFont(FontSize fSize)
    {
        Font retFont = null;

        // Screens 480 pixels tall or less get the SD fonts and taller ones the HD fonts; for
        // example, a height of 480 picks mainFontSmallSD for FontSize.Small and 481 picks
        // mainFontSmallHD. A size that matches no case returns null.
        if (Screen.height <= 480)
        {
            switch(fSize)
            {
                case FontSize.Big:
                    retFont = mainFontBigSD;
                    break;
            
                case FontSize.Middle:
                    retFont = mainFontMiddleSD;
                    break;

                case FontSize.Small:
                    retFont = mainFontSmallSD;
                    break;
            
            }
        }
        else
        {
            switch (fSize)
            {
                case FontSize.Big:
                    retFont = mainFontBigHD;
                    break;

                case FontSize.Middle:
                    retFont = mainFontMiddleHD;
                    break;

                case FontSize.Small:
                    retFont = mainFontSmallHD;
                    break;

            }
            
        }

        return retFont;
    }

    public virtual Vector2 CalcTextSizeWithoutLineSpacing(Font textFont, string text)
    {
        // Yields the same width and height that CalcTextSize measures.
        Vector2 res = CalcTextSize(textFont, text);

        return new Vector2(res.x, res.y);
    }
    
    public virtual Vector2 CalcTextSize(Font textFont, string text)
    {
        // The shared style keeps the last font set, so each call sets it again before measuring;
        // the size comes from GUIStyle.CalcSize with the settings of a freshly created style.
        guiStyle.font = textFont;
        
        GUIContent cont = new GUIContent(text);
        return guiStyle.CalcSize(cont);
    }

}
