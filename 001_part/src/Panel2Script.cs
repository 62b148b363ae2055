/*
 * Two-button toggle on the team choice screen that picks a female or male team. The buttons sit
 * side by side and meet at GetX(0.5): the left one is female and the right one is male. Start
 * reads the current choice from Global.teamSexType, and Update writes a new choice back to it and
 * passes it to ChooseTeamInterfaceScript.UpdateTeamSex.
 */
using UnityEngine;

[System.Serializable]
public class Panel2Script : GUIObject {
	public GameObject leftButtonTexture;
	public GameObject rightButtonTexture;
	public TextMesh leftButtonText;
	public TextMesh rightButtonText;
	
	public Texture2D femaleNoneActiveTex;
	public Texture2D femaleActiveTex;
	public Texture2D maleNoneActiveTex;
	public Texture2D maleActiveTex;
	
	private ChooseTeamInterfaceScript chooseTeamInterface;
	
	private bool selectMale;
	private bool selectMaleAtLast;
	
	public override void Start () {
		base.Start();
		// Needs a scene object named ChooseTeamInterface; if there is none, Find returns null and
		// the GetComponent call throws.
		chooseTeamInterface = GameObject.Find("ChooseTeamInterface").GetComponent(typeof(ChooseTeamInterfaceScript)) as ChooseTeamInterfaceScript;
		
		selectMale = Global.teamSexType == TeamSexType.Male;
		selectMaleAtLast = selectMale;
		
		if (selectMale) {
			leftButtonTexture.guiTexture.texture = femaleNoneActiveTex;
			rightButtonTexture.guiTexture.texture = maleActiveTex;
		} else {
			leftButtonTexture.guiTexture.texture = femaleActiveTex;
			rightButtonTexture.guiTexture.texture = maleNoneActiveTex;
		}
		
		SetGuiRect(new Rect(0.34f, 0.41f, 0.2f, 0.047f));
		
		Font font = FontManager.GetInstance().GetFont(FontSize.Middle);
		Vector2 textSize = new Vector2();
		
		leftButtonTexture.guiTexture.pixelInset = guiRect;
		// The left button's right edge meets the centre line, and the right button starts at it.
		float xPos = GetX(0.5f) - guiRect.width;
		Rect leftTexPos = leftButtonTexture.guiTexture.pixelInset;
		leftTexPos.x = xPos;
		leftButtonTexture.guiTexture.pixelInset = leftTexPos;
		
		leftButtonText.text = Localization.GetInstance().GetText("ChooseComand_SexButtonLeft");
		// Each label is centred on its button.
		leftButtonText.transform.position = TextCamera.getWorldVector3(GetX(0.5f) - guiRect.width/2, guiRect.y + guiRect.height/2);
		
		rightButtonTexture.guiTexture.pixelInset = guiRect;
		xPos = GetX(0.5f);
		Rect rightTexPos = rightButtonTexture.guiTexture.pixelInset;
		rightTexPos.x = xPos;
		rightButtonTexture.guiTexture.pixelInset = rightTexPos;
		
		rightButtonText.text = Localization.GetInstance().GetText("ChooseComand_SexButtonRight");
		rightButtonText.transform.position = TextCamera.getWorldVector3(GetX(0.5f) + guiRect.width/2, guiRect.y + guiRect.height/2);		
	}
	
	public virtual void Update () {
		// Only the button for the option not currently chosen reacts, so holding a key over the
		// current choice does nothing. A held key can flip the choice back only after the pointer
		// moves to the other button. Input.mousePosition is tested directly against the pixel
		// insets.
		if (Input.anyKey) {
			if (selectMale) {
				if (selectMaleAtLast) {
					if (leftButtonTexture.guiTexture.pixelInset.Contains(Input.mousePosition)) {
						selectMale = false;
						
						leftButtonTexture.guiTexture.texture = femaleActiveTex;
						rightButtonTexture.guiTexture.texture = maleNoneActiveTex;
						Global.teamSexType = TeamSexType.Female;
						chooseTeamInterface.UpdateTeamSex(Global.teamSexType);
						selectMaleAtLast = false;
						SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
					}
				}
			} else {
				if (!selectMaleAtLast) {
					if (rightButtonTexture.guiTexture.pixelInset.Contains(Input.mousePosition)) {
						selectMale = true;
						
						leftButtonTexture.guiTexture.texture = femaleNoneActiveTex;
						rightButtonTexture.guiTexture.texture = maleActiveTex;
						Global.teamSexType = TeamSexType.Male;
						chooseTeamInterface.UpdateTeamSex(Global.teamSexType);
						selectMaleAtLast = true;
						SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
					}
				}
			}
		}
	}
}
