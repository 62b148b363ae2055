/*
 * Queues text messages and shows them one at a time in an animated box. ShowNextMessage arms a
 * flag, and once the box is hidden and a message is waiting, Update wraps the first message, sizes
 * the box from the wrapped row count and starts showing it. Showing slides the transform in and
 * then grows the top, middle and bottom textures. Hiding shrinks them first, then slides out, and
 * only then removes the message from the queue. A key press while showing starts the hide, and
 * StopAnimation freezes Update while keeping the box counted as visible.
 */
using UnityEngine;

[System.Serializable]
public class MessageBoxScript : GUIObject {
	
	public GameObject captionLine;
	public GameObject topElement;
	public GameObject middleElement;
	public GameObject downElement;
	public TextMesh textElement;
	
	private float captionYOffset;
	private float messageXOffset;
	
	private float messageTextBorder;
	private float totalLineHeight;
	
	private float elementWidth;
	private float elementHeight;
	
	private float halfMoveTime;
	private bool moveToEnd;
	
	/// <summary>
	/// Queue of pending texts, where index 0 is the one on screen; it is removed only when its hide
	/// animation ends.
	/// </summary>
	private UnityScript.Lang.Array messages;
	/// <summary>
	/// Set by ShowNextMessage and cleared when a message starts, so each call starts at most one
	/// message.
	/// </summary>
	private bool shouldShow;
	private bool stopAnimation;
	
	private Font textFont;
	/// <summary>
	/// Static, so it is shared by every box. When set, the next hide on Android or the OSX editor
	/// shows an interstitial once and then clears the flag.
	/// </summary>
	[System.NonSerialized]
	public static bool isNeedShowAD = false;
	
	
	public override void Start () {
		base.Start();
		
		textFont = FontManager.GetInstance().GetFont(FontSize.Big);
		
		messages = new UnityScript.Lang.Array();
		
		startPosition = new Vector3(1f, 2f, 0f);
		moveTransform = transform;
		moveTransform.localPosition = startPosition;
		
		Vector3 pos;
		float z = 0.1f;
		pos = textElement.transform.localPosition;
		pos.z = z;
		textElement.transform.localPosition = pos;
		
		guiRect = new Rect(GetX(0), GetY(0), GetTrueX(0.619f), GetY(0.093f));
		
		captionYOffset = GetY(0.015f);
		messageXOffset = 0.15f;
		
		elementWidth = GetTrueX(0.487f);
		elementHeight = GetY(0.021f);
		
		messageTextBorder = GetTrueX(0.05f);
		
		shouldShow = false;
		stopAnimation = false;
	}
	
	public virtual void ResetBoxSize () {
		Vector2 midPos = new Vector2(GetX(0.5f) - guiRect.width/2f, guiRect.y - guiRect.height - elementHeight + captionYOffset);
		
		Vector2 stonePos = new Vector2(0f, 0.7f);
		CaptionLineScript captScript = captionLine.GetComponent(typeof(CaptionLineScript)) as CaptionLineScript;
		captScript.guiRect.x = stonePos.x;
		captScript.guiRect.y = guiRect.y - GetY(0.05f);
		captScript.stoneOffset = new Vector2(GetX(0.03f), GetY(0.05f));
		captScript.SetStoneSize(0.7f);
		captScript.logoOffset.x = GetX(0.25f);
		captScript.SetLineWidth(0.62f);
		captScript.SetZLevel(0.2f);
		
		topElement.guiTexture.pixelInset = new Rect(GetX(0.5f), midPos.y, elementWidth, elementHeight);
		middleElement.guiTexture.pixelInset = new Rect(midPos.x, midPos.y - totalLineHeight, elementWidth, totalLineHeight);
		downElement.guiTexture.pixelInset = new Rect(midPos.x, midPos.y - totalLineHeight - elementHeight, elementWidth, elementHeight);
		textElement.transform.localPosition = TextCamera.getWorldVector3(GetX(0.5f), GetY(0.285f));
	}
	
	public virtual void ShowElementsByField (float alpha) {
		// Out-of-range alpha leaves the textures as they are.
		if (alpha < 0 || alpha > 1) {
			return;
		}
		
		Vector2 offsetTextPos = new Vector2(GetX(0.5f) - elementWidth/2f, guiRect.y - guiRect.height - elementHeight + captionYOffset);
		
		// At alpha 0 the middle has zero height and the bottom sits directly under the top. At
		// alpha 1 the top is at its open position and the middle is totalLineHeight tall.
		float topY = GFunc.LerpFloat(guiRect.y - guiRect.height + GetY(0.02f), guiRect.y - guiRect.height - elementHeight + captionYOffset, alpha);
		topElement.guiTexture.pixelInset = new Rect(offsetTextPos.x, topY, elementWidth, elementHeight);
		float height = GFunc.LerpFloat(0, totalLineHeight, alpha);
		middleElement.guiTexture.pixelInset = new Rect(offsetTextPos.x, topY - height, elementWidth, height);
		downElement.guiTexture.pixelInset = new Rect(offsetTextPos.x, topY - height - elementHeight*alpha, elementWidth, elementHeight);
	}
	
	public virtual void AddMessage (string messageText) {
		messages.Add(messageText);
	}
	
	public virtual void ShowNextMessage () {
		shouldShow = true;
	}
	
	public virtual void ResumeAnimation () {
		stopAnimation = false;
	}
	
	public virtual void StopAnimation () {
		stopAnimation = true;
	}
	
	/// <summary>
	/// Counts as visible while showing, while any show or hide animation runs, or while frozen; any
	/// of these holds back the next message.
	/// </summary>
	public override bool IsVisible () {
		return showing || (currentAction != GUIAction.None) || stopAnimation;
	}
	
	public override void ShowGUI () {
		base.ShowGUI();
		
		moveTime = 0.7f;
		halfMoveTime = moveTime/2;
		moveStartPosition = new Vector3(-1, 0.39f, 0);
		moveEndPosition = new Vector3(0, 0.39f, 0);
		moveToEnd = true;
		
		textElement.renderer.enabled = false;
	}
	
	public override void HideGUI () {
		base.HideGUI();
		
		moveTime = 0.7f;
		halfMoveTime = moveTime/2;
		moveStartPosition = new Vector3(0, 0.39f, 0);
		moveEndPosition = new Vector3(1, 0.39f, 0);
		moveToEnd = false;
		textElement.renderer.enabled = false;
		
		// This platform check governs only the inner if that follows.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
		if (isNeedShowAD) {
			isNeedShowAD = false;
			PluginMessageReciever.showInterstitialScreen(0);
		}
	}
	
	public virtual string GetFirstString () {
		// Wraps to elementWidth/0.585 minus a border on each side. totalLineHeight reads the row
		// count left by this same WrapWord call, so it must follow that call and come before
		// ResetBoxSize, which sizes the middle piece from it.
		string formattedText = GFunc.WrapWord(messages[0] as string, textFont, elementWidth/0.585f - messageTextBorder*2);
		totalLineHeight = GetY(GFunc.rowCountInLastUseWrapWord*textElement.lineSpacing*textElement.characterSize)*0.6f;
		return formattedText;
	}
	
	public virtual void Update () {
		if (stopAnimation) {
			return;
		}
		
		if (Input.anyKey && Showing()) {
			SoundManager.GetInstance().StopSound("fon");
			SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
			HideGUI();
		}
		
		// The next message starts only once the previous one is fully hidden. The textures start
		// collapsed, so the slide happens before they grow.
		if ((messages.length > 0) && !IsVisible() && shouldShow) {
			shouldShow = false;
			textElement.text = GetFirstString();
			ResetBoxSize();
			ShowGUI();
			ShowElementsByField(0);
		}
		
		if ((currentAction != GUIAction.None) && moveTransform) {
			// Each animation has two halves of halfMoveTime (0.35 s each): a slide while moveToEnd
			// is true, and a resize while it is false. Showing runs the slide and then the grow;
			// hiding runs the shrink and then the slide.
			if (pastTime >= halfMoveTime) {
				// At the end of a slide, a hide drops the current message and stops, while a show
				// resets the clock for the grow phase. Returning here skips this frame's pastTime
				// increment.
				if (moveToEnd) {
					if (currentAction == GUIAction.Disappearing) {
						if (messages.length > 0) {
							messages.RemoveAt(0);
						}
						currentAction = GUIAction.None;
					}
					if (currentAction == GUIAction.Appearing) {
						pastTime = 0;
						moveToEnd = false;
					}
					moveTransform.position = moveEndPosition;
					return;
				} else {
					// At the end of a resize, a hide switches to the slide-out phase, while a show
					// snaps fully open and reveals the text.
					if (currentAction == GUIAction.Disappearing) {
						ShowElementsByField(0);
						moveToEnd = true;
						pastTime = 0;
					}
					if (currentAction == GUIAction.Appearing) {
						ShowElementsByField(1);
						currentAction = GUIAction.None;
						textElement.renderer.enabled = true;
					}
				}
			}
			
			float alpha;
			// A zero move time jumps straight to the end state instead of dividing by zero.
			if (halfMoveTime > 0) {
				alpha = pastTime/halfMoveTime;
			} else {
				alpha = 1;
			}
			
			if (moveToEnd) {
				moveTransform.position = Vector3.Lerp(moveStartPosition, moveEndPosition, alpha);
			} else if (currentAction == GUIAction.Disappearing) {
				ShowElementsByField(1-alpha);
			} else {
				ShowElementsByField(alpha);
			}
			
			pastTime += Time.deltaTime;
		}
	}
}
