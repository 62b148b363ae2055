/*
 * Builds a side panel from a centre texture and a narrow edge texture whose widths add up to
 * guiRect.width. With isLeft, the edge strip is on the panel's right. Otherwise the panel is
 * anchored at GetX(1) and the edge strip is on its left.
 */
using UnityEngine;

[System.Serializable]
public class Panel3Script : GUIObject {
	public Rect rect;
	public Texture2D edgeTex;
	public Texture2D centerTex;
	public Texture2D leftArrowButtonTex;
	public Texture2D rightArrowButtonTex;
	
	public bool isLeft;
	
	private GameObject centerPanel;
	private GameObject edgePanel;
	private GameObject leftButton;
	private GameObject rightButton;
	
	private float edgeWidth;
	
	public Panel3Script () {
		edgeWidth = 0.034f;
	}
	
	public override void Start () {
		SetGuiRect(rect);
		centerPanel = CreateObjectWithGUITexture("CenterPanel", centerTex, 0.1f);
		edgePanel = CreateObjectWithGUITexture("EdgePanel", edgeTex, 0.1f);
		float centerWidth = guiRect.width - GetTrueX(edgeWidth);
		
		if (isLeft) {
			edgePanel.guiTexture.pixelInset = new Rect(guiRect.x + centerWidth, guiRect.y, GetTrueX(edgeWidth), guiRect.height);
			centerPanel.guiTexture.pixelInset = new Rect(guiRect.x, guiRect.y, centerWidth, guiRect.height);
		} else {
			edgePanel.guiTexture.pixelInset = new Rect(GetX(1) - centerWidth - GetTrueX(edgeWidth), guiRect.y, GetTrueX(edgeWidth), guiRect.height);
			centerPanel.guiTexture.pixelInset = new Rect(GetX(1) - centerWidth, guiRect.y, centerWidth, guiRect.height);
		}
	}
}
