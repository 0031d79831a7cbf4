/*
 * Runs a balloon that either hovers by bobbing or rises, and bursts when an item touches it. While
 * swaying, it switches its negative gravity scale between a strong and a weak upward pull each
 * time its height leaves a randomly sized band around the start height. Bursting happens at most
 * once. It stops the body's physics, destroys the object hanging from its hinge joint, plays a
 * sound and schedules the balloon's own removal.
 */
using UnityEngine;

public class pBalloonA : pObj
{
	public bool isSway = false;

	private bool isBurst = false;

	private float dFlutter = 0.2f;
	private Vector2 posStart;

	protected override void Start()
	{
		base.Start();

		pGroup pp = GetComponentInParent<pGroup>();

		// Balloons inside a debug group skip this setup. posStart stays zero and no sway starts.
		if (pp && pp.isDebug) 
		{
			return ;
		}

		posStart = GetComponent<Rigidbody2D>().position;

		if (isSway) 
		{
			// Linear drag damps the speed that the alternating pull builds up.
			GetComponent<Rigidbody2D>().drag = 1;

			// A random first direction keeps neighbouring balloons from bobbing in step.
			if (Random.value < 0.5f) 
			{
				flutterUp();
			}
			else 
			{
				flutterDown();
			}
		}

		gotoAndStop("aBalloonABurst", 1);
	}

	void FixedUpdate ()
	{
		Rigidbody2D rgB = GetComponent<Rigidbody2D>();

		// Only a pull stronger than -1.5 counts as rising. A swaying balloon passes in its -2.75
		// phase and fails in its -1.25 phase. At viewport y 3.5 the balloon is 2.5 screen heights
		// above the top edge, and its parent pObj is destroyed. If there is no such parent, it
		// goes on to sway.
		if (rgB && rgB.gravityScale < -1.5f) 
		{
			Vector3 ptP = Camera.main.WorldToViewportPoint(transform.position);

			if (ptP.y > 3.5f) 
			{
				pObj pp = transform.parent.GetComponent<pObj>();

				if (pp) 
				{
					pp.destroy();

					return ;
				}
			}
		}

		if (isSway) 
		{
			stepSway();
		}
	}

	void stepSway ()
	{
		Rigidbody2D rgB = GetComponent<Rigidbody2D>();

		// Example: with posStart.y 2 and dFlutter 0.15, a height below 1.85 switches to the strong
		// pull and a height above 2.15 switches to the weak one. In between, the current pull is
		// kept.
		if (rgB.position.y < posStart.y - dFlutter) 
		{
			flutterUp();
		}
		else if (rgB.position.y > posStart.y + dFlutter) 
		{
			flutterDown();
		}
	}
	
	void flutterUp ()
	{
		Rigidbody2D rgB = GetComponent<Rigidbody2D>();

		if (rgB) 
		{
			rgB.gravityScale = -2.75f;
		}

		randFlutter();
	}
	
	void flutterDown ()
	{
		Rigidbody2D rgB = GetComponent<Rigidbody2D>();

		if (rgB) 
		{
			rgB.gravityScale = -1.25f;	
		}

		randFlutter();
	}

	void randFlutter ()
	{
		// This gives a half-band of 0.1125 to 0.1875, re-rolled at every switch.
		dFlutter = 0.15f * (0.75f + Random.value * 0.5f);
	}

	void OnCollisionEnter2D (Collision2D col)
	{
		MonoBehaviour cc = col.gameObject.GetComponent<MonoBehaviour>();
		
		// Only the one MonoBehaviour that GetComponent returns is tested. pItem subclasses also
		// match.
		if (cc is pItem) 
		{
			burst();
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		MonoBehaviour cc = other.GetComponent<MonoBehaviour>();
		
		if (cc is pItem) 
		{
			burst();
		}
	}	
	
	void burst ()
	{
		// Both the collision and the trigger handler can call this, so the flag makes the burst
		// happen only once.
		if (isBurst) 
		{
			return ;
		}

		isBurst = true;

		playAnim("aBalloonABurst", 1);
		// Taking the body out of the simulation stops further contacts and movement.
		GetComponent<Rigidbody2D>().simulated = false;

		HingeJoint2D jhT = GetComponent<HingeJoint2D>();
		
		GameObject oLoad = jhT.connectedBody.gameObject;

		Destroy(oLoad);

		pMedia.media().playSound(gameObject, "mBurst");

		// Removal waits 1.5 s after the burst animation starts.
		Invoke("destroy", 1.5f);
	}

	void endBurst ()
	{
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
