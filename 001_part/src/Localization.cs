/*
 * Loads key-to-text pairs for the device language into a table and serves them by key, through a
 * single instance kept across scenes. Awake resolves the language from the native plugin, picks
 * the resource file name for it and fills the table. GetText then looks keys up.
 */
using UnityEngine;
using System.IO;
using System.Collections;

[System.Serializable]
public class Localization : MonoBehaviour
{
	
	
	static public Language currentLanguage;			// текущий язык
	
	// Private Members
	// Синглетон тут
	private Hashtable textTable;													// таблица строк локализации: ключ - текст

    static private Localization instance=null;													// объект - синлентон
    
	public static Localization GetInstance()					// возврат объекта синлетон
	{ 
		return instance;
	}
	
	public virtual void Awake() 
	{
		// A second copy destroys its own object and keeps the first instance.
		if(instance != null && instance != this)
		{ 
			Destroy(this.gameObject);
		}
		else
		{
			instance = this;
			textTable = new Hashtable();
			SetCurrentLanguage();
			LoadLocalization();
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	public virtual string GetFileName()
	{
		string fname=null;
		
		switch ( currentLanguage )
		{
		case Language.En:
			fname="en";
			break;
		case Language.Ru:
			fname="ru";
			break;
		case Language.De:
			fname="de";
			break;
		case Language.Fr:
			fname="fr";
			break;
		case Language.It:
			fname="it";
			break;
		case Language.Es:
			fname="es";
			break;
		case Language.Zh:
			// Chinese maps to the resource named ch; a language missing from this switch returns
			// null.
			fname="ch";
			break;
		case Language.Ko:
			fname="ko";
			break;
		case Language.Ja:
			fname="ja";
			break;
		}
		
		return fname;
		
	}

	public virtual Language GetCurrentLanguage ()
	{	
		Language current = Language.En;
		
		// Any code not matched below falls back to English, and both Simplified and Traditional
		// Chinese map to Zh.
		string lang = InternalPlugin.GetLanguage();

		if (lang =="ru")
			current=Language.Ru;
		else if (lang =="de")
			current=Language.De ;
		else if (lang =="fr")
			current=Language.Fr;
		else if (lang =="it")
			current=Language.It;
		else if (lang =="es")
			current=Language.Es;
		else if (lang =="zh-Hans")
			current=Language.Zh;
		else if (lang =="zh-Hant")
			current=Language.Zh;
		else if (lang =="ko")
			current=Language.Ko;
		else if (lang =="ja")
			current=Language.Ja;

		return current;
	}
	
	public virtual void SetCurrentLanguage()
	{
		currentLanguage = GetCurrentLanguage (); 
	}
	
	public virtual bool LoadLocalization()
	{
		string localfileName ="Languages/"+GetFileName();

		TextAsset textAsset = Resources.Load(localfileName, typeof(TextAsset)) as TextAsset; 
		// When the resource is missing, the old table is kept and false is returned.
		if(textAsset == null ) 
		{
			Debug.Log(localfileName + " file not found.");
			return false;
		}; 
		
		textTable.Clear();
		
		StringReader reader = new StringReader(textAsset.text);
		
		
		string key=null;
		string val=null;
	
		while(true)
		{
			// The text holds alternating lines, key then value. Reading stops at the first missing
			// line, so a trailing key without a value is dropped, and a repeated key makes
			// Hashtable.Add throw.
			key= reader.ReadLine();
			val= reader.ReadLine();
			
			if (key!=null && val!=null)
				textTable.Add(key, val);
			else
			{
				
				break;
			}
		}
		
		reader.Close();		
		return true;
	}
	
	public virtual string GetText(string key)
	{
		// Unknown keys give an empty string rather than null.
		if (!textTable.ContainsKey(key))
			return string.Empty; 
		return  textTable[key] as string;
	}
	
	
	
}
