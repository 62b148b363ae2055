/*
 * Holds one MainInterfaceAction value, which starts as None.
 */
using UnityEngine; 
using System;

[System.Serializable]
public class InterfaceAction
{
	
	// Действие интерфейса
	public MainInterfaceAction action = MainInterfaceAction.None;
	
}
