/*
 * Draws the match history screen as a vertically scrollable list of stored records. Each record is
 * a panel with country flags, human or computer icons, a row of per-end score cells with a total,
 * and the finish date and time. Awake sizes everything as fractions of the screen and sets up the
 * static background, logo, line and caption. Start fetches the font manager and statistics
 * singletons and reloads the saved records. Update turns drags inside the list into totalShifted,
 * and OnGUI uses that offset to choose which records to draw and where.
 */
using UnityEngine;

[System.Serializable]
public class StatisticsSceneScript : GUIObject 
{
	/// <summary>
	/// Flag textures selected by GetFlagTexture, one for each country except None.
	/// </summary>
	public Texture2D RussianFlagTex;
	public Texture2D CanadaFlagTex;
	public Texture2D ChinaFlagTex;
	public Texture2D DenmarkFlagTex;
	public Texture2D FranceFlagTex;
	public Texture2D GermanyFlagTex;
	public Texture2D JapanFlagTex;
	public Texture2D NorwayFlagTex;
	public Texture2D SwedenFlagTex;
	public Texture2D SwitzerlandFlagTex;
	public Texture2D UKFlagTex;
	public Texture2D USAFlagTex;
	
	public Texture2D backTex;
	public Texture2D logoTex;	
	public Texture2D whiteLineTex;	
	public Texture2D panelTex;	
    public Texture2D panelTexTournament;	
    public Texture2D humanLogoTex;
    public Texture2D computerLogoTex;	
	public Texture2D cellTex;	
	public GameObject caption;

	private Font textFont;
    private Font bigTextFont;
    
    public GUIStyle textStyle;
    
    private float lastTouchY;
    private Rect renderRect;
    private Rect touchRect;
    /// <summary>
    /// Scroll offset in pixels from the top of the list; Update keeps it at zero or above and OnGUI
    /// turns it into a first visible record.
    /// </summary>
    public float totalShifted;
    private bool pressed;
    
    private float elementHeight;
    
    private float offsetX;
    
    private float panelWidth;
    private float panelHeight;

    private float flagWidth;
    private float flagHeight;
    
    private float logoWidth;
    private float logoHeight;
    
    private float cellWidth;
    private float cellHeight;
    private float cellSpace;

    /// <summary>
    /// Seconds left in the easing toward a whole record after release; it counts down from 2 and
    /// easing stops at zero.
    /// </summary>
    private float moveBackTime;
    /// <summary>
    /// Record index to ease toward, rounded from totalShifted when the drag ends.
    /// </summary>
    private int startRecordId;

    private FontManager fm;

    private StatisticManager statistic;

	public override void Awake() 
	{
	    base.Awake();
	
        pressed = false;
        
        // List viewport in GUI coordinates: centred horizontally, 0.82 of the true width wide,
        // starting 0.37 of the height down and 0.625 of it tall.
        renderRect = new Rect(GetX(0.5f) - (GetTrueX(0.82f) / 2), GetY(0.37f), GetTrueX(0.82f), GetY(0.625f));
        // Same area mirrored vertically using GetY(1) as the full height, because
        // Input.mousePosition counts y up from the bottom while GUI rects count it down from the
        // top.
        touchRect = new Rect(renderRect.x, GetY(1) - renderRect.y - renderRect.height, renderRect.width, renderRect.height);
        
        // Row pitch; it is taller than panelHeight (0.15 against 0.127), which leaves a gap
        // between panels.
        elementHeight = GetY(0.15f);
        
        offsetX = GetTrueX(0.05f);
        
        panelWidth = GetTrueX(0.77f);
        panelHeight = GetY(0.127f);
        
        flagWidth = GetTrueX(0.071f);
        flagHeight = GetY(0.032f);
        
        logoWidth = GetTrueX(0.033f);
        logoHeight = GetY(0.024f);
        
        cellWidth = GetTrueX(0.04f);
        cellHeight = GetY(0.035f);
        cellSpace = GetTrueX(0.005f);

        GameObject bottomLayerObject;
        
        bottomLayerObject = CreateObjectWithGUITexture("Back", backTex, 0);
        // Scales the background to the screen width with a 1:2 aspect and centres it vertically;
        // on a 640x960 screen it is 640x1280 with y = -(1280 - 960) / 2 = -160.
        bottomLayerObject.guiTexture.pixelInset = new Rect(0, -(1024 * Screen.width / 512f - Screen.height) / 2, 512 * Screen.width / 512f, 1024 * Screen.width / 512f);

        bottomLayerObject = CreateObjectWithGUITexture("Logo", logoTex, 0.1f);
        // Logo is GetX(0.7) wide with a height of 0.35 of that width.
        bottomLayerObject.guiTexture.pixelInset = new Rect(GetX(0.15f), GetY(0.85f) - (GetX(0.35f))*0.35f, GetX(0.7f), (GetX(0.7f))*0.35f);

        bottomLayerObject = CreateObjectWithGUITexture("Line", whiteLineTex, 0.1f);
        bottomLayerObject.guiTexture.pixelInset = new Rect(GetX(0.5f) - (GetTrueX(0.68f) / 2) + GetTrueX(0.07f), GetY(0.656f), GetTrueX(0.68f), GetY(0.026f));


        CaptionLineScript cap = (CaptionLineScript)caption.GetComponent(typeof(CaptionLineScript)); 
        
        cap.guiRect.y = GetY(0.72f);
        cap.guiRect.x = GetY(0.075f);

        // Caption is configured without its logo, with a smaller stone, a narrower line and its
        // own depth.
        cap.ShowLogo(false);
        cap.stoneOffset = new Vector2(GetTrueX(0.03f), GetY(0.05f));
        cap.SetStoneSize(0.7f);
        cap.SetLineWidth(0.85f);
        cap.SetZLevel(0.2f);       
    }

    public override void Start() 
	{
	    fm = FontManager.GetInstance();
	    statistic = StatisticManager.GetInstance();
	    
	    textFont = fm.GetFont(FontSize.Small);
	    bigTextFont = fm.GetFont(FontSize.Middle);
	    
	    textStyle = new GUIStyle();

        textStyle.font = textFont;
        textStyle.normal.textColor = Color.white;
        textStyle.alignment = TextAnchor.MiddleCenter;
        
        // Reloads from file each time this scene opens, so records saved since startup appear; the
        // StatisticManager singleton must already exist.
        statistic.LoadStatistics();
    }

    public virtual void Update() 
    {
        // Input.anyKey also covers held mouse buttons, so this branch runs for every frame of a
        // drag.
        if (Input.anyKey)
        {
            if (touchRect.Contains(Input.mousePosition))
            {
                // On the first frame of a press the start height is recorded, so the first shift
                // is zero.
                if (!pressed)
                {
                    pressed = true;
                    lastTouchY = Input.mousePosition.y;
                }

                float shift = Input.mousePosition.y - lastTouchY;
                
                // Clamps the move so the offset cannot go above the top of the list.
                if (totalShifted + shift < 0)
                    shift = -totalShifted;
                    
                // A move is applied if it scrolls back, or if it stays within the overflow
                // max(statCount * elementHeight - viewport height, 0); with 10 records at 90 px in
                // a 375 px view the limit is 525. A rejected move leaves lastTouchY unchanged, so
                // the next frame measures from the last accepted point.
                if ((totalShifted + shift >= 0) && ((totalShifted + shift < totalShifted) || (totalShifted + shift <= Mathf.Max(statistic.statCount * elementHeight - renderRect.height, 0))))
                {
                    totalShifted += shift;
                    lastTouchY = Input.mousePosition.y;
                }
            }
        }
        else
        {
            // Release is handled once: the drag ends and easing starts toward the nearest whole
            // record; totalShifted 130 with 90 px rows rounds 1.44 to record 1, at offset 90.
            if (pressed)
            {
                pressed = false;
                lastTouchY = 0;
                
                moveBackTime = 2f;
                startRecordId = (int)Mathf.Round(totalShifted / elementHeight);
            }
            if (moveBackTime > 0)
            {
                float shiftTo;
                
                shiftTo = startRecordId * elementHeight;
                
                // Blends the target offset and the current one with a weight of moveBackTime / 2,
                // which falls from 1 toward 0 as frame time is subtracted.
                totalShifted = GFunc.LerpFloat(shiftTo, totalShifted, moveBackTime / (2));
                moveBackTime -= Time.deltaTime;
            }
        }
    }
    
    /// <summary>
    /// Maps a country to its inspector-assigned flag and returns null for None or any unmapped
    /// value.
    /// </summary>
    public virtual Texture2D GetFlagTexture(TeamCountry forCountry) 
	{
        Texture2D resultTex = null;
        TeamCountry countryCode = forCountry;

        if (countryCode == TeamCountry.Russia)
            resultTex = RussianFlagTex;
        else if (countryCode == TeamCountry.Canada)
            resultTex = CanadaFlagTex;
        else if (countryCode == TeamCountry.China)
            resultTex = ChinaFlagTex;
        else if (countryCode == TeamCountry.Denmark)
            resultTex = DenmarkFlagTex;
        else if (countryCode == TeamCountry.France)
            resultTex = FranceFlagTex;
        else if (countryCode == TeamCountry.Germany)
            resultTex = GermanyFlagTex;
        else if (countryCode == TeamCountry.Japan)
            resultTex = JapanFlagTex;
        else if (countryCode == TeamCountry.Norway)
            resultTex = NorwayFlagTex;
        else if (countryCode == TeamCountry.Sweden)
            resultTex = SwedenFlagTex;
        else if (countryCode == TeamCountry.Switzerland)
            resultTex = SwitzerlandFlagTex;
        else if (countryCode == TeamCountry.UK)
            resultTex = UKFlagTex;
        else if (countryCode == TeamCountry.USA)
            resultTex = USAFlagTex;
        
        return resultTex;
    }
    
    /// <summary>
    /// Draws the cell background and writes the number only when the value is 0 or more, so
    /// negative entries are shown as empty cells. Except for Ko, Zh and Ja, the label rect is 1.3
    /// times as tall from the same top, which moves the centred text down by 0.15 of the cell
    /// height.
    /// </summary>
    public virtual void RenderCell(Rect rect, sbyte value) 
	{
        GUI.DrawTexture(rect, cellTex);
        if (value > -1)
        {
            string text;

            text = value.ToString();

            Vector2 Size = fm.CalcTextSizeWithoutLineSpacing(textStyle.font, text);
            float Add = 1.3f;
            if ((Localization.currentLanguage == Language.Ko) || (Localization.currentLanguage == Language.Zh) || (Localization.currentLanguage == Language.Ja))
                Add = 1f;
            GUI.Label(new Rect(rect.x, rect.y, rect.width, rect.height * Add), text, textStyle);
        }
    }
    
    /// <summary>
    /// Draws one player's row of maxEndCount + 1 score cells, then a wider total cell. The first
    /// player's row sits 0.007 of the height below the panel top and the second player's row 0.047
    /// below it.
    /// </summary>
    public virtual void RenderCells(Vector2 pos, sbyte[] scores, bool firstLine) 
	{
        float cposX;
        float cposY;

        cposX = pos.x + GetTrueX(0.16f);
        cposY = pos.y;
        if (firstLine)
            cposY += GetY(0.007f);
        else
            cposY += GetY(0.047f);

        int total = 0;

        int i;

        int j = Global.maxEndCount + 1;
        for (i = 0; i < j; i++)
        {
            RenderCell(new Rect(cposX + (cellWidth + cellSpace) * i, cposY,
                                cellWidth, cellHeight), scores[i]);
            // Only positive scores are summed, so {1, 0, 2, -1} gives a total of 3.
            if (scores[i] > 0) total += scores[i];
        }
        
        textStyle.normal.textColor = Color.yellow;
        textStyle.font = bigTextFont;
        
        // After the loop, i equals the cell count, so the total cell lands right after the last
        // score cell.
        RenderCell(new Rect(cposX + (cellWidth + cellSpace) * i, cposY,
                                GetTrueX(0.1f), cellHeight), (sbyte)total);

        // Restores the small white style so later cells and labels in the same pass are not drawn
        // in the total's style.
        textStyle.font = textFont;
        textStyle.normal.textColor = Color.white;

    }
    
    /// <summary>
    /// Centres the text horizontally on center.x, with center.y as the top edge of the label.
    /// </summary>
    public virtual void RenderLabel(Vector2 center, string text) 
    {
        Vector2 Size = fm.CalcTextSizeWithoutLineSpacing(textStyle.font, text);
    
        GUI.Label(new Rect(center.x - Size.x*0.5f, center.y, Size.x, Size.y), text, textStyle);
    }

    /// <summary>
    /// Lays out one record panel at pos inside the viewport group. The flags and player icons sit
    /// at the same two heights as the score rows, and tournament games use an alternate panel
    /// texture plus a localized tournament label.
    /// </summary>
    public virtual void RenderStatistic(PlayerStatistic stat, Vector2 pos) 
	{
        Texture2D tmpLogoTex;
        tmpLogoTex = humanLogoTex;
        Texture2D tmpLogo2Tex;
        tmpLogo2Tex = humanLogoTex;

        if (stat.firstType == PlayerType.Computer)
            tmpLogoTex = computerLogoTex;
        if (stat.secondType == PlayerType.Computer)
            tmpLogo2Tex = computerLogoTex;

        if (!stat.isTournamentGame)
            GUI.DrawTexture(new Rect(pos.x, pos.y, panelWidth, panelHeight), panelTex);
        else
        {
            GUI.DrawTexture(new Rect(pos.x, pos.y, panelWidth, panelHeight), panelTexTournament);
            
            RenderLabel(new Vector2(pos.x + GetTrueX(0.18f), pos.y + GetY(0.094f)), Localization.GetInstance().GetText("ChooseComand_Tournament"));
        }

        GUI.DrawTexture(new Rect(pos.x + GetTrueX(0.02f), pos.y + GetY(0.01f), flagWidth, flagHeight), GetFlagTexture(stat.firstCountry));
        GUI.DrawTexture(new Rect(pos.x + GetTrueX(0.02f), pos.y + GetY(0.05f), flagWidth, flagHeight), GetFlagTexture(stat.secondCountry));

        GUI.DrawTexture(new Rect(pos.x + GetTrueX(0.11f), pos.y + GetY(0.015f), logoWidth, logoHeight), tmpLogoTex);
        GUI.DrawTexture(new Rect(pos.x + GetTrueX(0.11f), pos.y + GetY(0.055f), logoWidth, logoHeight), tmpLogo2Tex);

        RenderCells(pos, stat.firstScore, true);
        RenderCells(pos, stat.secondScore, false);

        RenderLabel(new Vector2(pos.x + GetTrueX(0.495f), pos.y + GetY(0.094f)), stat.finishTime.ToString("dd.MM.yyyy"));
        // Uses 12-hour time with an AM/PM marker, except for Ko, Ja and Zh, which use 24-hour
        // time.
        if ((Localization.currentLanguage != Language.Ko) && (Localization.currentLanguage != Language.Ja) && (Localization.currentLanguage != Language.Zh))
            RenderLabel(new Vector2(pos.x + GetTrueX(0.68f), pos.y + GetY(0.094f)), stat.finishTime.ToString("hh:mm tt"));
        else
            RenderLabel(new Vector2(pos.x + GetTrueX(0.68f), pos.y + GetY(0.094f)), stat.finishTime.ToString("HH:mm"));
    }
    
    /// <summary>
    /// Draws only the visible records. With totalShifted 130, 90 px rows and a 375 px view, firstId
    /// is 1, offsetY is 90 - 130 = -40, and lastId is floor(1 + 4.17) = 5 (capped at statCount -
    /// 1), so records 1 to 5 are drawn at y -40, 50, 140, 230 and 320. The group clips the drawing
    /// to renderRect and makes positions relative to it.
    /// </summary>
    public virtual void OnGUI() 
	{
        if (statistic.statCount > 0)
        {
            int firstId = (int)(totalShifted / elementHeight);
            int lastId = (int)Mathf.Min(firstId + (renderRect.height / elementHeight), statistic.statCount - 1);

            float offsetY = firstId * elementHeight - totalShifted;

            GUI.BeginGroup(renderRect);

            int i;
            int j = 0;
            for (i = firstId; i <= lastId; i++)
            {
                RenderStatistic(statistic.stats[i], new Vector2(offsetX, offsetY + j * elementHeight));
                j++;
            }

            GUI.EndGroup();
        }
    }
}
