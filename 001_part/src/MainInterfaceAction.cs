/*
 * Modes for the main interface: show a message, show statistics, or nothing.
 */
using UnityEngine;

[System.Serializable]
public enum MainInterfaceAction
{
	ShowMessage = 0,
	ShowStatistic = 1,
	None = 2,
}
