/*
 * Creates localized text meshes at screen positions, using a camera that Awake stores in a static
 * field. createTextObject depends on a TextCamera having woken first, since getWorldVector3
 * converts through that camera.
 */
using UnityEngine;

[System.Serializable]
public class TextCamera : MonoBehaviour {
	
	static public  Camera textCameraComponent;
	
	
	public virtual void Awake() {
		if(this.camera)
			textCameraComponent = this.camera;
		
	}
	
  	
	static public Vector3 getWorldVector3(float xScreen, float yScreen) {
		// The point lands on the near clip plane, so screen pixels map to the plane closest to the
		// camera.
		return textCameraComponent.ScreenToWorldPoint(new Vector3(xScreen, yScreen, textCameraComponent.nearClipPlane));
	}
	
	static public GameObject createTextObject(string text, Vector2 screenPosition, float characterSize, Color textColor, TextAnchor anchor, TextAlignment textAlignment ) {
		GameObject gameObject = ((GameObject)Instantiate(Resources.Load("Prefabs/TextTeplate")));
		gameObject.name = text;
				
		HotLocalize heta = gameObject.GetComponent(typeof (HotLocalize)) as HotLocalize;
		// Sets the font before the text is assigned; because the flag is now set, the object's own
		// Start skips this step.
		heta.inicialize();
				
		TextMesh tm = gameObject.GetComponent(typeof (TextMesh)) as TextMesh;
		tm.text = text;
		tm.anchor = anchor;
		tm.alignment = textAlignment;
		tm.characterSize = characterSize;
		gameObject.renderer.material.color = textColor;
		gameObject.transform.position = getWorldVector3(screenPosition.x, screenPosition.y);
		
		return gameObject;
	}
	
	
	public void  Main () {
	}
	
	
	
}
