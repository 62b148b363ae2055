/*
 * Lays out the two-row player panel on the team choice screen. Each row has a flag, a localized
 * label and a player-type icon, and one marker square on the right edge moves to the active row.
 * Start builds every rectangle from guiRect and ends by selecting the first player.
 * SetMarkerForPlayer moves the marker and recolours the labels, then OnChangePlayerType picks
 * human or computer icons from the global game mode, so OnChangePlayerType must run again whenever
 * that mode changes.
 */
using UnityEngine;

[System.Serializable]
public class Panel1Script : GUIObject {
	public GameObject back;
	public GameObject firstPlayerFlag;
	public GameObject secondPlayerFlag;
	public TextMesh firstPlayerText;
	public TextMesh secondPlayerText;
	public GameObject firstPlayerType;
	public GameObject secondPlayerType;
	public GameObject marker;
	public Texture2D backTex;
	public Texture2D computerPlayerActiveTex;
	public Texture2D computerPlayerNotActiveTex;
	public Texture2D humanPlayerActiveTex;
	public Texture2D humanPlayerNotActiveTex;
	
	private bool firstIsActive;
	
	public override void Start () {
		base.Start();
		
		guiRect = new Rect(GetX(0.03f) + GetTrueX(0.2f), GetY(0.925f), GetTrueX(0.32f), GetY(0.065f));
		back.guiTexture.pixelInset = guiRect;
		back.guiTexture.texture = backTex;
		
		GUITextureObject flagScript = null;
		Rect flagRect = new Rect();
		
		// The first row's flag lies in the half starting at guiRect.y + height/2, inset by 2
		// pixels, with a width 1.66 times its height.
		flagScript = firstPlayerFlag.GetComponent<GUITextureObject>() as GUITextureObject;
		flagRect.x = guiRect.x + 3;
		flagRect.y = guiRect.y + guiRect.height/2f + 2;
		flagRect.height = guiRect.height/2f - 4;
		flagRect.width = flagRect.height*1.66f;
		flagScript.guiRect = flagRect;
		
		if (firstPlayerFlag.guiTexture.texture) {
			flagScript.SetGuiTexture((Texture2D)firstPlayerFlag.guiTexture.texture);
		}
		
		flagScript = secondPlayerFlag.GetComponent<GUITextureObject>() as GUITextureObject;
		// Rect is a struct, so the second flag gets its own copy, and changing its y does not move
		// the first flag.
		flagScript.guiRect = flagRect;
		flagScript.guiRect.y = guiRect.y + 2;
		
		if (secondPlayerFlag.guiTexture.texture) {
			flagScript.SetGuiTexture((Texture2D)secondPlayerFlag.guiTexture.texture);
		}
		
		Font font = FontManager.GetInstance().GetFont(FontSize.Small);
		string firstPlayerTextStr = Localization.GetInstance().GetText("ChooseComand_FirstPlayerPanel1");
		Vector2 textSize = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(font, firstPlayerTextStr);
		firstPlayerText.text = firstPlayerTextStr;
		// Labels sit 3 pixels right of the flags, at three quarters and one quarter of the panel
		// height.
		firstPlayerText.transform.position = TextCamera.getWorldVector3(flagRect.x + flagRect.width + 3, guiRect.y + guiRect.height*0.75f);
		if (Localization.currentLanguage == Language.Ko || Localization.currentLanguage == Language.Ja || Localization.currentLanguage == Language.Zh) {
			firstPlayerText.characterSize = 0.04f;
		}
		
		string secondPlayerTextStr = Localization.GetInstance().GetText("ChooseComand_SecondPlayerPanel1");
		textSize = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(font, secondPlayerTextStr);
		secondPlayerText.text = secondPlayerTextStr;
		secondPlayerText.transform.position = TextCamera.getWorldVector3(flagRect.x + flagRect.width + 3, guiRect.y + guiRect.height*0.25f);
		
		// flagRect is reused as a square of the same height, flush with the panel's right edge,
		// for the marker.
		flagRect.height = guiRect.height/2f - 4;
		flagRect.width = flagRect.height;
		flagRect.x = guiRect.x + guiRect.width - flagRect.width;
		flagRect.y = guiRect.y + guiRect.height/2f + 2;
		
		flagScript = marker.GetComponent<GUITextureObject>() as GUITextureObject;
		flagScript.guiRect = flagRect;
		
		if (marker.guiTexture.texture) {
			flagScript.SetGuiTexture((Texture2D)marker.guiTexture.texture);
		}
		
		
		// Type icons are squares of the marker's size placed directly left of it, one per row.
		Rect flagType = new Rect();
		flagType.height = flagRect.height;
		flagType.width = flagType.height;
		flagType.x = flagRect.x - flagType.width;
		flagType.y = guiRect.y + guiRect.height/2f + 2;
		
		flagScript = firstPlayerType.GetComponent<GUITextureObject>() as GUITextureObject;
		flagScript.guiRect = flagType;
		flagScript.SetGuiTexture(humanPlayerActiveTex);
		
		flagType.y = guiRect.y + 2;
		
		flagScript = secondPlayerType.GetComponent<GUITextureObject>() as GUITextureObject;
		flagScript.guiRect = flagType;
		flagScript.SetGuiTexture(humanPlayerActiveTex);

		
		SetMarkerForPlayer(true);
	}
	
	public virtual void SetMarkerForPlayer (bool forFirst)
	{
		firstIsActive = forFirst;
		// The marker keeps its x and size and only its y moves to the chosen row. The active label
		// turns white and the other turns gray.
		if (forFirst) {
			float markerY = guiRect.y + guiRect.height/2f + 2;
			Rect markerRect = marker.guiTexture.pixelInset;
			markerRect.y = markerY;
			marker.guiTexture.pixelInset = markerRect;
			
			firstPlayerText.renderer.material.color = Color.white;
			secondPlayerText.renderer.material.color = Color.gray;
		} else {
			float markerY = guiRect.y + 2;
			Rect markerRect = marker.guiTexture.pixelInset;
			markerRect.y = markerY;
			marker.guiTexture.pixelInset = markerRect;

			firstPlayerText.renderer.material.color = Color.gray;
			secondPlayerText.renderer.material.color = Color.white;
		}
		OnChangePlayerType();
	}
	
	public virtual void OnChangePlayerType () {
		Texture2D activeType = null;
		Texture2D notActiveType = null;
		// The second player shows as a computer in single mode or in a tournament, and as a human
		// otherwise. The first player always shows as human.
		if (Global.gameMode == GameMode.Single || Global.playTournament) {
			activeType = computerPlayerActiveTex;
			notActiveType = computerPlayerNotActiveTex;
		} else {
			activeType = humanPlayerActiveTex;
			notActiveType = humanPlayerNotActiveTex;
		}
		// The second player's flag is hidden in a tournament and shown otherwise.
		if (Global.playTournament) {
			secondPlayerFlag.guiTexture.enabled = false;
		} else {
			secondPlayerFlag.guiTexture.enabled = true;
		}
		// The active row gets the active texture of its type and the other row gets the inactive
		// one.
		if (firstIsActive) {
			firstPlayerType.guiTexture.texture = humanPlayerActiveTex;
			secondPlayerType.guiTexture.texture = notActiveType;
		} else {
			firstPlayerType.guiTexture.texture = humanPlayerNotActiveTex;
			secondPlayerType.guiTexture.texture = activeType;
		}
	}
}
