/*
 * Animates an on-screen help hand that glides from where it is to a target point and angle over a
 * set time, then holds for a pause before it stops. MoveOnScreen, MoveToWorld and MoveToObject set
 * the start and finish values and raise isMoving. Update then interpolates position and angle each
 * frame and counts down the pause, and OnGUI draws the texture rotated by currentAngle. Transform
 * positions are fractions of the screen rather than pixels. Start must run first, because it
 * fetches the GUITextureObject that MoveToWorld, Update, GetPointerPos and OnGUI rely on.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class ComputerHelpHandScript : MonoBehaviour {
    public  bool  isMoving ;
    public  bool  isActive ;
    public  bool  sweepLeft ;
    public  HelpPhase  handPhase ;
    public  float  sweepTime ;
    public  float  sweepTimePause ;
    public  int  sweepCount ;
    private  Transform  thisTransform ;
    private  GUITextureObject  guiObject ;
    private  GameManagerScript  gms ;
    private  float  mTime ;
    private  float  cTime ;
    private  float  pTime ;
    private  Vector2  startPos ;
    private  Vector2  finishPos ;
    private  float  startAngle ;
    private  float  finishAngle ;
    private  float  currentAngle ;
    private  GameObject  toObject ;
    /// <summary>
    /// Writes the fields in a fixed order that LoadFromStream reads back exactly, so both methods
    /// must change together; toObject is not written.
    /// </summary>
    public virtual void SaveToStream (BinaryWriter writer ) {
        GFunc.WriteVector3 ( writer , gameObject.transform.position );
        GFunc.WriteVector2 ( writer , startPos );
        GFunc.WriteVector2 ( writer , finishPos );
        writer.Write ( isMoving );
        writer.Write ( isActive );
        writer.Write ( sweepLeft );
        writer.Write ( (int)( handPhase ) );
        writer.Write ( (int)( sweepCount ) );
        writer.Write ( (float)( sweepTime ) );
        writer.Write ( (float)( sweepTimePause ) );
        writer.Write ( (float)( mTime ) );
        writer.Write ( (float)( cTime ) );
        writer.Write ( (float)( pTime ) );
        writer.Write ( (float)( startAngle ) );
        writer.Write ( (float)( finishAngle ) );
        writer.Write ( (float)( currentAngle ) );
    }
    public virtual void LoadFromStream (BinaryReader reader ) {
        gameObject.transform.position = GFunc.ReadVector3 ( reader );
        startPos = GFunc.ReadVector2 ( reader );
        finishPos = GFunc.ReadVector2 ( reader );
        isMoving = reader.ReadBoolean ();
        isActive = reader.ReadBoolean ();
        sweepLeft = reader.ReadBoolean ();
        // The phase is stored as its int value, so reordering HelpPhase members changes what older
        // saves load as.
        handPhase = (HelpPhase)(reader.ReadInt32 ());
        sweepCount = reader.ReadInt32 ();
        sweepTime = reader.ReadSingle ();
        sweepTimePause = reader.ReadSingle ();
        mTime = reader.ReadSingle ();
        cTime = reader.ReadSingle ();
        pTime = reader.ReadSingle ();
        startAngle = reader.ReadSingle ();
        finishAngle = reader.ReadSingle ();
        currentAngle = reader.ReadSingle ();
    }
    public virtual void Start () {
        toObject= null;
        sweepTime= 0;
        startAngle= 0;
        sweepCount= 0;
        sweepTimePause= 0;
        isActive= true;
        // Needs a GameObject named "GameManager" that carries a GameManagerScript, or this line
        // throws.
        gms= ( (GameManagerScript)( GameObject.Find ( "GameManager" ).GetComponent ( typeof(GameManagerScript) ) ) );
        guiObject= ( (GUITextureObject)( gameObject.GetComponent ( typeof(GUITextureObject) ) ) );
        Rect  inset  = ( (GUITexture)( gameObject.GetComponent ( typeof(GUITexture) ) ) ).pixelInset;
        // pixelInset is a struct, so it is copied, given a zero y and assigned back.
        inset.y = 0;
        ( (GUITexture)( gameObject.GetComponent ( typeof(GUITexture) ) ) ).pixelInset = inset;
        thisTransform= gameObject.transform;
    }
    public virtual void ResetHand () {
        isMoving= false;
        sweepLeft= false;
        handPhase= HelpPhase.Init;
    }
    public virtual void MoveTo (Vector2 toPos ) {
        // Jumps straight to the point and cancels any running animation; currentAngle is left as
        // it was.
        isMoving= false;
        gameObject.transform.position= toPos;
    }
    public virtual void MoveToObject (GameObject  @object , float  toAngle , float  moveTime , float  pauseTime ) {
        // A null object, a negative move time or an inactive hand is ignored. The zero target is a
        // placeholder, because Update replaces it every frame with the tracked object's screen
        // position.
        if ( @object && !(moveTime < 0) && isActive ){
            MoveOnScreen ( Vector3.zero , toAngle , moveTime , pauseTime );
            // Set after MoveOnScreen because MoveOnScreen clears toObject first.
            toObject= @object;
        }
    }
    public virtual void MoveOnScreen (Vector3 toPos , float  toAngle , float  moveTime , float  pauseTime ) {
        toObject= null;
        if ( isActive && !(moveTime < 0) ){
            isMoving= true;
            mTime= moveTime;
            pTime= pauseTime;
            cTime= 0;
            // Starts from currentAngle rather than the last finishAngle, so a move that interrupts
            // a turn continues from the angle reached.
            startAngle= currentAngle;
            startPos= (Vector2)( gameObject.transform.position );
            finishPos= (Vector2)( toPos );
            finishAngle= toAngle;
        }
    }
    public virtual void MoveToWorld (Vector3 toPos , float  toAngle , float  moveTime , float  pauseTime ) {
        MoveOnScreen ( toPos , toAngle , moveTime , pauseTime );
        if ( isActive && !(moveTime < 0) ){
            finishPos= (Vector2)( Camera.main.WorldToScreenPoint ( toPos ) );
            // Turns pixels into screen fractions and lowers y by the GUI rect height, so the top
            // of the hand lands on the target.
            finishPos= new Vector2 ( finishPos.x/Screen.width, finishPos.y/Screen.height - guiObject.rect.height );
        }
    }
    public virtual Vector2 GetPointerPos () {
        float  x  = Screen.width * gameObject.transform.position.x;
        float  y  = Screen.height;
        Vector2  vector  = new Vector2 ( x , y * gameObject.transform.position.y );
        // center is the middle of the drawn rect, and tip is its top-left corner.
        Vector2  center  = new Vector2 ( vector.x + guiObject.guiRect.width/2.0f, vector.y + guiObject.guiRect.height/2.0f );
        Vector2  tip  = new Vector2 ( vector.x, vector.y + guiObject.guiRect.height );
        // Rotates tip around center by currentAngle in degrees. For a 40x80 rect at 90 degrees,
        // pointerX = center.x + 0 + 40 = x+60 and pointerY = center.y + 20 + 0 = y+60.
        float  radians  = 0.017453292f * currentAngle;
        float  pointerX  = center.x + (tip.x - center.x)*Mathf.Cos(radians) + (tip.y - center.y)*Mathf.Sin(radians);
        float  pointerY  = center.y - (tip.x - center.x)*Mathf.Sin(radians) + (tip.y - center.y)*Mathf.Cos(radians);
        return new Vector2 ( pointerX , pointerY );
    }
    public virtual void Update () {
        if ( isMoving && isActive )
            if ( cTime <= mTime ){
                cTime += Time.deltaTime;
                float  inter  = default(float);
                if ( cTime < mTime )
                    inter = cTime/mTime;
                else {
                    inter = 1.0f;
                    startAngle= finishAngle;
                }
                Vector3  target  = finishPos;
                if ( toObject ){
                    // Recomputed every frame so the hand follows an object that moves.
                    target = Camera.main.WorldToScreenPoint ( toObject.transform.position );
                    target = new Vector2 ( target.x/Screen.width, target.y/Screen.height - guiObject.rect.height );
                }
                gameObject.transform.position = Vector2.Lerp ( startPos , target , inter );
                currentAngle = GFunc.LerpFloat ( startAngle , finishAngle , inter );
            } else 
                if ( pTime >= 0 ){
                    pTime -= Time.deltaTime;
                    if ( pTime < 0 )
                        isMoving = false;
                }
    }
    public virtual void OnGUI () {
        if ( isActive ){
            Matrix4x4  matrixBackup  = GUI.matrix;
            float  screenX  = thisTransform.position.x * Screen.width;
            float  top  = 1;
            // GUI y runs downward from the top, so position.y is flipped as 1 minus y.
            Vector2  guiPoint  = new Vector2 ( screenX , (top - thisTransform.position.y) * Screen.height );
            Vector2  guiPivot  = new Vector2 ( guiPoint.x + guiObject.guiRect.width/2, guiPoint.y - guiObject.guiRect.height/2 );
            // Rotating changes GUI.matrix, so it is restored after drawing to keep other GUI
            // elements upright.
            GUIUtility.RotateAroundPivot ( currentAngle , guiPivot );
            // The rect's top is guiPoint.y minus the height, which puts its bottom edge on the
            // transform's point and its centre on guiPivot.
            GUI.DrawTexture ( new Rect ( guiPoint.x , guiPoint.y - guiObject.guiRect.height , guiObject.guiRect.width , guiObject.guiRect.height ) , guiTexture.texture );
            GUI.matrix = matrixBackup;
        }
    }
    public virtual void Main () {}
}
