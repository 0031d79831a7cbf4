/*
 * Drives one balloon of the hero. Each physics step it pushes the balloon straight up at the
 * head's heroSpeed. When it touches an item, or the circle in mode 2, it bursts only once: it
 * tells the head, opens the hand, removes the rope, and destroys itself after a delay.
 */
using UnityEngine;

public class pBalloon : pHeroPart
{
    pHeroPart rope;
    pHeroPart hand;

    private bool isBurst=false;

    public float startG = 1;


    ///// init /////
    protected override void Start ()
    {
        base.Start();

        if(GetComponent<Rigidbody2D>())
        {
            startG = GetComponent<Rigidbody2D>().gravityScale;

            // The joint chain runs from balloon to rope to hand, so the rope is found through this
            // balloon's hinge and the hand through the rope's hinge; burst needs both.
            HingeJoint2D j1 = GetComponent<HingeJoint2D>();
            rope = j1.connectedBody.GetComponent<pHeroPart>();

            HingeJoint2D j2 = rope.GetComponent<HingeJoint2D>();
            hand = j2.connectedBody.GetComponent<pHeroPart>();
        }
    }




    //////////// speed /////////
    private void FixedUpdate ()
    {
        setSpeed();
    }

    void setSpeed ()
    {
        if(!pHead.HEAD) return;

        float sp = pHead.HEAD.heroSpeed;

        // Horizontal velocity is set to zero every step, and a Static body, as pCamera sets for
        // the tutorial pause, is left alone.
        if( GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Static )
            GetComponent<Rigidbody2D>().velocity = new Vector2(0,sp);
    }



    ///////////// collider //////////
    void OnCollisionEnter2D (Collision2D col)
    {
        MonoBehaviour m =  col.gameObject.GetComponent<MonoBehaviour>();
        if( m is pItem ) burst();
        if(m is pCircle && pGame.GAME.mode == 2) burst();
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        MonoBehaviour m =  other.GetComponent<MonoBehaviour>();
        if( m is pItem ) burst();
        if(m is pCircle && pGame.GAME.mode == 2) burst();
    }



    ////////////////// burst ///////////////
    void burst ()
    {
        if(isBurst) return;
        // God mode returns before isBurst is set, so the same balloon can still burst later.
        if(pGame.GAME.godMode) return;
        isBurst = true;
        
        pHead.HEAD.burstBalloon(this);

        playAnim("aBalloonBurst");

        GetComponent<Rigidbody2D>().simulated = false;
        hand.setSkinOpenHand();
        rope.destroy();

        pMedia.media().playSound(gameObject,"mBurst");

        Invoke("destroy", 1.5f);
    }
    void endBurst ()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

}
