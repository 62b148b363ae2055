/*
 * Statistics screen button placed by a fixed fractional rect; a click loads the scene at build
 * index 0 and plays the click sound.
 */
using UnityEngine;

[System.Serializable]
public class StatisticMenuButtonScript : GUIButtonScript 
{
	public override void Start() 
	{
		base.Start();
		SetGuiRect(new Rect(0.02f, 0.94f, 0.2f, 0.047f));
		UpdateRect ();
	}
	public override void OnClick() 
	{
	    Application.LoadLevel(0);
		SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
	}
}
