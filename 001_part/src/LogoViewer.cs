/*
 * Plays a logo animation over a background unless Global.showedLogo is already set. Once the
 * animation ends, it waits one more second, then enables menuInterface and destroys its own
 * object.
 */
using UnityEngine;

[System.Serializable]
public class LogoViewer : GUIObject{
	 
	public InterfaceScript menuInterface;
	
	public Texture2D backgroundTex;
	
	private Texture2D[] images;
	
	private int frameCount;
	
	private int currentFrameId;
	
	private GameObject frame;
	
	private float showTime;
	
	private float currentTime;
	
	private float pauseTime;
	
	/// <summary>
	/// Frames load from Resources as "Logo/1" to "Logo/23".
	/// </summary>
	public LogoViewer(){
		frameCount = 23;
	}
	
	
	public override void Start () {		
		if(Global.showedLogo){			
			menuInterface.enable = true;
			Destroy(this.gameObject);
			return;
		}		
		
		base.Start ();
		showTime = 3;
		pauseTime = 1;

		currentTime = 0;
		
		currentFrameId = -1;
		
		var fx = GetX(0.417f);
		var fy = GetY(0.313f);

			
		images = new Texture2D[frameCount];
		for(var i=0; i < frameCount; i++){
			images[i] = Resources.Load("Logo/" + (i+1), typeof(Texture2D)) as Texture2D;
		}
		
		
		var back = CreateObjectWithGUITexture("Back", backgroundTex ,2);
		back.guiTexture.pixelInset = new Rect(GetX(0),GetY(0)
											,GetX(1),GetY(1));
		
		frame = CreateObjectWithGUITexture("Farme", null,2.1f);
		frame.guiTexture.pixelInset = new Rect(GetX(0.5f) - fx*0.5f,GetY(0.5f)-fy*0.5f
											,fx,fy);
		
		
		SoundManager.GetInstance().PlaySound("Sounds/logo",AudioSourceType.Sound, false);
		
	}	

	public virtual void Update(){
		
		
		if(!Global.showedLogo){
			// Example: currentTime 1.5 of showTime 3 with 23 frames gives frame 11. currentTime
			// stays below showTime here, so the index stays within 0–22.
			var currFrame =(int)(currentTime / showTime * frameCount);
			
			if(currFrame != currentFrameId){
				frame.guiTexture.texture = images[currFrame];
				currentFrameId = currFrame;
			}
			
			currentTime += Time.deltaTime;
			if(currentTime >= showTime){
				Global.showedLogo  = true;
			}
		}
		
		// Pause after the animation; if the logo was already shown, Start destroys the object
		// before this runs.
		if(Global.showedLogo)
			if(pauseTime > 0){
				pauseTime -= Time.deltaTime;
				if(pauseTime <=0){
					menuInterface.enable = true;
					Destroy(this.gameObject);
					return;
				}			
			}
		
		
	}	
}
