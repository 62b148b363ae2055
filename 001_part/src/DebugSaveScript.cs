/*
 * Button that, when clicked, has the GameManager object's GameManagerScript save the game.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugSaveScript : GUIButtonScript
{	
	public override void OnClick ()
	{
		GameManagerScript g = GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript;
		g.SaveGame();
	}
}
