/*
 * Startup choices for a session: a new game, loading the last one, or a demo.
 */
using UnityEngine;

[System.Serializable]
public enum LoadGameAction
{
	StartNewGame = 0,
	LoadLastGame = 1,
	ShowDemo = 2,
}
