using UnityEngine; 
using System;

/// <summary>
/// Bottom help panel that slides between y = -panelHeight (hidden) and y = 0 (shown) and shows one
/// localized hint for the current tutorial phase.
/// </summary>
[System.Serializable]
public class HelpPanelScript  : GUIObject
{
	
	// Параметры для объекта, определяемые несколько раз
	
	
	// Верхняя текстура фона
	public Texture2D topTex = null;
	
	// Центральная текстура фона
	public Texture2D centerTex = null;
	
	/// <summary>
	/// Panel height in screen fractions; SetHeight keeps it non-negative, and the hidden position
	/// and slide distance both derive from it.
	/// </summary>
	public float panelHeight = 0;
	
	// Верхней части фона
	private GameObject backTop = null;
	
	// Центральная часть фона
	private GameObject backCenter = null;
	
	// Текст подсказки
	private GameObject panelText = null;

	
	// Размер верхней части фона
	// Высота остальной части фона, рассчитывается
	private float topHeight = 0.021f;
	
	// Шрифт текста
	private Font textFont = null;
	
	// Время анимации показа
	private float showTime = 0;
	
	// Текущее время анимации показа
	private float currentShowTime = 0;
	
	// Действие
	private PanelAction action = PanelAction.None;
	
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	public override void Start ()
	{
		
		base.Start();
		
		action = PanelAction.None;
		
		textFont = FontManager.GetInstance().GetFont(FontSize.Big);
		
		// The background parts must exist before SetHeight, which writes their pixel insets.
		backTop = CreateObjectWithGUITexture("Top", topTex, 0.1f);
		
		backCenter = CreateObjectWithGUITexture("Center", centerTex, 0.1f);
		
		panelText = TextCamera.createTextObject(
			string.Empty, 
			new Vector2(0,0), 
			0.1f, 
			Color.white, 
			TextAnchor.MiddleCenter, 
			TextAlignment.Center);
		
		panelText.transform.parent = transform;
		panelText.name = "HelpText";
		
		// With topHeight 0.021, a height of 0.07 leaves 0.049 for the centre part under the top
		// strip.
		SetHeight(0.07f);
		
		
		// Делаем панель скрытой
		
		float hiddenPosition = -panelHeight;
		
		// Moving the transform by the full panel height puts the panel just below the screen edge,
		// so the first ShowPanel starts from the hidden position.
		Vector3 panelPosition = gameObject.transform.position;
		panelPosition.y = hiddenPosition;
		gameObject.transform.position = panelPosition;
		
	}
	
	
	/// <summary>
	/// Sets the height.
	/// </summary>
	/// <param name="value">Value.</param>
	public virtual void SetHeight(float value)
	{
		
		// Negative heights are ignored and the previous height stays.
		if (value >= 0) {
			
			panelHeight = value;
			
			SetGuiRect(new Rect(0.5f, 0, 0.647f, panelHeight));
			
			// Shifts left by half the width so the 0.647-wide panel is centred on x = 0.5.
			guiRect.x = guiRect.x - GetTrueX(0.647f) / 2.0f;
			
			backTop.guiTexture.pixelInset = new Rect(
				guiRect.x,
				GetY(panelHeight - topHeight),
				guiRect.width,
				GetY(topHeight));
			
			backCenter.guiTexture.pixelInset = new Rect(
				guiRect.x, 
				0, 
				guiRect.width,
				GetY(panelHeight - topHeight)); 
			
		}
		
	}
	
	
	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="text">Text.</param>
	public virtual void SetText(string text)
	{
		
		// The text is recentred on every call, so it follows the current panel height.
		panelText.transform.position = TextCamera.getWorldVector3(GetX(0.5f), GetY(panelHeight) / 2.0f);
		TextMesh currentText = panelText.GetComponent(typeof(TextMesh)) as TextMesh;
		currentText.text = text;
		
	}
	
	
	/// <summary>
	/// Показать панель.
	/// </summary>
	/// <param name="time">Время.</param>
	public virtual void ShowPanel(float time)
	{
		
		// Requests made while an animation is still running are dropped, not queued.
		if (time >= 0 && action == PanelAction.None) {
			
			showTime = time;
			currentShowTime = 0;
			
			action = PanelAction.Show;
			
		}
		
	}
	
	
	/// <summary>
	/// Скрыть панель.
	/// </summary>
	/// <param name="time">Время.</param>
	public virtual void HidePanel(float time)
	{
		
		if (time >= 0 && action == PanelAction.None) {
			
			showTime = time;
			currentShowTime = 0;
			
			action = PanelAction.Hide;
			
		}
		
	}
	
	
	/// <summary>
	/// Устанавливает текст подсказки для фазы обучения.
	/// </summary>
	/// <param name="helpPhase">Фаза обучения.</param>
	public virtual void SetTextForHelpPhase(HelpPhase helpPhase)
	{
		
		string textKey = string.Empty;
		int phase = (int)helpPhase;
		
		// The ranges are checked on the raw enum numbers, so renumbering HelpPhase changes which
		// hint each phase gets. Phases not covered, such as 14 and 15, clear the text.
		if (phase >= 1 && phase < 5) textKey = "Game_Help_CounterclockwiseTurn";
		if (phase >= 5 && phase < 9) textKey = "Game_Help_ClockwiseTurn";
		if (helpPhase == HelpPhase.ToStoneA1) textKey = "Game_Help_MoreForce";
		if (helpPhase == HelpPhase.ForceA1) textKey = "Game_Help_LessForce";
		if (phase >= 11 && phase < 14) textKey = "Game_Help_Direction";
		if (phase >= 16 && phase < 18) textKey = "Game_Help_Sweeping";
		
		if (textKey == string.Empty) SetText(string.Empty);
		else SetText(Localization.GetInstance().GetText(textKey));
		
	}
	
	
	/// <summary>
	/// Обновляет анимацию панели.
	/// </summary>
	public virtual void Update()
	{
		
		if (action != PanelAction.None) {
			
			float progress = 0;
			bool isShowing = action == PanelAction.Show;
			
			// A time of zero goes straight to progress 1, so the panel jumps to its end position
			// in one frame without dividing by zero.
			if (currentShowTime < showTime) {
				
				progress = currentShowTime / showTime;
				
			}
			else {
				
				progress = 1.0f;
				// Clearing the action on the final frame lets the next Show or Hide request be
				// accepted.
				action = PanelAction.None;
				
			}
			
			Vector3 panelPosition = gameObject.transform.position;
			
			if (isShowing) panelPosition.y = GFunc.LerpFloat(-panelHeight, 0, progress);
			else panelPosition.y = GFunc.LerpFloat(0, -panelHeight, progress);
			
			gameObject.transform.position = panelPosition;
			
			currentShowTime += Time.deltaTime;
			
		}
		
	}
	
}
