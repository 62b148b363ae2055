/*
 * Runs a small inset view rendered by a second camera and reacts to taps on it. Start hides the
 * view. SetViewPortRect keeps the GUI rectangle, the frame texture and the camera's viewport in
 * step, and ChangeSize switches between the small and enlarged layouts. Update acts on the frame a
 * press is released. While the field is being prepared, a tap enlarges the view, closes it, or
 * asks StoneInfoMessageScript to show a stone's distance to the house center. Within a range of
 * phases a tap also makes ChangeView toggle the ScriptingCamera between the game-zone view and the
 * view for the current phase.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class SecondCameraScript : GUIObject  { 
	
	public Rect viewPortRect;   // Viewport rectangle in pixel coordinates
	public GameObject frame;    // frame
	public bool showGameZone;
	public bool showBigRect;
	public Texture2D closeBottonTex;
    public GameObject cam;       // camera
	
	private ScriptingCamera cameraScript;
	private GameManagerScript gameManager;
	private GameObject closeButton;
	
	////////////////////////
	/// Class Methods //////
	////////////////////////
	
	public virtual void ChangeView ()
    {
		// Toggles between the game-zone view and the view for the manager's current phase. The
		// lock flag marks that the game-zone view is showing.
		showGameZone = !showGameZone;
		
		// in any case - we must stop camera
		cameraScript.Stop();
		
		if (showGameZone)
        {		
			cameraScript.UpdateGamePhase(GamePhase.PrepareFieldForShoot, true, false);
			cameraScript.isLockForGamePhase = true; // show game zone means - lock update Game Phase
		}
		else
        {
			// switch back to game phase
			cameraScript.isLockForGamePhase = false;
			cameraScript.UpdateGamePhase(gameManager.gamePhase, true, false);
		}
	}
	
	public virtual void ResetCamera ()
    {
		// Resets only the flags. The viewport, the camera and the close button keep their current
		// state until the next ChangeSize or ChangeView.
		showGameZone = false;
		showBigRect = false;
	}
	
	public virtual void ChangeSize ()
    {
		// The flag flips before SetViewPortRect runs, so its border offset matches the new layout.
		showBigRect = !showBigRect;
		
		if (showBigRect)
        {		
			closeButton.active = true;
			// Enlarged layout as screen fractions: 15% in from the left, 70% wide and 86% tall,
			// starting at the bottom.
			SetViewPortRect(new Rect(0.15f, 0, 0.7f, 0.86f));
		}
		else
        {		
			closeButton.active = false;
			// Small layout: about a quarter of the screen in each direction, near the left edge
			// and starting at 58% of the height.
			SetViewPortRect(new Rect(0.02f, 0.58f, 0.266f, 0.28f));		
		}
	}
	
	public override void Start ()
    {
		base.Start();
		
		SetViewPortRect(new Rect(0.5f, 0.5f, 0.5f, 0.5f));
			
		closeButton = CreateObjectWithGUITexture("Close", closeBottonTex, 1.4f);
		closeButton.layer = 9;
		
		// position - left bottom conor
		closeButton.guiTexture.pixelInset = new Rect(GetX(0.001f), GetY(0.001f), GetY(0.063f), GetY(0.063f));
		// The close button is shown only in the enlarged layout. Its inset is sized with GetY in
		// both directions, so it stays square, and Update hit-tests it relative to viewPortRect's
		// corner.
		closeButton.active = false;

        gameManager = GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript)) as GameManagerScript;
        cameraScript = cam.GetComponent(typeof(ScriptingCamera)) as ScriptingCamera;
		pressTime = 0;
		
		showGameZone = false;
		SetGUIVisible(false);
    }
	
	public virtual void SetViewPortRect(Rect newRect)
    {
		// The camera rect is shrunk by this border on every side, so the frame texture drawn at
		// guiRect stays visible around the rendered image. The enlarged layout uses a wider
		// border.
		float borderOffset = 0.000003f;
		if (showBigRect)
			borderOffset = 0.000022f;

        guiRect = new Rect(GetX(newRect.x), GetY(newRect.y), GetX(newRect.width), GetY(newRect.height));
		viewPortRect = guiRect;
        cam.camera.rect = new Rect(newRect.x + GetX(borderOffset), newRect.y + GetY(borderOffset), newRect.width - GetX(borderOffset) * 2, newRect.height - GetY(borderOffset) * 2);
		frame.guiTexture.pixelInset = guiRect;
	}

	public override void SetGUIVisible(bool value)
    {
        base.SetGUIVisible(value);
        cam.camera.enabled = value;
	}
	
   	private float pressTime;
	private Vector3 lastTouch;
	private bool pressed;
    public virtual void Update()
    {

		// if game zone showing and game phase changing - return camera from game zone
        if (cameraScript.isLockForGamePhase && gameManager.gamePhase == GamePhase.PrepareFieldForShoot)
            cameraScript.isLockForGamePhase = false;

		// time after touch
		if (pressTime > 0)
			pressTime -= Time.deltaTime;
		
		// dont work for chat
        if (!gameManager.gameInterface.HaveInfo() && !gameManager.gameInterface.IsShowInfo() && gameManager.gameState != GameState.ShowTournament)
        {
            // Input.anyKey also covers mouse buttons. The press position is stored once, and
            // everything below runs only on the frame the press is released.
            if (Input.anyKey)
            {
                if (!pressed)
                {
                    pressed = true;
                    lastTouch = Input.mousePosition;
                }
            }
            else
            {				
                if (pressed)
                {
                    pressed = false;

                    if (cameraScript.isActive)
                    {
                        // show big camera
                        if (gameManager.gamePhase == GamePhase.PrepareFieldForShoot)
                        {
                            // In the enlarged view, a release inside it either hits the close
                            // button or picks a stone, and a release outside it shrinks the view.
                            if (showBigRect)
                            {
                                if (viewPortRect.Contains (Input.mousePosition))
                                {

                                    if (new Rect (viewPortRect.x + closeButton.guiTexture.pixelInset.x,
                                                 viewPortRect.y + closeButton.guiTexture.pixelInset.y,
                                                closeButton.guiTexture.pixelInset.width,
                                                closeButton.guiTexture.pixelInset.height).Contains (Input.mousePosition))
                                    {
                                        ChangeSize ();
                                    }
                                    else
                                    {
                                        // show detail camera where the nearest stone to touch place

                                        GameObject selectStone = null;
                                        RaycastHit hit = new RaycastHit();
                                        // The ray starts at the press position, while the inside
                                        // tests use the pointer position at release.
                                        Ray ray = cam.camera.ScreenPointToRay (lastTouch);

                                        // A stone can only be picked within four stone radii of
                                        // the hit point; with a radius of 0.15 that is 0.6.
                                        float maxTouchDistance = gameManager.SManager.stoneRadius * 4;

                                        // Game Zone Raycast
                                        Collider iceCollider = gameManager.SManager.ice.GetComponent (typeof(Collider)) as Collider;
                                        // Only the ice collider is tested, up to 1000 units, so
                                        // taps off the ice select nothing.
                                        if (iceCollider && (iceCollider.Raycast (ray, out hit, 1000)))
                                        {

                                            // find nearest stone
                                            float minDistance = Mathf.Infinity;
                                            Vector3 hPoint = hit.point;
                                            foreach (GameObject stone in gameManager.SManager.stones)
                                            {
                                                float dist = Vector3.Distance (hPoint, stone.transform.position);
                                                if (dist < minDistance && dist <= maxTouchDistance)
                                                {
                                                    selectStone = stone;
                                                    minDistance = dist;
                                                }
                                            }

                                            if (selectStone)
                                                gameManager.gameInterface.stoneInfo.ShowStoneDistanceToCenter (selectStone,
                                                                                             gameManager.SManager.houseCenter);

                                        }
                                        // END OF Raycast
                                    }
                                }
                                else
                                    ChangeSize ();
                            }

                            // enlarge the small view and show the stone nearest to the house center
                            if (!showBigRect && viewPortRect.Contains (Input.mousePosition))
                            {
                                // Reached after the enlarged-view block on the same release, so it
                                // tests viewPortRect as that block may have just resized it.
                                ChangeSize ();

                                if (gameManager.SManager.stones.length > 0)
                                {
                                    int nearestIndex = 0;
                                    int index = 0;
                                    foreach (GameObject stone in gameManager.SManager.stones)
                                    {
                                        // Each stone is compared with the best so far, and ties
                                        // keep the earlier stone. With distances 1.2, 0.4 and 0.9,
                                        // nearestIndex ends at 1.
                                        if (Vector3.Distance (stone.transform.position, gameManager.SManager.houseCenter) <
                                            Vector3.Distance ((gameManager.SManager.stones[nearestIndex] as GameObject).transform.position, gameManager.SManager.houseCenter))
                                            nearestIndex = index;
                                        index++;
                                    }

                                    gameManager.gameInterface.stoneInfo.ShowStoneDistanceToCenter (gameManager.SManager.stones[nearestIndex] as GameObject,
                                                                                 gameManager.SManager.houseCenter);
                                }
                            }
                        }

                        //change camera
                        if (gameManager.gamePhase >= GamePhase.PrepareFieldForShoot && gameManager.gamePhase < GamePhase.ShotPhase && viewPortRect.Contains (Input.mousePosition))
                        {	
                            // The phase test relies on the order of the GamePhase values. Because
                            // viewPortRect may already have been enlarged above, one release can
                            // both resize the view and toggle it.
                            ChangeView ();
                        }
                    }
                }
            }
        }
	}
}
