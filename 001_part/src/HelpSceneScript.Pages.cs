using UnityEngine;

public partial class HelpSceneScript
{
	/// <summary>
	/// Splits the localized help text into pages that fit the text area: the text is wrapped to the
	/// area's width, and each page takes as many whole lines as its height holds; the demo page only
	/// those above the Demo button, which Start places at textRect.y + textRect.height*0.09 from the
	/// bottom while the text runs from the top.
	/// </summary>
	public virtual void CreatePages(){
		string text = GFunc.WrapWord(Localization.GetInstance().GetText("HelpScene_Text"), guiStyle.font, textRect.width);
		float lineHeight = fm.CalcTextSize(guiStyle.font, "A").y;
		int linesPerPage = Mathf.Max(1, (int)(textRect.height / lineHeight));
		DemoButtonScript demo = GameObject.Find("DemoButton").GetComponent(typeof(DemoButtonScript)) as DemoButtonScript;
		float demoTop = textRect.y + textRect.height*0.09f + demo.guiRect.height;
		int demoLines = Mathf.Max(1, (int)((ScreenHeight - textRect.y - demoTop) / lineHeight));
		
		int start = 0;
		int lines = 0;
		for(int i = 0; i < text.Length; i++){
			if(text[i] != '\n') continue;
			lines++;
			if(lines == (pages.Count == demoPage ? demoLines : linesPerPage)){
				AddPage(text, start, i);
				start = i + 1;
				lines = 0;
			}
		}
		if(start < text.Length || pages.Count == 0) AddPage(text, start, text.Length);
	}
	
	public virtual void RenderPage(Rect rect, string pageText){
		GUI.Label(rect, pageText, guiStyle);
	}
}
