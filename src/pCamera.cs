/*
 * Sizes the orthographic camera to the screen's aspect, then each physics step eases it toward a
 * point above the hero's current target and records its own per-step movement in vLastMove, which
 * pCircle reads. Vertical easing is zero at game start, becomes 0.01 after four seconds, grows
 * while balloons remain and fades once none are left. For tutorial groups, following stops and the
 * hero is paused until closeTutorial.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class pCamera : MonoBehaviour
{
    public static pCamera CAMERA;

    public float xScreen;
    public float xCam;

    float lenToHero= 5f;
    float lenToBalloon= 3.75f;
    public float xAcceleration = 0.01f;
    public float yAcceleration =0.001f;
    float yAcceleration0 =0.1f;

    Vector3 lastPos;
    public Vector3 vLastMove;


    public bool isTutorial=false;



    ///////////// init ///////////
    void Start ()
    {
        CAMERA = this;

        float sizeCam = 7.25f;
        // For a 1080x2340 screen, 2340/1080/1.775 ≈ 1.221, so xCam ≈ 1.110 and the orthographic
        // size ≈ 8.05; the hero and balloon offsets grow by the same factor.
        xScreen = (float)Screen.height/Screen.width/1.775f;
        xCam = 1 + (xScreen-1)*0.5f;
        Camera.main.orthographicSize=sizeCam*xCam;

        lenToHero *= xCam *.95f;
        lenToBalloon *= xCam;

        lastPos = transform.position;
    }


    //////////////// game start ///////////
    public void startGame ()
    {
        Vector3 pos = transform.position;
        pos.x = 0;
        pos.y = 0;
        transform.position = pos;
        lastPos = transform.position;

        yAcceleration = 0.005f;
        yAcceleration = 0;

        Invoke("startAcceleration",4);

        isTutorial = false;
        Invoke("checkReadyForTutorial", 0.1f);
    }
    

    /////////// update /////////
    void FixedUpdate ()
    {
        if(!pGame.GAME ||  !pGame.GAME.gameObject.activeSelf) return;

        if(pHead.HEAD) followHero();

        vLastMove = transform.position - lastPos;
        lastPos =transform.position;
    }
    
    void followHero ()
    {
        stepZoom();
        if(pHead.HEAD.state =="normal") stepFollow();
    }
    void stepZoom ()
    {

    }
    void startAcceleration ()
    {
        yAcceleration = 0.01f;
    }
    void stepFollow ()
    {
        if(isTutorial) return;

        Vector3 targetPos = transform.position;
        Vector3 heroPos = pHead.HEAD.getTarget().transform.position;

        if( pHead.HEAD.getTarget() is pBalloon )
            heroPos.y += lenToBalloon;
        else
            heroPos.y += lenToHero;
         
        // Each step closes a fixed fraction of the gap: with xAcceleration 0.01 and a 2-unit gap,
        // the camera moves 0.02.
        targetPos.x += (heroPos.x - targetPos.x) * xAcceleration;
        targetPos.y += (heroPos.y - targetPos.y) * yAcceleration;
        transform.position = targetPos;

        // With no balloons left, the vertical follow fades by 3% per step; otherwise it grows by
        // 3% per step up to 0.1, so starting from 0.01 it reaches the cap after about 78 steps.
        if(pHead.HEAD.balloonsCount==0)
            yAcceleration *= 0.97f;
        
        else if(yAcceleration < yAcceleration0)
        {
            yAcceleration *= 1.03f;
            if(yAcceleration > yAcceleration0) yAcceleration = yAcceleration0;
        }
    }
    

    ////////////// tutorial ///////////
    void checkReadyForTutorial ()
    {
        if(pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial && !isTutorial)
        {
            isTutorial = true;
            Invoke("stopHeroForTutorial",.25f*17);
        }
    }
    void stopHeroForTutorial ()
    {
        if(isTutorial)
        {
            // Static bodies also make pBalloon skip its velocity override, so the hero stops.
            pHead.HEAD.balloonL.GetComponent<Rigidbody2D>().bodyType= RigidbodyType2D.Static;
            pHead.HEAD.balloonR.GetComponent<Rigidbody2D>().bodyType= RigidbodyType2D.Static;
        }
        else
        {
            pGen.GEN.continueGen();
        }
    }
    public void closeTutorial ()
    {
        if(pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial && isTutorial)
        {
            isTutorial = false;

            // Either order ends with one continueGen. If closeTutorial runs before the pause, the
            // balloons are not Static yet, so this call is skipped and stopHeroForTutorial makes
            // it instead.
            if(pHead.HEAD.balloonL.GetComponent<Rigidbody2D>().bodyType ==RigidbodyType2D.Static)
                pGen.GEN.continueGen();
            
            pHead.HEAD.balloonL.GetComponent<Rigidbody2D>().bodyType= RigidbodyType2D.Dynamic;
            pHead.HEAD.balloonR.GetComponent<Rigidbody2D>().bodyType= RigidbodyType2D.Dynamic;
        }
    }
}
