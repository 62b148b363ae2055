using UnityEngine;

public partial class HelpSceneScript
{
	/// <summary>
	/// Splits the localized help text into pages that fit the text area: the text is wrapped to the
	/// area's width, and each page takes as many whole lines as its height holds.
	/// </summary>
	public virtual void CreatePages()
	{
		string text = GFunc.WrapWord(Localization.GetInstance().GetText("HelpScene_Text"), guiStyle.font, textRect.width);
		float lineHeight = fm.CalcTextSize(guiStyle.font, "A").y;
		int linesPerPage = Mathf.Max(1, (int)(textRect.height / lineHeight));
		
		int start = 0;
		int lines = 0;
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] != '\n') continue;
			lines++;
			if (lines == linesPerPage)
			{
				AddPage(text, start, i);
				start = i + 1;
				lines = 0;
			}
		}
		if (start < text.Length || pages.Count == 0) AddPage(text, start, text.Length);
	}
	
	public virtual void RenderPage(Rect rect, string pageText)
	{
		GUI.Label(rect, pageText, guiStyle);
	}
}
