/*
 * Keeps a single instance of this component alive across scene loads, renaming its object
 * CallBackManager and destroying any later duplicate, and logs a line for each message handed to
 * ProcessMessage.
 */
using System;
using UnityEngine;

[Serializable]
public class CallBackManager : MonoBehaviour
{
	[NonSerialized]
    private static CallBackManager	instance;
	
	public static CallBackManager	GetInstance()
	{
		return instance;
	}
	
	public virtual void Awake()
	{
		if(instance != null && instance != this)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
		    instance = this;
		    gameObject.name = "CallBackManager";
		    DontDestroyOnLoad(this.gameObject);
		}
	}

	public virtual void ProcessMessage(string message)
	{
		Debug.Log("ProcessMessage");
		
		if(message == "applicationWillResignActive")
		{
			GameObject g = GameObject.Find("GameManager");
		}
	}
}
