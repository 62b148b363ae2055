/*
 * Builds and runs a sliding statistics panel that shows each player's score per end in two rows of
 * cells, each row ending in a wider total cell. Awake lays everything out once: the panel
 * rectangle, the caption line, the logos, the turn label and (Global.maxEndCount + 2) * 2 cells
 * with matching text objects. The first half of the arrays is the first player's row and the
 * second half is the second player's. ShowGUI and HideGUI only set slide endpoints and duration,
 * and Update performs the slide; Update also dismisses the panel on input. SetScore, ShowCell and
 * SetTurnLabel fill in the grid that Awake built.
 */
using UnityEngine; 
using System; 

[System.Serializable]
public class InterfaceStatisticMenu : GUIObject
{
	
	// Контейнер
	public GameObject mainPanel = null;
	
	// Линия с заголовками
	public GameObject captionLine = null;
	
	// Логотип первого игрока
	public GameObject firstPlayerLogo = null;
	
	// Логотип второго игрока
	public GameObject secondPlayerLogo = null;
	
	// Подпись, отображающая кто ходил последним
	public GameObject turnLabel = null;
	
	// Текстура клетки
	public Texture2D cellTexture = null;
	
	// Начальное положение первой клетки
	private float startCellX = 0.3f;
	
	// Шрифт
	private Font textFont = null;
	
	// Количество клеток
	private int cellCount = 0;
	
	// Объекты клеток
	private GameObject[] cells = null;
	
	// Объекты текста клеток
	private GameObject[] cellTexts = null;
	
	
	/// <summary>
	/// Показать GUI.
	/// </summary>
	public override void ShowGUI()
	{
		
		base.ShowGUI();
		
		// After the base call, the slide parameters are set so that Update brings the panel in
		// from x = -1.2 to x = 0 at height 0.39 over half a second.
		moveTime = 0.5f;
		
		moveStartPosition = new Vector3(-1.2f, 0.39f, 0);
		moveEndPosition = new Vector3(0, 0.39f, 0);
		
	}
	
	
	/// <summary>
	/// Скрыть GUI.
	/// </summary>
	public override void HideGUI()
	{
		
		base.HideGUI();
		
		// Closing the statistics also asks for a rating when the game is not yet rated and
		// Global.needShowRateDialogCount is positive; this method never changes that counter.
		if (!Global.isGameRated && Global.needShowRateDialogCount > 0) PluginMessageReciever.askUserAboutRateGame();
		
		moveTime = 0.5f;
		
		// Hiding continues the motion to the right, from 0 to 1.2, rather than going back the way
		// it came.
		moveStartPosition = new Vector3(0, 0.39f, 0);
		moveEndPosition = new Vector3(1.2f, 0.39f, 0);
		
	}
	
	
	/// <summary>
	/// Устанавливает видимость GUI интерфейса.
	/// </summary>
	/// <param name="visible">Если <c>true</c> установить видимым; в противном случае, <c>false</c>.</param>
	public override void SetGUIVisible(bool visible)
	{
		
		// The base method is not called, so only the flag changes and this method switches no
		// textures or texts on or off.
		isVisible = visible;
		
	}
	
	
	/// <summary>
	/// Обновляет интерфейс.
	/// </summary>
	public virtual void Update()
	{
		
		// Any key or mouse button dismisses the panel, but only while it is shown and no slide is
		// running, so a press during the slide-in is ignored.
		if (Input.anyKey && showing && currentAction == GUIAction.None) {
			
			SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
			HideGUI();
			
		}
		
		
		if (currentAction != GUIAction.None && moveTransform != null) {
			
			// When the time is used up, the panel snaps to the exact end point and the action is
			// cleared, so interpolation never leaves the panel short of it.
			if (pastTime >= moveTime) {
				
				moveTransform.position = moveEndPosition;
				
				currentAction = GUIAction.None;
				
			}
			else {
				
				float currentPositionValue = 0.0f;
				
				// Progress is the elapsed fraction of the slide; for example, moveTime 0.5 and
				// pastTime 0.2 put the panel 40% of the way from start to end.
				if (moveTime > 0) currentPositionValue = pastTime / moveTime;
				else currentPositionValue = 1.0f;
				
				moveTransform.position = Vector3.Lerp(
					moveStartPosition,
					moveEndPosition,
					currentPositionValue);
				
				// Time is advanced after the position is set, so a slide whose pastTime starts at
				// zero draws its first frame exactly at moveStartPosition.
				pastTime += Time.deltaTime;
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Создать клетку.
	/// </summary>
	/// <returns>Клетка.</returns>
	/// <param name="objectName">Имя объекта.</param>
	public virtual GameObject CreateCell(string objectName)
	{
		
		GameObject newObject = new GameObject();
		
		newObject.name = objectName;
		// The cell shares mainPanel's layer and parent so that it moves with the panel. Its zero
		// scale means the GUITexture is sized purely by its pixelInset.
		newObject.layer = mainPanel.layer;
		newObject.transform.parent = mainPanel.transform;
		newObject.transform.localScale = new Vector3(0,0,0);
		Vector3 localPosition = newObject.transform.localPosition;
		// Cells sit at z 0.1 and texts at 0.2, so the numbers are drawn in front of their cells.
		localPosition.z = 0.1f;
		newObject.transform.localPosition = localPosition;
		
		newObject.AddComponent(typeof(GUITexture));
		
		newObject.guiTexture.texture = cellTexture;
		
		return newObject;
		
	}
	
	
	/// <summary>
	/// Создать текст для клетки.
	/// </summary>
	/// <returns>Текст для клеток.</returns>
	/// <param name="objectName">Имя объекта.</param>
	public virtual GameObject CreateCellText(string objectName)
	{
		
		GameObject newObject = new GameObject();
		
		newObject.name = objectName;
		newObject.transform.parent = mainPanel.transform;
		newObject.transform.localScale = new Vector3(0,0,0);
		Vector3 localPosition = newObject.transform.localPosition;
		localPosition.z = 0.2f;
		newObject.transform.localPosition = localPosition;
		
		newObject.AddComponent(typeof(GUIText));
		
		// This uses textFont, which Awake loads before it creates any cell text.
		newObject.guiText.font = textFont;
		
		return newObject;
		
	}
	
	
	/// <summary>
	/// Устанавливает счёт.
	/// </summary>
	/// <param name="score">Счёт.</param>
	/// <param name="end">Номер конца.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого игрока.</param>
	public virtual void SetScore(int score, int end, bool forFirst)
	{
		
		// если счёт отрицательный или конец вне диапазона, то выходим
		if (score < 0) return;
		// Each player owns cellCount / 2 slots, so end runs from 1 to Global.maxEndCount + 2. For
		// example, maxEndCount 8 gives 20 cells; end 3 for the second player maps to index 10 + 3
		// - 1 = 12.
		if (end <= 0 || end > cellCount / 2) return;
		
		int index;
		
		if (forFirst) index = end - 1;
		else index = cellCount / 2 + end - 1;
		
		cellTexts[index].guiText.text = score.ToString();
		
		Rect rect = cells[index].guiTexture.pixelInset;
		Vector2 textSize = new Vector2();
		
		textSize = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(
				cellTexts[index].guiText.font,
				score.ToString());
		
		// Centres the number in its cell. The x offset is the cell centre minus half the text
		// width, and the y offset is the cell centre plus half the text height, which suits text
		// hanging down from its offset point.
		cellTexts[index].guiText.pixelOffset = new Vector2(
				rect.x + rect.width * 0.5f - textSize.x * 0.5f,
				rect.y + rect.height * 0.5f + textSize.y * 0.5f);
		
	}
	
	
	/// <summary>
	/// Очистить панель.
	/// </summary>
	public virtual void	 ClearPanel()
	{
		
		// Empties every GUIText under this object, including the total cells. The cell textures
		// keep their current state.
		Component[] textComponents = this.gameObject.GetComponentsInChildren(typeof(GUIText));
		
		foreach (GUIText t in textComponents)
		{
			
			t.text = string.Empty;
			
		}
		
	}
	
	
	/// <summary>
	/// Устанавливает метку 
	/// хода.
	/// </summary>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого.</param>
	public virtual void SetTurnLabel(bool forFirst)
	{
		
		if (forFirst) {
			
			// Both rows are measured down from guiRect.y, 0.11 for the first and 0.155 for the
			// second; Awake places the label at the second position.
			float pixelInsetY = guiRect.y - GetY(0.11f);
			Rect rect = turnLabel.guiTexture.pixelInset;
			rect.y = pixelInsetY;
			turnLabel.guiTexture.pixelInset = rect;
			
		}
		else {
			
			float pixelInsetY = guiRect.y - GetY(0.155f);
			Rect rect = turnLabel.guiTexture.pixelInset;
			rect.y = pixelInsetY;
			turnLabel.guiTexture.pixelInset = rect;
			
		}
		
	}
	
	
	/// <summary>
	/// Показать указанное количество клеток для указанного игрока
	/// </summary>
	/// <param name="count">Количество клеток.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого игрока.</param>
	public virtual void ShowCell(int count, bool forFirst)
	{
		
		int targetCount = cellCount / 2;
		
		// Only the per-end cells are switched. With 10 slots per row, count may be 0 to 8 and
		// indices 0 to 7 (or 10 to 17) are touched, while the last two slots of each row,
		// including the total cell, are left alone.
		if (count < 0 || count > targetCount - 2) return;
		
		int startIndex = 0;
		int endIndex = targetCount - 2;
		int normCount = count;
		
		if (!forFirst)
		{
			
			startIndex = targetCount;
			endIndex = cellCount - 2;
			normCount = targetCount + count;
			
		}
		
		for (int i = startIndex; i < endIndex; i++)
		{
			
			if (i < normCount)
			{
				
				cells[i].guiTexture.enabled = true;
				
			}
			else
			{
				
				cells[i].guiTexture.enabled = false;
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake()
	{
		
		base.Awake();
		
		guiRect = new Rect(GetX(0.5f) - GetTrueX(0.768f) / 2.0f, GetY(0), GetTrueX(0.768f), GetY(0.125f));
		
		textFont = FontManager.GetInstance().GetFont(FontSize.Small);
		
		// The panel waits at local position (1, 1) until ShowGUI starts a slide.
		startPosition = new Vector3(1,1,0);
		
		moveTransform = transform;
		
		moveTransform.localPosition = startPosition;
		
		// Each row has maxEndCount end cells plus two extra slots, the last of which becomes the
		// wide total cell.
		cellCount = (Global.maxEndCount + 2) * 2;
		
		cells = new GameObject[cellCount];
		cellTexts = new GameObject[cellCount];
		
		int targetCount = cellCount / 2;
		
		currentAction = GUIAction.None;
		showing = false;
		
		float captionY = guiRect.y - guiRect.height;
		
		// The background is placed one panel height below guiRect.y, with a small extra margin, so
		// that it sits under the caption line.
		mainPanel.guiTexture.pixelInset = new Rect(
			GetX(0.5f) - guiRect.width / 2.0f,
			captionY - GetY(0.042f),
			guiRect.width,
			guiRect.height);
		
		// captionLine must carry a CaptionLineScript; otherwise the cast yields null and the next
		// line throws.
		CaptionLineScript captionLineScript = captionLine.GetComponent(typeof(CaptionLineScript)) as CaptionLineScript;
		captionLineScript.guiRect.x = guiRect.x;
		captionLineScript.guiRect.y = guiRect.y - GetY(0.005f);
		captionLineScript.stoneOffset = new Vector2(GetTrueX(0.03f), GetY(0.05f));
		captionLineScript.SetStoneSize(0.7f);
		captionLineScript.logoOffset.x = GetTrueX(0.39f);
		captionLineScript.SetLineWidth(0.75f);
		captionLineScript.SetZLevel(0.2f);
		
		firstPlayerLogo.guiTexture.pixelInset = new Rect(
			guiRect.x + GetTrueX(0.01f),
			guiRect.y - GetY(0.12f), 
			GetTrueX(0.071f),
			GetY(0.032f));
		
		secondPlayerLogo.guiTexture.pixelInset = new Rect(
			guiRect.x + GetTrueX(0.01f),
			guiRect.y - GetY(0.16f), 
			GetTrueX(0.071f),
			GetY(0.032f));
		
		turnLabel.guiTexture.pixelInset = new Rect(
			guiRect.x + GetTrueX(0.071f) + GetTrueX(0.02f),
			guiRect.y - GetY(0.155f), 
			GetTrueX(0.029f),
			GetY(0.021f));
		
		float zLevel = 0.1f;
		
		Vector3 localPosition = firstPlayerLogo.transform.localPosition;
		localPosition.z = zLevel;
		firstPlayerLogo.transform.localPosition = localPosition;
		
		localPosition = secondPlayerLogo.transform.localPosition;
		localPosition.z = zLevel;
		secondPlayerLogo.transform.localPosition = localPosition;
		
		localPosition = turnLabel.transform.localPosition;
		localPosition.z = zLevel;
		turnLabel.transform.localPosition = localPosition;
		
		
		// Создаём клетки и текст клеток
		
		GameObject newCell = null;
		GameObject newCellText = null;
		
		// The first cell starts after the logo width (0.071), the turn label width (0.029) and a
		// 0.03 gap, so the grid lines up to the right of both.
		float startCellX = guiRect.x + GetTrueX(0.071f) + GetTrueX(0.029f) + GetTrueX(0.03f);
		float cellWidth = GetTrueX(0.042f);
		float cellXDifference = GetTrueX(0.005f);
		float cellHeight = guiRect.height * 0.28f;
		
		float startCellFirstY = guiRect.y - GetY(0.118f);
		
		// Every cell is first placed on the first-row y. The loop below then moves the second half
		// down to the second row and restarts x from the left.
		for (int i = 0; i < cellCount; i++) {
			
			newCell = CreateCell("Cell" + i);
			newCell.guiTexture.pixelInset = new Rect(
				startCellX + (cellWidth + cellXDifference) * i,
				startCellFirstY,
				cellWidth,
				cellHeight);
			
			cells[i] = newCell;
			
			
			newCellText = CreateCellText("CellText" + i);
			
			cellTexts[i] = newCellText;
			
		}
		
		float startCellSecondY = guiRect.y - GetY(0.16f);
		
		for (int i = targetCount; i < cellCount; i++) {
			
			cells[i].guiTexture.pixelInset = new Rect(
				startCellX + (cellWidth + cellXDifference) * (i - targetCount),
				startCellSecondY,
				cellWidth,
				cellHeight);
			
		}
		
		// Установка конца клетки для суммы
		
		float statisticCellWidth = GetTrueX(0.1f);
		
		// The last cell of each row is widened to 0.1, more than twice a normal 0.042 cell, so
		// that it can hold the sum.
		Rect rect = cells[targetCount - 1].guiTexture.pixelInset;
		rect.width = statisticCellWidth;
		cells[targetCount - 1].guiTexture.pixelInset = rect;
		
		float statisticSecondCellWidth = GetTrueX(0.1f);
		
		Rect secondRect = cells[cellCount - 1].guiTexture.pixelInset;
		secondRect.width = statisticSecondCellWidth;
		cells[cellCount - 1].guiTexture.pixelInset = secondRect;
		
		// The colour is set on the text itself, not on the font material that all cells share.
		cellTexts[targetCount - 1].guiText.color = Color.yellow;
		cellTexts[cellCount - 1].guiText.color = Color.yellow;
		
		// The initial number of visible cells follows Global.endCount. A count outside ShowCell's
		// range leaves every cell enabled, as it was created.
		ShowCell(Global.endCount, true);
		ShowCell(Global.endCount, false);
		
	}
	
	
	/// <summary>
	/// Устанавливает флаг.
	/// </summary>
	/// <param name="flagTexture">Текстура флага.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого игрока.</param>
	public virtual void SetFlag(Texture2D flagTexture, bool forFirst)
	{
		
		// Only the texture is swapped; the logo's size and place stay as Awake set them.
		if (forFirst) firstPlayerLogo.guiTexture.texture = flagTexture;
		else secondPlayerLogo.guiTexture.texture = flagTexture;
		
	}
	
}
