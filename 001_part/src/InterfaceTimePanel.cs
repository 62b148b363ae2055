/*
 * Draws a round countdown dial with a centred seconds label, made from a back texture and two
 * half-disc layers turned around the dial centre. SetTime turns the remaining seconds into a sweep
 * angle and places the label, and OnGUI only draws that stored state, so the label has no position
 * until SetTime has run.
 */
using UnityEngine;

[System.Serializable]
public class InterfaceTimePanel : GUIObject {
	public Texture2D backTex;
	public Texture2D part1Tex;
	public Texture2D part2Tex;
	
	public float maxTime;
	public float currentAng;
	
	private Font textFont;
	private string text;
	private FontManager fm;
	private Vector2 textSize;
	private Rect textRect;
	private GUIStyle textStyle;
	
	
	public override void Start () {
		base.Start();
		
		// The dial is a square of side GetTrueX(0.113), centred GetTrueX(0.08) in from GetX(1) and
		// GetTrueX(0.08) down from the top.
		guiRect.x = GetX(1) - GetTrueX(0.08f) - GetTrueX(0.113f)/2f;
		guiRect.y = GetTrueX(0.08f) - GetTrueX(0.113f)/2f;
		guiRect.width = GetTrueX(0.113f);
		guiRect.height = GetTrueX(0.113f);
		
		maxTime = 30f;
		fm = FontManager.GetInstance();
		textFont = fm.GetFont(FontSize.Big);
		textStyle = new GUIStyle();
		textStyle.font = textFont;
		textStyle.normal.textColor = Color.white;
	}

	public virtual void ClearText () {
		text = string.Empty;
	}
	
    public virtual void OnGUI()
    {
		if (!isVisible) {
			return;
		}
		
		GUI.DrawTexture(guiRect, backTex);
		 
		Matrix4x4 matrix = GUI.matrix;
		Vector2 pivot = new Vector2(guiRect.x + guiRect.width*0.5f, guiRect.y + guiRect.height*0.5f);
		
		
		// The first part2 pass turns at most 180 degrees and part1 is then drawn unrotated over
		// it. Past 180 degrees, part2 is drawn a second time at the full angle, so the sweep
		// carries on into the other half.
		if (currentAng < 180) {
			GUIUtility.RotateAroundPivot(currentAng, pivot);
		} else {
			GUIUtility.RotateAroundPivot(180, pivot);
		}
		
		GUI.DrawTexture(guiRect, part2Tex);
		
		GUI.matrix = matrix;
		 
		GUI.DrawTexture(guiRect, part1Tex);
		
		if (currentAng > 180) {
			GUIUtility.RotateAroundPivot(currentAng, pivot);
			GUI.DrawTexture(guiRect, part2Tex);
		}
		
		// The matrix is restored so that the label is drawn unrotated.
		GUI.matrix = matrix;
		 
		GUI.Label(textRect, text, textStyle);
    }
	
	public virtual void SetTime (float value)
	{
		// With maxTime 30, a value of 30 gives 0 degrees, 15 gives 180 and 0 gives 360.
		currentAng = 360f * (1f - value/maxTime);
		text = value.ToString("f0");
		textSize = fm.CalcTextSizeWithoutLineSpacing(textFont, text);
		float offset = 0.7f;
		// For Ko, Zh and Ja the label is offset by its full half-height instead of 70 percent of
		// it.
		if (Localization.currentLanguage == Language.Ko || Localization.currentLanguage == Language.Zh || Localization.currentLanguage == Language.Ja) {
			offset = 1f;
		}
		textRect = new Rect(guiRect.x + guiRect.width*0.5f - textSize.x*0.5f, guiRect.y + guiRect.height*0.5f - textSize.y*0.5f*offset, textSize.x, textSize.y);
	}
}
