/*
 * Swaps the font of a TextMesh to match the device language, once per object.
 */
using UnityEngine;

[System.Serializable]
public class HotLocalize : MonoBehaviour
{
	public bool isInicialized;

	// Update is called once per frame
	public virtual void  Update (){}
	
	
	public virtual void Start(){
		if(!isInicialized) inicialize();	// if this 'HotLocalize' object not inicialized - inicializete it 
	}
	
	public virtual void inicialize(){
		if(!isInicialized){
			// The flag is set first, so after a direct call from TextCamera.createTextObject the
			// later Start call does nothing.
			isInicialized =true;
			
			Language currentLanguage = Localization.GetInstance().GetCurrentLanguage();
			TextMesh  textMesh =gameObject.GetComponent(typeof(TextMesh)) as TextMesh;

			// Chinese and Japanese share one font, Korean has its own, and every other language
			// uses the European font.
			if (currentLanguage == Language.Zh || currentLanguage == Language.Ja)
				textMesh.font =  Resources.Load("Fonts/ChinJapHD") as Font;
			else if (currentLanguage == Language.Ko)
				textMesh.font =  Resources.Load("Fonts/KoreanHD") as Font;
			else
				textMesh.font =  Resources.Load("Fonts/europe/MyriadProBigHD") as Font;
			
			// The renderer takes the new font's material so it draws from that font's texture.
			renderer.material =textMesh.font.material;
		}
	}
}
