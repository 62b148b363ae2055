using UnityEngine; 
using System; 

/// <summary>
/// Player strip with flags, scores, end number, turn marker and a row of stone icons for each
/// player.
/// </summary>
[System.Serializable]
public class InterfacePlayerInfo : GUIObject
{
	
	// Контейнер
	public GameObject mainPanel = null;
	
	// Логотип первого игрока
	public GameObject firstPlayerLogo = null;
	
	// Логотип второго игрока
	public GameObject secondPlayerLogo = null;
	
	// Фон первого игрока
	public GameObject firstPlayerBack = null;
	
	// Фон второго игрока
	public GameObject secondPlayerBack = null;
	
	// Текст счёта первого игрока
	public TextMesh firstPlayerText = null;
	
	// Текст счёта второго игрока
	public TextMesh secondPlayerText = null;
	
	// Текст конца
	public TextMesh endText = null;
	
	// Текст метки хода
	public GameObject turnLabel = null;
	
	// Текстура жёлтого камня
	public Texture2D yellowTex = null;
	
	// Текстура активного жёлтого камня
	public Texture2D yellowActiveTex = null;
	
	// Текстура зелёного камня
	public Texture2D greenTex = null;
	
	// Текстура активного зелёного камня
	public Texture2D greenActiveTex = null;
	
	// Текстура синего камня
	public Texture2D blueTex = null;
	
	// Текстура активного синего камня
	public Texture2D blueActiveTex = null;
	
	// Текстура красного камня
	public Texture2D redTex = null;
	
	// Текстура активного красного камня
	public Texture2D redActiveTex = null;
	
	// Цвет камня первого игрока
	private StoneColor firstColor = StoneColor.Yellow;
	
	// Цвет камня второго игрока
	private StoneColor secondColor = StoneColor.Green;
	
	// Количество камней первого игрока для показа
	private int firstPlayerStoneCount = 0;
	
	// Количество камней второго игрока для показа
	private int secondPlayerStoneCount = 0;
	
	// Трансформ объекта для создания новых объектов
	private Transform thisTransform = null;
	
	// Полное количество камней
	private int totalStoneCount = 0;
	
	// Количество камней, которые принадлежат одному игроку
	private int playerStoneCount = 0;
	
	// Объекты с камнями
	private GameObject[] stones = null;
	
	// Для какого игрока каждый камень отмечен как активный
	private int[] firstStones = null;
	
	// Для какого игрока каждый камень отмечен как активный
	private int[] secondStones = null;
	
	// Выбранный шрифт
	private Font textFont = null;
	
	
	/// <summary>
	/// Устанавливает видимоссть интерфейса.
	/// </summary>
	/// <param name="visible"><c>true</c> если должен быть виден; в противном случае, <c>false</c>.</param>
	public override void SetGUIVisible(bool visible)
	{
		
		// Turning visibility back on restores the stones from the stored counts rather than
		// enabling all of them.
		base.SetGUIVisible(visible);
		
		firstPlayerText.renderer.enabled = visible;
	 	secondPlayerText.renderer.enabled = visible;
		endText.renderer.enabled = visible;
		
		
		if (!visible) {
			
			for (int i = 0; i < totalStoneCount; i++) {
				
				stones[i].guiTexture.enabled = false;
				
			}
			
		}
		else {
			
			// Stones 0..playerStoneCount-1 are the first player's row.
			for (int i = 0; i < playerStoneCount; i++) {
				
				if (i < firstPlayerStoneCount) {
					
					stones[i].guiTexture.enabled = true;
					
				}
				else {
					
					stones[i].guiTexture.enabled = false;
					
				}
				
			}
			
			// secondPlayerStoneCount is stored already offset by playerStoneCount, so it is
			// compared against the absolute index. With 8 stones per player and 3 left, the value
			// is 11 and stones 8..10 are shown.
			for (int i = playerStoneCount; i < totalStoneCount; i++) {
				
				if (i < secondPlayerStoneCount) {
					
					stones[i].guiTexture.enabled = true;
					
				}
				else {
					
					stones[i].guiTexture.enabled = false;
					
				}
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Устанавливает счёт.
	/// </summary>
	/// <param name="score">Счёт.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого.</param>
	public virtual void SetScore(int score, bool forFirst)
	{
		
		Rect backRect = new Rect();
		Vector2 textSize = new Vector2();
		
		if (forFirst)
		{
			
			firstPlayerText.text = score.ToString();
			
			backRect = firstPlayerBack.guiTexture.pixelInset;
			
			firstPlayerText.transform.position = TextCamera.getWorldVector3(
				backRect.x + backRect.width / 2.0f,
				backRect.y + backRect.height / 2.0f);
			
		}
		else
		{
			
			secondPlayerText.text = score.ToString();
			
			backRect = secondPlayerBack.guiTexture.pixelInset;
			
			secondPlayerText.transform.position = TextCamera.getWorldVector3(
				backRect.x + backRect.width / 2.0f,
				backRect.y + backRect.height / 2.0f);
			
		}
		
	}
	
	
	/// <summary>
	/// Устанавливает конец.
	/// </summary>
	/// <param name="end">Конец.</param>
	public virtual void SetEnd(int end)
	{
		
		// Ends of zero or less keep the previous text, but the text is still repositioned.
		if (end > 0) endText.text = Localization.GetInstance().GetText("Game_PlayerPanelEnd") + " " + end.ToString();
		
		Vector2 textSize = FontManager.GetInstance().CalcTextSizeWithoutLineSpacing(
			textFont,
			endText.guiText.text);
		
		// With guiRect.width 100 and a text width of 20, the offset x is 100*0.3 - 10 = 20 past
		// guiRect.x.
		endText.guiText.pixelOffset = new Vector2(
			guiRect.x + guiRect.width * 0.3f - textSize.x * 0.5f,
			guiRect.y + guiRect.width * 0.04f + textSize.y);
		
		endText.transform.position = TextCamera.getWorldVector3(
			guiRect.x + guiRect.width * 0.3f,
			guiRect.y + guiRect.width * 0.1f);
		
	}
	
	
	/// <summary>
	/// Устанавливает метку 
	/// хода.
	/// </summary>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого.</param>
	public virtual void SetTurnLabel(bool forFirst)
	{
		
		// Moves only the marker's y coordinate. 0.67 of the strip height lines up with the first
		// player's row and 0.35 with the second.
		if (forFirst) {
			
			float pixelInsetY = guiRect.y + guiRect.height * 0.67f;
			Rect rect = turnLabel.guiTexture.pixelInset;
			rect.y = pixelInsetY;
			turnLabel.guiTexture.pixelInset = rect;
			
		}
		else {
			
			float pixelInsetY = guiRect.y + guiRect.height * 0.35f;
			Rect rect = turnLabel.guiTexture.pixelInset;
			rect.y = pixelInsetY;
			turnLabel.guiTexture.pixelInset = rect;
			
		}
		
	}
	
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	public override void Start()
	{
		
		base.Start();
		
		// Устанавливаем прямоугольник gui
		guiRect = new Rect(GetX(0.02f) + GetTrueX(0.207f), GetY(0.898f), GetTrueX(0.169f), GetY(0.088f));
		
		// Both rows live in one array: the first player's stones first, then the second player's.
		totalStoneCount = Global.stoneCount * 2;
		playerStoneCount = Global.stoneCount;
		
		stones = new GameObject[totalStoneCount];
		
		thisTransform = transform;
		
		// All static elements get the same z as the stones. Changing it may change which element
		// draws on top.
		var z = 0.1f;
		
		Vector3 position = firstPlayerLogo.transform.position;
		position.z = z;
		firstPlayerLogo.transform.position = position;
		
		position = secondPlayerLogo.transform.position;
		position.z = z;
		secondPlayerLogo.transform.position = position;
		
		position = firstPlayerBack.transform.position;
		position.z = z;
		firstPlayerBack.transform.position = position;
		
		position = secondPlayerBack.transform.position;
		position.z = z;
		secondPlayerBack.transform.position = position;
		
		position = turnLabel.transform.position;
		position.z = z;
		turnLabel.transform.position = position;
		
		mainPanel.guiTexture.pixelInset = guiRect;
		
		textFont = FontManager.GetInstance().GetFont(FontSize.Small);
		
		firstPlayerText.guiText.font = textFont;
		secondPlayerText.guiText.font = textFont;
		endText.guiText.font = textFont;
		
		if (Localization.currentLanguage == Language.Ja) endText.characterSize = 0.03f;
		
		firstPlayerLogo.guiTexture.pixelInset = new Rect(
			guiRect.x + guiRect.width * 0.07f,
			guiRect.y + guiRect.height * 0.65f, 
			GetTrueX(0.057f),
			GetY(0.026f));
		
		secondPlayerLogo.guiTexture.pixelInset = new Rect(
			guiRect.x + guiRect.width * 0.07f,
			guiRect.y + guiRect.height * 0.33f, 
			GetTrueX(0.057f),
			GetY(0.026f));
		
		firstPlayerBack.guiTexture.pixelInset = new Rect(
			guiRect.x + guiRect.width * 0.45f,
			guiRect.y + guiRect.height * 0.65f, 
			guiRect.width * 0.28f,
			guiRect.height * 0.28f);
		
		secondPlayerBack.guiTexture.pixelInset = new Rect(
			guiRect.x + guiRect.width * 0.45f,
			guiRect.y + guiRect.height * 0.33f, 
			guiRect.width * 0.28f,
			guiRect.height * 0.28f);
		
		turnLabel.guiTexture.pixelInset = new Rect(
			guiRect.x + guiRect.width * 0.8f,
			guiRect.y + guiRect.height * 0.35f, 
			GetTrueX(0.029f),
			GetY(0.021f));
		
		float stoneWidth = GetTrueX(0.05f);
		
		float stoneHeight = GetY(0.033f);
		
		GameObject stone = null;
		
		// First, every stone is placed in the upper row, each stepping 0.9 of a stone width so
		// neighbours overlap slightly.
		for (int i = 0; i < totalStoneCount; i++) {
			
			stone = CreateStone("Stone" + i);
			
			stone.guiTexture.pixelInset = new Rect(
				guiRect.x + guiRect.width + stoneWidth * 0.9f * i,
				guiRect.y + guiRect.height * 0.6f,
				stoneWidth, stoneHeight);
			
			stones[i] = stone;
			
		}
		
		// Then the second half is moved into the lower row, with the index rebased to restart at
		// the left.
		for (int i = playerStoneCount; i < totalStoneCount; i++) {
			
			stones[i].guiTexture.pixelInset = new Rect(
				guiRect.x + guiRect.width + stoneWidth * 0.9f * (i - playerStoneCount),
				guiRect.y + guiRect.height * 0.28f,
				stoneWidth, stoneHeight);
			
		}
		
		// Both counts start at zero, so SetGUIVisible(true) shows no stones until ShowStones is
		// called.
		firstPlayerStoneCount = 0;
		secondPlayerStoneCount = 0;
		
	}
	
	
	/// <summary>
	/// Активировать камень.
	/// </summary>
	/// <param name="forFirst">Если установлено в <c>true</c>, для первого игрока.</param>
	/// <param name="stoneId">Номер камня.</param>
	public virtual void ActivateStone(bool forFirst, int stoneId)
	{
		
		// stoneId is 1-based, from 1 to playerStoneCount; anything else is ignored.
		if (stoneId < 1 || stoneId > playerStoneCount) return;
		
		Texture2D choice = null;
		
		StoneColor color;
		if (forFirst) color = firstColor;
		else color = secondColor;
		
		if (color == StoneColor.Yellow) choice = yellowActiveTex;
		else if (color == StoneColor.Green) choice = greenActiveTex;
		else if (color == StoneColor.Blue) choice = blueActiveTex;
		else if (color == StoneColor.Red) choice = redActiveTex;
		
		// For the second player with 8 stones per player, stone 1 maps to index 8.
		int index = 0 + stoneId - 1;
		if (!forFirst) index = playerStoneCount + stoneId - 1;
		
		// An unrecognised colour leaves the current texture in place.
		if (choice != null) stones[index].guiTexture.texture = choice;
		
	}
	
	
	/// <summary>
	/// Показыть камни.
	/// </summary>
	/// <param name="count">Количество.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого игрока.</param>
	public virtual void ShowStones(int count, bool forFirst)
	{
		
		// While the strip is hidden only the stored count is updated; SetGUIVisible(true) shows it.
		if (count < 0 || count > playerStoneCount) return;
		
		int startIndex = 0;
		int endIndex = playerStoneCount;
		int normCount = count;
		
		if (!forFirst)
		{
			
			startIndex = playerStoneCount;
			endIndex = totalStoneCount;
			normCount = playerStoneCount + count;
			
			secondPlayerStoneCount = normCount;
			
		}
		else
		{
			
			firstPlayerStoneCount = count;
			
		}
		
		for (int i = startIndex; i < endIndex; i++)
		{
			
			if (i < normCount && isVisible)
			{
				
				stones[i].guiTexture.enabled = true;
				
			}
			else
			{
				
				stones[i].guiTexture.enabled = false;
				
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Устанавливает цвет камня.
	/// </summary>
	/// <param name="color">Цвет камня.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого игрока.</param>
	public virtual void SetStoneColor(StoneColor color, bool forFirst)
	{
		
		if (color == StoneColor.None) return;
		
		int startIndex = 0;
		int endIndex = playerStoneCount;
		
		if (!forFirst)
		{
			
			startIndex = playerStoneCount;
			endIndex = totalStoneCount;
			
			secondColor = color;
			
		}
		else
		{
			
			firstColor = color;
			
		}
		
		Texture2D choice = null;
		
		// Any other colour gives a null choice, which clears the stones' textures. None returns
		// early above.
		if (color == StoneColor.Yellow) choice = yellowTex;
		else if (color == StoneColor.Green) choice = greenTex;
		else if (color == StoneColor.Blue) choice = blueTex;
		else if (color == StoneColor.Red) choice = redTex;
		
		for (int i = startIndex; i < endIndex; i++) {
			
			stones[i].guiTexture.texture = choice;
			
		}
		
	}
	
	
	/// <summary>
	/// Создаёт камень.
	/// </summary>
	/// <returns>Камень</returns>
	/// <param name="objectName">Имя объекта.</param>
	public virtual GameObject CreateStone(string objectName)
	{
		
		GameObject newObject = new GameObject();
		
		newObject.name = objectName;
		newObject.transform.parent = thisTransform;
		// A zero scale keeps a GUITexture's size from its pixel inset alone.
		newObject.transform.localScale = new Vector3(0,0,0);
		
		newObject.AddComponent(typeof(GUITexture));
		
		newObject.guiTexture.texture = yellowTex;
		
		return newObject;
		
	}
	
	
	/// <summary>
	/// Устанавливает флаг.
	/// </summary>
	/// <param name="flagTexture">Текстура флага.</param>
	/// <param name="forFirst">Если установлено в <c>true</c> для первого игрока.</param>
	public virtual void SetFlag(Texture2D flagTexture, bool forFirst)
	{
		
		if (forFirst) firstPlayerLogo.guiTexture.texture = flagTexture;
		else secondPlayerLogo.guiTexture.texture = flagTexture;
		
	}
	
}
