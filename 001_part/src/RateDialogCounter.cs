using UnityEngine;

[System.Serializable]
public class RateDialogCounter : MonoBehaviour {
	// Use this for initialization
	public virtual void Start () {

	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	/// <summary>
	/// Any message other than these two still saves the settings unchanged.
	/// </summary>
	public virtual void rateDialog(string message)
	{
		if (message == "RateOk")
		{
            Global.isGameRated = true;
		}
		else if (message == "RateCancel")
        {
			// Counts down each cancel; no lower bound is enforced here.
			Global.needShowRateDialogCount--;
		}

        Global.SaveGameSetting();

	}
}
