/*
 * Static helpers with no instance state: GetLanguage turns Application.systemLanguage into a short
 * language tag, and the other methods return fixed results.
 */
using UnityEngine;

public class InternalPlugin{
	
	public static bool isExistInternetConnection;
	public static bool isCheckComplete;

	public static string GetLanguage(){
		switch (Application.systemLanguage) {
			case SystemLanguage.English:
				return "en";
			case SystemLanguage.French:
				return "fr";
			case SystemLanguage.German:
				return "de";
		    case SystemLanguage.Italian:
				return "it";
		    case SystemLanguage.Japanese:
				return "ja";
		    case SystemLanguage.Korean:
				return "ko";
		    case SystemLanguage.Russian:
				return "ru";
			case SystemLanguage.Spanish:
				return "es";
		    // Chinese maps to the script-qualified tag zh-Hans, not a bare two-letter code.
		    case SystemLanguage.Chinese:
				return "zh-Hans";
			// Any other system language, including Unknown, falls back to English.
			default: 
				return "en";
		}
	}
	
	
	public static bool isUniversalBundle(){
		return true;
    }

    public static void ShowOtherGames()
    {
    }

    public static void ShowFacebookDialog()
    {
    }

    public static void ShowTwitterDialog()
    {
    }
}
