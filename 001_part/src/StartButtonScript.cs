/*
 * Lays out a centered start button. On click it plays a click sound, deactivates and destroys the
 * team-choice interface, and starts a tournament or a normal game through GameManagerScript,
 * depending on Global.playTournament.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

[Serializable]
public class StartButtonScript : GUIButtonScript {

    public override void Start()
    {
		base.Start();
		
		guiRect.height = GetY(0.055f);
		guiRect.width = GetTrueX(0.25f);
		// Centers the button: x is half the screen width minus half the button's own width.
		guiRect.x = GetX(0.5f) - guiRect.width / 2.0f;
		guiRect.y = GetY(0.05f);
		
		UpdateRect();		
	}
	
    public override void OnClick()
    {
       SoundManager.GetInstance().PlaySound("Sounds/click", AudioSourceType.Sound, false);

       (GameObject.Find("ChooseTeamInterface").GetComponent(typeof(ChooseTeamInterfaceScript)) as ChooseTeamInterfaceScript).isActive = false;
		if (Global.playTournament)
			(GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).StartTournamentGame();
		else
        	(GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript).StartGame();
        Destroy(GameObject.Find("ChooseTeamInterface"));
    }
}
