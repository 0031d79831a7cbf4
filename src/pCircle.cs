/*
 * A circle the player moves: each physics step its TargetJoint2D target is shifted by the camera's
 * last movement while the hero has balloons, plus the finger's drag, then clamped inside the
 * viewport. Touching lowers the body's mass and releasing restores it. If the circle drops below
 * the screen, it is put back at the bottom centre; in mode 2 its sprite is swapped for its first
 * child.
 */
using UnityEngine;

public class pCircle : pObj
{
    public static pCircle CIRCLE;
    Vector3 startPos;
    public string state = "init";

    Vector3 lastMousePos;
    bool isMoving = false;

    float massPassive = 10;
    float massActive = 0.25f;

    Vector3 dMoveCircle;
    float xMove = 1.75f;


  
    //////////// init ////////
    protected override void Start ()
    {
        base.Start ();

        CIRCLE = this;

        startPos = transform.position;

        GetComponent<Rigidbody2D>().mass = massPassive;
        // Only the first touch is ever read, so multi-touch is turned off.
        Input.multiTouchEnabled = false;

        updateCircle();
    }
    
    

    /// update ///
    void FixedUpdate ()
    {
        follow();

        Vector3 pos = transform.position;
        pos = Camera.main.WorldToViewportPoint(pos);
        // A point a tenth of the screen below the bottom edge counts as lost.
        if(pos.y<-0.1f)
        {
            pos = new Vector3(0.5f, 0, 0);
            pos = Camera.main.ViewportToWorldPoint(pos);
            pos.z=-4;
            transform.position = pos;
        }
    }

    void follow ()
    {
        if(Input.touchCount > 0)
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                state = "normal";
                isMoving = true;
                

                lastMousePos = Input.GetTouch(0).position;
                // Touch points are stored relative to the camera, so camera motion between frames
                // is not taken as finger motion in followMouse.
                lastMousePos = Camera.main.ScreenToWorldPoint(lastMousePos);
                lastMousePos -= Camera.main.transform.position;

                GetComponent<Rigidbody2D>().mass = massActive;
            }
        if(Input.touchCount > 0)
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                isMoving = false;
                
                GetComponent<Rigidbody2D>().mass = massPassive;
            }

        dMoveCircle = Vector3.zero;
        followCamera();
        followMouse();

        move( new Vector2(dMoveCircle.x, dMoveCircle.y) );
    }

    void followCamera ()
    {
        if(state=="init")
        {
          float dy = transform.position.y - pHead.HEAD.transform.position.y;
          // Following starts once the circle is less than 3.5 units above the head, or on the
          // first touch.
          if(dy <3.5f) state = "normal";
        }

        if(state=="normal" && pHead.HEAD.balloonsCount>0)
            dMoveCircle = pCamera.CAMERA.vLastMove;
    }
    void followMouse ()
    {
        if(Input.touchCount > 0)
            if(Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector3 mouseMove = Input.GetTouch(0).position;
                mouseMove = Camera.main.ScreenToWorldPoint(mouseMove);
                mouseMove -= Camera.main.transform.position;

                mouseMove -= lastMousePos;


                lastMousePos = Input.GetTouch(0).position;
                lastMousePos = Camera.main.ScreenToWorldPoint(lastMousePos);
                lastMousePos -= Camera.main.transform.position;
            

                // A finger drag of 1 world unit moves the target 1.75 units.
                mouseMove *=  xMove;
                dMoveCircle += mouseMove;

                pCamera.CAMERA.closeTutorial();
            }
    }
    public void move (Vector2 dMove)
    {
        TargetJoint2D joint = transform.GetComponent<TargetJoint2D>();
        Vector2 w = Camera.main.WorldToViewportPoint (joint.target + dMove);


        // Clamping in viewport space keeps the target in the visible area; a target that would
        // land at viewport x 1.2 is set to the right edge.
        if(w.x<0) w.x = 0;
        else if(w.x>1) w.x = 1;
        if(w.y<0) w.y = 0;
        else if(w.y>1) w.y = 1;

        w = Camera.main.ViewportToWorldPoint(w);
        joint.target = w;
    }



    ///////////// startGame ///////////////
    public void startGame ()
    {
        state = "init";
        transform.position = startPos;
        updateCircle();
    }


    void updateCircle ()
    {
        if(!pGame.GAME) return;

        if(pGame.GAME.mode==2)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
