/*
 * Holds the names of the game's scenes as static strings, readable without an instance.
 */
using UnityEngine;

[System.Serializable]
public class ScenesList : MonoBehaviour {

	static public string MainMenuScene = "MainMenu";
	static public string GameSettingScene = "GameSetting";
	static public string GameScene = "GameScene";
	static public string HelpScene = "HelpScene";
	static public string StatisticsScene = "Statistics";
}
