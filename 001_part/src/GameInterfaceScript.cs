using UnityEngine;
using System.Collections;

/// <summary>
/// In-game interface on the "GameInterface" object. Messages and the score table wait in one queue
/// and are shown one at a time, while canShowInfo allows it; an entry leaves the queue once its panel
/// has appeared and closed again.
/// </summary>
[System.Serializable]
public class GameInterfaceScript : MonoBehaviour
{
	public InterfacePlayerInfo playerPanel;
	public InterfaceStatisticMenu statisticPanel;
	public HelpPanelScript helpPanel;
	public InterfaceTimePanel timePanel;
	public TournamentLayerScript tournamentLayer;
	public MessageBoxScript messageBox;
	public StoneInfoMessageScript stoneInfo;
	
	[HideInInspector]
	public bool canShowInfo;
	
	private ArrayList actions = new ArrayList();
	
	// The head of the queue has been handed to its panel, and that panel has fully appeared.
	private bool headStarted;
	private bool headAppeared;
	
	public virtual void ShowMessage(string text)
	{
		messageBox.AddMessage(text);
		Enqueue(MainInterfaceAction.ShowMessage);
	}
	
	public virtual void ShowStatistic()
	{
		Enqueue(MainInterfaceAction.ShowStatistic);
	}
	
	private void Enqueue(MainInterfaceAction action)
	{
		InterfaceAction item = new InterfaceAction();
		item.action = action;
		actions.Add(item);
	}
	
	private GUIObject PanelFor(InterfaceAction item)
	{
		if (item.action == MainInterfaceAction.ShowMessage) return messageBox;
		return statisticPanel;
	}
	
	public virtual bool HaveInfo()
	{
		return actions.Count > 0;
	}
	
	public virtual bool IsShowInfo()
	{
		return messageBox.IsVisible() || statisticPanel.IsVisible() || stoneInfo.IsVisible();
	}
	
	public virtual bool WillShowStatistic()
	{
		foreach (InterfaceAction item in actions)
			if (item.action == MainInterfaceAction.ShowStatistic) return true;
		return statisticPanel.IsVisible();
	}
	
	/// <summary>
	/// Hides the table, the timer, the help panel and the stone-info box for a new game. The player
	/// panel stays, as StartGame has just shown it.
	/// </summary>
	public virtual void ResetPanels()
	{
		statisticPanel.SetGUIVisible(false);
		timePanel.SetGUIVisible(false);
		helpPanel.HidePanel(0);
		stoneInfo.HideBox();
	}
	
	public virtual void Update()
	{
		if (actions.Count == 0) return;
		
		InterfaceAction head = (InterfaceAction)actions[0];
		GUIObject panel = PanelFor(head);
		
		if (headStarted)
		{
			if (panel.Showing()) headAppeared = true;
			if (headAppeared && !panel.IsVisible())
			{
				actions.RemoveAt(0);
				headStarted = false;
				headAppeared = false;
			}
			return;
		}
		
		if (!canShowInfo || IsShowInfo()) return;
		
		headStarted = true;
		if (head.action == MainInterfaceAction.ShowMessage) messageBox.ShowNextMessage();
		else statisticPanel.ShowGUI();
	}
}
