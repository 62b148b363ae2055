/*
 * Starts a single-player demo: sets global mode and action, loads the game scene, plays a click.
 */
using UnityEngine;

[System.Serializable]
public class
DemoButtonScript
: GUIButtonScript{
	public override void OnClick(){
		Global.gameMode = GameMode.Single;
		Global.gameAction = LoadGameAction.ShowDemo;
		Application.LoadLevel(ScenesList.GameScene);
		SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
	}
}
