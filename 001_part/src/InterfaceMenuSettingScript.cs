/*
 * Builds and runs a settings screen with button rows for stone colour, end count, stones per
 * player and difficulty, plus music and effects sliders and a back button. Start lays out the
 * background, logo, panel and six rows, and creates fifteen index buttons in order, so the button
 * with index n lands in buttons[n-1] and its label in buttonTexts[n-1]. ApplySetting then
 * highlights the choices already held in Global. Update treats held input as a press that
 * highlights the button under the pointer and drags sliders, and treats the release as a click. A
 * click goes to ApplyButtonPress directly, or, when a save exists, first through the confirm box
 * and GetAnswer, where confirming deletes the save before applying.
 */
using UnityEngine;

[System.Serializable]
public class
InterfaceMenuSettingScript
: GUIObject
{
    /// <summary>
    /// Scene objects that Start repositions and reads components from; they must be set before
    /// Start runs.
    /// </summary>
    public GameObject captionLine, panel, musicScrollBar, sfxScrollBar;
    /// <summary>
    /// Cached in Start while building rows 4 and 5, then used by ApplySetting and Update, so
    /// neither may run before Start.
    /// </summary>
    private GUIScrollBarScript musicSBScript, sfxSBScript;
    /// <summary>
    /// Each button gets a normal and an active texture, passed as a pair to CreateButton.
    /// </summary>
    public Texture2D backTex, logoTex, controlBackTex, buttonTex, buttonTexActive;
    public Texture2D buttonRedTex, buttonRedActiveTex;
    public Texture2D buttonGreenTex, buttonGreenActiveTex;
    public Texture2D buttonBlueTex, buttonBlueActiveTex;
    public Texture2D buttonYellowTex, buttonYellowActiveTex;
    public Texture2D buttonEndThreeTex, buttonEndThreeActiveTex;
    public Texture2D buttonEndFiveTex, buttonEndFiveActiveTex;
    public Texture2D buttonEndEightTex, buttonEndEightActiveTex;
    public Texture2D buttonEndTenTex, buttonEndTenActiveTex;
    public Texture2D buttonStonesFourTex, buttonStonesFourActiveTex;
    public Texture2D buttonStonesSixTex, buttonStonesSixActiveTex;
    public Texture2D buttonStonesEightTex, buttonStonesEightActiveTex;
    public Texture2D buttonLevelEasyTex, buttonLevelEasyActiveTex;
    public Texture2D buttonLevelNormalTex, buttonLevelNormalActiveTex;
    public Texture2D buttonLevelHardTex, buttonLevelHardActiveTex;
    
    private Font textFont;
    /// <summary>
    /// Fetched at the end of Start; Update reads isShowing, and GetAnswer reads okIsLast and arg
    /// from it.
    /// </summary>
    private ConfirmBoxScript confirmBox;
    /// <summary>
    /// nextSelectButton is the button pressed and highlighted while input is held; it is cleared on
    /// release.
    /// </summary>
    private GameObject back, backToMenu, firstSelectButton, nextSelectButton;
    /// <summary>
    /// Records whether nextSelectButton was already active before the press highlighted it, so a
    /// release away from it removes only the highlight the press added.
    /// </summary>
    private bool nextSelectButtonActive = false;
    private CaptionLineScript clScript;
    /// <summary>
    /// Parallel arrays filled by CreateButton in creation order: slot k holds the button with index
    /// k+1 and its label.
    /// </summary>
    private GameObject[] buttons, buttonTexts;
    /// <summary>
    /// currentButtonCount is the next free slot and never exceeds totalButtonCount.
    /// </summary>
    private int totalButtonCount, currentButtonCount;
    
    /// <summary>
    /// Update ignores input while waitTime is positive; it starts at 0, so input works at once
    /// unless OnLevelWasLoaded arms the delay.
    /// </summary>
    private float waitTime = 0;
    private bool sceneLoaded = false;
    
    public override void
    Start(){
        base.Start();
        
        guiRect = new Rect(GetX(0), GetY(0), GetTrueX(1), GetY(1));
        back = CreateObjectWithGUITexture("TopPart", backTex, 0);
        // Sizes the background to the screen width with twice that height, shifted down by half
        // the overflow so it stays vertically centred; at 800x1280 the inset is (0, -160, 800,
        // 1600).
        back.guiTexture.pixelInset = new Rect(
            0,
            -(1024 * Screen.width / 512f - Screen.height) / 2f,
            512 * Screen.width / 512f,
            1024 * Screen.width / 512f
        );
        
        GameObject logo = CreateObjectWithGUITexture("Logo", logoTex, .1f);
        // The logo height is fixed at 0.35 of its width, so its proportions hold on any screen.
        logo.guiTexture.pixelInset = new Rect(
            GetX(.15f),
            GetY(.85f) - GetX(.35f) * .35f,
            GetX(.7f),
            GetX(.7f) * .35f
        );
        
        // The panel top is in the same fractional units; the caption line is placed at this y as
        // well, and all rows are measured from it.
        Vector2 panelPos = new Vector2(.2f, .7f);
        
        textFont = FontManager.GetInstance().GetFont(FontSize.Middle);
        GUIObject guiObject;
        guiObject = panel.GetComponent (typeof(GUIObject)) as GUIObject;
        float width, height2;
        width = (panel.GetComponent(typeof(GUIPanelScript)) as GUIPanelScript).elementWidth;
        // Centres the panel horizontally using its element width; the variable width is then
        // reused below as the per-row button width.
        guiObject.guiRect.x = Screen.width / 2  - width / 2;
        guiObject.guiRect.y = GetY(panelPos.y);
        (panel.GetComponent(typeof(GUIPanelScript)) as GUIPanelScript).SetPanelHeight(.6f);
        (panel.GetComponent(typeof(GUIObject)) as GUIObject).SetZLevel(.1f);
        
        captionLine.transform.position = new Vector3(0, panelPos.y, 0);
        clScript = captionLine.GetComponent(typeof(CaptionLineScript)) as CaptionLineScript;
        clScript.ShowLogo(false);
        clScript.SetLineWidth(.8f);
        clScript.SetZLevel(.2f);

        // 4 colour + 4 end + 3 stone + 3 difficulty buttons + back = 15; CreateButton returns null
        // once this many exist.
        totalButtonCount = 15;
        buttons = new GameObject[totalButtonCount];
        buttonTexts = new GameObject[totalButtonCount];
        currentButtonCount = 0;

        // Row geometry: each row is deltaYValue tall with deltaYMargin between rows, and noWidth
        // is the button height inside a row.
        float
            confirmWidth = GetTrueX(0.585f),
            deltaYValue = GetY(0.066f),
            deltaYMargin = GetY(0.015f),
            buttonMegBegin = -GetTrueX(0.04f),
            buttonMegBegin2 = GetTrueX(0.19f),
            noWidth = GetY(0.057f);
        
        Rect basicsButtonRect;
        // Rectangle of the first row; later rows reuse its x, width and height and only step y
        // down.
        basicsButtonRect = new Rect(
            GetX(0.5f) - width / 2 + buttonMegBegin,
            GetY(panelPos.y) - buttonMegBegin2,
            confirmWidth,
            deltaYValue
        );
        
        float deltaYPos, leftPos;
        Vector2 textSize = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(textFont, "0");
        
        int i;
        Font font;
        GameObject buttonObject = null;
        Localization loc = null;
        // Six rows: colours, ends, stones, difficulty, music volume and effects volume. i is left
        // at 6 after the loop, which places the back button one row below the last.
        for(i=0; i<6; i++){
            // pixelInset y grows upward, so subtracting moves each row lower; row i sits
            // i*(deltaYValue+deltaYMargin) below row 0.
            deltaYPos = basicsButtonRect.y - i * (deltaYValue + deltaYMargin);
            GameObject backButtonControl = CreateObjectWithGUITexture(
                "ControlBack" + i, controlBackTex, .2f
            );
            backButtonControl.guiTexture.pixelInset = new Rect(
                basicsButtonRect.x, deltaYPos,
                basicsButtonRect.width, basicsButtonRect.height
            );
            GameObject objText = null;
            
            // Buttons start right of the row label and sit side by side with no gap (x = leftPos +
            // width*k); height2 lifts them slightly inside the row.
            leftPos = basicsButtonRect.x + GetTrueX(.135f);
            height2 = deltaYPos + GetY(.005f);
            
            font = FontManager.GetInstance().GetFont(FontSize.Small);
            buttonObject = null;
            loc = Localization.GetInstance();
            switch (i)
            {
            case 0:
                //Color List text
                objText = TextCamera.createTextObject(
                    loc.GetText("SettingMenu_ColorPanel"),
                    new Vector2(
                        basicsButtonRect.x + GetTrueX(.01f),
                        deltaYPos + basicsButtonRect.height / 2
                    ),
                    .05f, Color.white, TextAnchor.MiddleLeft, TextAlignment.Center
                );
                // Labels are parented to this object, so onShowConfirmBox can reach them through
                // GetComponentsInChildren.
                objText.transform.parent = transform;
                
                // Each colour button is .111 wide, so the four together span .444 of the row after
                // the label.
                width = GetTrueX(.111f);
                
                buttonObject = CreateButton(
                    "ButtonRed", loc.GetText("SettingMenu_RedButton"),
                    font, Color.red,
                    buttonRedTex, buttonRedActiveTex, .3f,
                    1,
                    new Rect(leftPos, height2, width, noWidth)
                );
                // currentButtonCount-1 is the slot CreateButton has just filled, so this shrinks
                // the label of the button just made when the language is Korean.
                if(Localization.currentLanguage == Language.Ko)
                    (buttonTexts[currentButtonCount-1].GetComponent(typeof(TextMesh)) as TextMesh).characterSize = .04f;
                buttonObject = CreateButton(
                    "ButtonGreen", loc.GetText("SettingMenu_GreenButton"),
                    font, Color.green,
                    buttonGreenTex, buttonGreenActiveTex, .3f,
                    2,
                    new Rect(leftPos+width, height2, width, noWidth)
                );
                if(Localization.currentLanguage == Language.Ko)
                    (buttonTexts[currentButtonCount-1].GetComponent(typeof(TextMesh)) as TextMesh).characterSize = .04f;
                buttonObject = CreateButton(
                    "ButtonBlue", loc.GetText("SettingMenu_BlueButton"),
                    font, Color.blue,
                    buttonBlueTex, buttonBlueActiveTex, .3f,
                    3,
                    new Rect(leftPos+width*2, height2, width, noWidth)
                );
                if(Localization.currentLanguage == Language.Ko)
                    (buttonTexts[currentButtonCount-1].GetComponent(typeof(TextMesh)) as TextMesh).characterSize = .04f;
                buttonObject = CreateButton(
                    "ButtonYellow", loc.GetText("SettingMenu_YellowButton"),
                    font, Color.yellow,
                    buttonYellowTex, buttonYellowActiveTex, .3f,
                    4,
                    new Rect(leftPos+width*3, height2, width, noWidth)
                );
                // The yellow label is also shrunk for Spanish, unlike the other three colours.
                if(Localization.currentLanguage == Language.Ko || Localization.currentLanguage == Language.Es)
                    (buttonTexts[currentButtonCount-1].GetComponent(typeof(TextMesh)) as TextMesh).characterSize = .04f;
                break;
            case 1:
                //Ends List text
                width = GetTrueX(.111f);
                objText = TextCamera.createTextObject(
                    loc.GetText("SettingMenu_EndsPanel"),
                    new Vector2(
                        basicsButtonRect.x + GetTrueX(.01f),
                        deltaYPos + basicsButtonRect.height / 2
                    ),
                    .05f, Color.white, TextAnchor.MiddleLeft, TextAlignment.Center
                );
                objText.transform.parent = transform;

                // Indices 5 to 8 map in ApplyButtonPress to endCount 4, 6, 8 and 10, matching
                // these labels.
                buttonObject = CreateButton(
                    "ButtonEndThree", "4",
                    font, Color.white,
                    buttonEndThreeTex, buttonEndThreeActiveTex, .3f,
                    5,
                    new Rect(leftPos, height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonEndFive", "6",
                    font, Color.white,
                    buttonEndFiveTex, buttonEndFiveActiveTex, .3f,
                    6,
                    new Rect(leftPos+width, height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonEndEight", "8",
                    font, Color.white,
                    buttonEndEightTex, buttonEndEightActiveTex, .3f,
                    7,
                    new Rect(leftPos+width*2, height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonEndTen", "10",
                    font, Color.white,
                    buttonEndTenTex, buttonEndTenActiveTex, .3f,
                    8,
                    new Rect(leftPos+width*3, height2, width, noWidth)
                );
                break;
            case 2:
                //Stone Per Person
                width = GetTrueX(.148f);
                objText = TextCamera.createTextObject(
                    loc.GetText("SettingMenu_StonesPanel"),
                    new Vector2(
                        basicsButtonRect.x + GetTrueX(.01f),
                        deltaYPos + basicsButtonRect.height / 2
                        ),
                    .05f, Color.white, TextAnchor.MiddleLeft, TextAlignment.Center
                );
                objText.transform.parent = transform;
                // For Japanese this shrinks the row label, not a button text.
                if(Localization.currentLanguage == Language.Ja)
                    (objText.GetComponent(typeof(TextMesh)) as TextMesh).characterSize = .04f;
                
                // Indices 9 to 11 map to stoneCount 4, 6 and 8.
                buttonObject = CreateButton(
                    "ButtonStoneFour", "4",
                    font, Color.white,
                    buttonStonesFourTex, buttonStonesFourActiveTex, .3f,
                    9,
                    new Rect(leftPos, height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonStoneSix", "6",
                    font, Color.white,
                    buttonStonesSixTex, buttonStonesSixActiveTex, .3f,
                    10,
                    new Rect(leftPos+width, height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonStoneEight", "8",
                    font, Color.white,
                    buttonStonesEightTex, buttonStonesEightActiveTex, .3f,
                    11,
                    new Rect(leftPos+width*2, height2, width, noWidth)
                );
                break;
            case 3:
                //Level Of Difficulty
                width = GetTrueX(.191f);

                buttonObject = CreateButton(
                    "ButtonLevelEasy",
                    loc.GetText("SettingMenu_EasyLevel"),
                    font, Color.white,
                    buttonLevelEasyTex, buttonLevelEasyActiveTex, .3f,
                    12,
                    new Rect(basicsButtonRect.x + GetX(0.005f), height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonLevelNormal",
                    loc.GetText("SettingMenu_NormalLevel"),
                    font, Color.white,
                    buttonLevelNormalTex, buttonLevelNormalActiveTex, .3f,
                    13,
                    new Rect(basicsButtonRect.x + GetX(0.005f)+width, height2, width, noWidth)
                );
                buttonObject = CreateButton(
                    "ButtonLevelHard",
                    loc.GetText("SettingMenu_HardLevel"),
                    font, Color.white,
                    buttonLevelHardTex, buttonLevelHardActiveTex, .3f,
                    14,
                    new Rect(basicsButtonRect.x + GetX(0.005f)+width*2, height2, width, noWidth)
                );
                break;
            case 4:
                //Music Volume
                objText = TextCamera.createTextObject(
                    loc.GetText("SettingMenu_MusicPanel"),
                    new Vector2(
                        basicsButtonRect.x + GetTrueX(.01f),
                        deltaYPos + basicsButtonRect.height / 2
                    ),
                    .05f, Color.white, TextAnchor.MiddleLeft, TextAlignment.Center
                );
                objText.transform.parent = transform;
                objText.name = "Music";
                // Only the bar's position and z level are set here; the slider starts full, and
                // ApplySetting then moves it to Global.musicGain.
                musicSBScript = musicScrollBar.GetComponent(typeof(GUIScrollBarScript)) as GUIScrollBarScript;
                musicSBScript.guiRect.x = leftPos;
                musicSBScript.guiRect.y = height2;
                musicSBScript.SetZLevel(.3f);
                musicSBScript.SetSliderPosition(1);
                break;
            case 5:
                //Sounds Volume
                objText = TextCamera.createTextObject(
                    loc.GetText("SettingMenu_SFXPanel"),
                    new Vector2(
                        basicsButtonRect.x + GetTrueX(.01f),
                        deltaYPos + basicsButtonRect.height / 2
                    ),
                    .05f, Color.white, TextAnchor.MiddleLeft, TextAlignment.Center
                );
                objText.transform.parent = transform;
                // The name Sounds makes onShowConfirmBox grey this label instead of hiding it
                // while the confirm box shows.
                objText.name = "Sounds";
                sfxSBScript = sfxScrollBar.GetComponent(typeof(GUIScrollBarScript)) as GUIScrollBarScript;
                sfxSBScript.guiRect.x = leftPos;
                sfxSBScript.guiRect.y = height2;
                sfxSBScript.SetZLevel(.3f);
                sfxSBScript.SetSliderPosition(1);
                break;
            default:
                break;
            }
        }
        font = FontManager.GetInstance().GetFont(FontSize.Big);
        // Back button with index 15, right-aligned to the row edge and one row below the effects
        // row because i is 6 here; CreateButton also gives it the larger .07 text size.
        buttonObject = CreateButton(
            "BackToMenu", loc.GetText("SettingMenu_BackButton"),
            font, Color.white,
            buttonTex, buttonTexActive, .3f,
            15, new Rect(
                basicsButtonRect.x + basicsButtonRect.width - GetTrueX(.3f),
                basicsButtonRect.y - i * (deltaYValue + deltaYMargin),
                GetTrueX(.3f),
                GetY(.066f)
            )
        );
        
        //Set initial Values
        ApplySetting();
        
        //Confirm Box
        confirmBox = ConfirmBoxScript.GetInstance();
    }

    /// <summary>
    /// Creates one index button with a centred label and stores both in the next free slot. The
    /// index argument is what GetButtonScript and Update read later, while the array slot follows
    /// call order. Creates nothing and returns null when all slots are used.
    /// </summary>
    public virtual GameObject
    CreateButton(
        string objectName,
        string buttonText, Font textFont,
        Color buttonTextColor,
        Texture2D tex, Texture2D texActive,
        float positionZ, int index, Rect inset
        )
    {
        float fontSize = .05f;
        if(currentButtonCount < totalButtonCount)
        {
            GameObject obj = CreateIndexButton(objectName, tex, texActive, positionZ, index);
            // The inset is in pixels and also serves as the hit area for GetButtonUnderMouse.
            obj.guiTexture.pixelInset = inset;
            buttons[currentButtonCount] = obj;
            if(objectName == "BackToMenu")
                fontSize = .07f;
            
            // The label is centred on the inset; for example, inset (100, 200, 80, 40) puts it at
            // (140, 220).
            GameObject textObj = TextCamera.createTextObject(
                buttonText, new Vector2(
                    inset.x + inset.width * .5f,
                    inset.y + inset.height * .5f
                ),
                fontSize, buttonTextColor, TextAnchor.MiddleCenter, TextAlignment.Center
            );
            textObj.transform.parent = transform;
            buttonTexts[currentButtonCount] = textObj;
            currentButtonCount++;
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Linear search by the button's index field rather than by array slot; returns null when no
    /// button carries that index.
    /// </summary>
    public virtual GUIIndexButtonScript GetButtonScript(int buttonIndex)
    {
        for(int i=0;i<totalButtonCount;i++){
            if(buttons[i]){
                GUIIndexButtonScript buttonObj = buttons[i].GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript;
                if(buttonObj && buttonObj.index == buttonIndex){
                    return  buttonObj;
                }
            }
        }
        return null;
    }

    public virtual void ApplySetting()
    {
        // Clears every highlight first; -1 matches no slot, so none is skipped.
        DeactivateButtons(0, totalButtonCount-1, -1);
        // number is the colour button's array slot (index minus one) and stays 0 when firstColor
        // matches no case.
        int number = 0;

        switch (Global.firstColor) {
        case StoneColor.Red:
            number = 0;
            GetButtonScript(1).SetButtonTexture(true);
            clScript.SetStoneColor(StoneColor.Red);
            break;
        case StoneColor.Green:
            number = 1;
            GetButtonScript(2).SetButtonTexture(true);
            clScript.SetStoneColor(StoneColor.Green);
            break;
        case StoneColor.Blue:
            number = 2;
            GetButtonScript(3).SetButtonTexture(true);
            clScript.SetStoneColor(StoneColor.Blue);
            break;
        case StoneColor.Yellow:
            number = 3;
            GetButtonScript(4).SetButtonTexture(true);
            clScript.SetStoneColor(StoneColor.Yellow);
            break;
        }
        // Turns the selected colour's label white to show it against the active texture.
        buttonTexts[number].renderer.material.color = Color.white;
        
        // A value outside these cases leaves its row with nothing highlighted.
        switch (Global.endCount) {
        case 4:
            GetButtonScript(5).SetButtonTexture(true);
            break;
        case 6:
            GetButtonScript(6).SetButtonTexture(true);
            break;
        case 8:
            GetButtonScript(7).SetButtonTexture(true);
            break;
        case 10:
            GetButtonScript(8).SetButtonTexture(true);
            break;
        }
        
        switch (Global.stoneCount) {
        case 4:
            GetButtonScript(9).SetButtonTexture(true);
            break;
        case 6:
            GetButtonScript(10).SetButtonTexture(true);
            break;
        case 8:
            GetButtonScript(11).SetButtonTexture(true);
            break;
        }
        
        switch (Global.difficultyLevel) {
        case DifficultyLevel.Easy:
            GetButtonScript(12).SetButtonTexture(true);
            break;
        case DifficultyLevel.Normal:
            GetButtonScript(13).SetButtonTexture(true);
            break;
        case DifficultyLevel.Hard:
            GetButtonScript(14).SetButtonTexture(true);
            break;
        }
        
        // Overrides the full sliders that Start set.
        musicSBScript.SetSliderPosition(Global.musicGain);
        sfxSBScript.SetSliderPosition(Global.sfxGain);
    }
    
    /// <summary>
    /// Tests pixel insets against Input.mousePosition, both in bottom-left screen pixels; returns
    /// the first match in creation order, or null.
    /// </summary>
    public virtual GameObject GetButtonUnderMouse()
    {
        for(int i=0; i<totalButtonCount; i++){
            if(buttons[i] && buttons[i].guiTexture.pixelInset.Contains(Input.mousePosition)){
                return buttons[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Unity calls this after a scene load; it arms a 0.1 s delay during which Update ignores
    /// input.
    /// </summary>
    public virtual void OnLevelWasLoaded()
    {
        sceneLoaded = true;
        waitTime = 0.1f;
    }
    
    public virtual void Update()
    {
        // waitTime is set only together with sceneLoaded, so the countdown runs whenever this
        // branch is reached.
        if(waitTime > 0)
        {
            if(sceneLoaded)
                waitTime -= Time.deltaTime;
        }
        else
        {
            // While the confirm box is up, all input here is ignored until the box hides.
            if(confirmBox.isShowing)
                return;
            // Input.anyKey also covers held mouse buttons, so this branch is the press-and-hold
            // phase.
            if(Input.anyKey){
                GameObject obj = GetButtonUnderMouse();
                // Moving onto a different button un-highlights the previous one unless it was
                // already active, then highlights the new one.
                if(obj && obj != nextSelectButton){
                    if(nextSelectButton && !nextSelectButtonActive)
                        (nextSelectButton.GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript).SetButtonTexture(false);
                    nextSelectButtonActive = (obj.GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript).isActive;
                    nextSelectButton = obj;
                    (nextSelectButton.GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript).SetButtonTexture(true);
                }
                // ratio is the pointer's fraction across the bar and snaps to 0 or 1 within 10% of
                // either end; on a 200-pixel bar, 15 pixels in gives 0.075, stored as 0, and 190
                // in gives 0.95, stored as 1.
                if(musicSBScript.guiRect.Contains(Input.mousePosition)){
                    float ratio = (Input.mousePosition.x - musicSBScript.guiRect.x) /
                        musicSBScript.guiRect.width;
                    if(ratio < .1f) ratio = 0;
                    if(ratio > .9f) ratio = 1;
                    musicSBScript.SetSliderPosition(ratio);
                    // The new gain goes into Global and to the sound manager at once, so volume
                    // follows the drag.
                    Global.musicGain = ratio;
                    SoundManager.GetInstance().SetVolume(ratio, AudioSourceType.Music);
                }
                if(sfxSBScript.guiRect.Contains(Input.mousePosition)){
                    float ratio2 = (Input.mousePosition.x - sfxSBScript.guiRect.x) /
                        sfxSBScript.guiRect.width;
                    if(ratio2 < .1f) ratio2 = 0;
                    if(ratio2 > .9f) ratio2 = 1;
                    sfxSBScript.SetSliderPosition(ratio2);
                    Global.sfxGain = ratio2;
                    SoundManager.GetInstance().SetVolume(ratio2, AudioSourceType.Sound);
                }
            }
            else{
                // Release phase: it acts once per press because nextSelectButton is cleared at the
                // end.
                if(nextSelectButton){
                    GameObject obj2 = GetButtonUnderMouse();
                    // The button under the pointer at release is the one applied, which can differ
                    // from the one pressed; a release over no button only drops the press
                    // highlight, and only if the button was not already active.
                    if(obj2){
                        int buttonIndex = (obj2.GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript).index;
                        // Every button except back (15) asks for confirmation when a save exists;
                        // the index travels to the box as arg and comes back through GetAnswer.
                        if(buttonIndex!=15 && Global.ExistSave()){
                            onShowConfirmBox(true);
                            confirmBox.ShowBoxAtScreenCenter(
                                new System.Action(GetAnswer), Localization.GetInstance().GetText("SettingMenu_ConfirmForChange"),
                                buttonIndex
                            );
                        }
                        else{
                            ApplyButtonPress(buttonIndex);
                        }
                    }
                    else if(!nextSelectButtonActive)
                        (nextSelectButton.GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript).SetButtonTexture(false);
                    obj2 = null;
                    // Clearing here ends the click, so a later release without a new press does
                    // nothing.
                    nextSelectButton = null;
                }
            }
        }
    }
    
    /// <summary>
    /// With true, labels named like the localized back text or Sounds are greyed and every other
    /// TextMesh under this object is hidden; false restores both.
    /// </summary>
    public virtual void onShowConfirmBox(bool isBoxShowed)
    {
        // Wraps the found TextMesh components in a UnityScript array so the loop below can index
        // them.
        UnityScript.Lang.Array components =
            (UnityScript.Lang.Array)(System.Array)gameObject.GetComponentsInChildren(typeof(TextMesh));
        string backToMenu = Localization.GetInstance().GetText("SettingMenu_BackButton");
        for(int i=0;i<components.length;i++)
            if((components[i] as TextMesh).name == backToMenu || (components[i] as TextMesh).name == "Sounds"){
                if(isBoxShowed)
                    (components[i] as TextMesh).renderer.material.color = Color.grey;
                else
                    (components[i] as TextMesh).renderer.material.color = Color.white;
            }
            else
                (components[i] as TextMesh).renderer.enabled = !isBoxShowed;
    }
    
    /// <summary>
    /// Applies one click: resets highlights in the clicked button's group, then writes the matching
    /// Global setting. Group slots are index minus one; for example, index 6 calls
    /// DeactivateButtons(4, 7, 5), so slot 5, the clicked button, keeps the highlight from the
    /// press.
    /// </summary>
    public virtual void ApplyButtonPress(int buttonIndex)
    {
        if(buttonIndex >= 1 && buttonIndex <= 4){
            DeactivateButtons(0, 3, buttonIndex-1);
            // All four colour labels get their own colour back and the chosen one turns white,
            // matching ApplySetting.
            buttonTexts[0].renderer.material.color = Color.red;
            buttonTexts[1].renderer.material.color = Color.green;
            buttonTexts[2].renderer.material.color = Color.blue;
            buttonTexts[3].renderer.material.color = Color.yellow;
            buttonTexts[buttonIndex-1].renderer.material.color = Color.white;
        }
        if(buttonIndex >= 5 && buttonIndex <= 8)
            DeactivateButtons(4, 7, buttonIndex-1);
        if(buttonIndex >= 9 && buttonIndex <= 11)
            DeactivateButtons(8, 10, buttonIndex-1);
        if(buttonIndex >= 12 && buttonIndex <= 14)
            DeactivateButtons(11, 13, buttonIndex-1);
        switch (buttonIndex) {
        case 1:
            Global.firstColor = StoneColor.Red;
            // Each colour choice also calls Global.SetRandomSecondColor.
            Global.SetRandomSecondColor();
            clScript.SetStoneColor(StoneColor.Red);
            break;
        case 2:
            Global.firstColor = StoneColor.Green;
            Global.SetRandomSecondColor();
            clScript.SetStoneColor(StoneColor.Green);
            break;
        case 3:
            Global.firstColor = StoneColor.Blue;
            Global.SetRandomSecondColor();
            clScript.SetStoneColor(StoneColor.Blue);
            break;
        case 4:
            Global.firstColor = StoneColor.Yellow;
            Global.SetRandomSecondColor();
            clScript.SetStoneColor(StoneColor.Yellow);
            break;
        case 5:
            Global.endCount = 4;
            break;
        case 6:
            Global.endCount = 6;
            break;
        case 7:
            Global.endCount = 8;
            break;
        case 8:
            Global.endCount = 10;
            break;
        case 9:
            Global.stoneCount = 4;
            break;
        case 10:
            Global.stoneCount = 6;
            break;
        case 11:
            Global.stoneCount = 8;
            break;
        case 12:
            Global.difficultyLevel = DifficultyLevel.Easy;
            break;
        case 13:
            Global.difficultyLevel = DifficultyLevel.Normal;
            break;
        case 14:
            Global.difficultyLevel = DifficultyLevel.Hard;
            break;
        case 15:
            // Back stores settings through Global.SaveGameSetting, then loads the main menu scene;
            // the click sound below still plays.
            Global.SaveGameSetting();
            Application.LoadLevel(ScenesList.MainMenuScene);
            break;
        }

        SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
    }
    
    /// <summary>
    /// Callback from the confirm box: restores the labels, then on OK deletes the save and applies
    /// the stored index. Otherwise ApplySetting rebuilds the highlights from Global, undoing the
    /// press highlight.
    /// </summary>
    public virtual void GetAnswer()
    {
        onShowConfirmBox(false);
        if(confirmBox.okIsLast){
            Global.DeleteSave();
            ApplyButtonPress(confirmBox.arg);
        }
        else
            ApplySetting();
    }
    
    /// <summary>
    /// Turns off highlights for array slots low to high inclusive, skipping slot without and any
    /// empty slot; passing -1 skips none.
    /// </summary>
    public virtual void DeactivateButtons(int low, int high, int without)
    {
        for(int i=low; i<=high; i++){
            if(i == without)
                continue;
            if(buttons[i])
                (buttons[i].GetComponent(typeof(GUIIndexButtonScript)) as GUIIndexButtonScript).SetButtonTexture(false);
        }
    }
}
