/*
 * Menu button that plays a click and leaves the game scene. Outside the demo it first saves or
 * deletes the save depending on the game state, then loads the main menu unless the game interface
 * still has info open. In the demo it loads the help scene instead.
 */
using UnityEngine;

[System.Serializable]
public class MenuButtonScript : GUIButtonScript {
	
	public override void Start ()
	{
		base.Start();
		
		SetGuiRect(new Rect(0.02f, 0.94f, 0.2f, 0.047f));
		UpdateRect();
	}
	
	public override void OnClick ()
	{
		SoundManager.GetInstance().StopSources(AudioSourceType.Sound);
		SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);
		
		if (Global.gameAction != LoadGameAction.ShowDemo) {
			GameManagerScript gameManager = GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript;
			// The save is dropped while choosing a team or after a finished non-tournament match.
			// In the tournament view it is kept unless no pair has been played yet or the player
			// has lost.
			if (gameManager.gameState == GameState.ChooseTeam || (gameManager.gameState == GameState.EndPlay && !Global.playTournament)) {
				Global.DeleteSave();
			} else if (gameManager.gameState == GameState.ShowTournament && Global.playTournament) {
				if (gameManager.tournamentManager.currentPairLevel == 0 || gameManager.tournamentManager.tournamentLayer.isPlayerLose) {
					Global.DeleteSave();
				} else {
					gameManager.SaveGame();
				}
			} else {
				gameManager.SaveGame();
			}
			if (!gameManager.gameInterface.HaveInfo()) {
				Application.LoadLevel(ScenesList.MainMenuScene);
			}
		} else {
			Application.LoadLevel(ScenesList.HelpScene);
		}
	}
}
