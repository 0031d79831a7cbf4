/*
 * Base behaviour for physics items, with a static counter of live items. An item is removed once
 * it leaves the view, but only after some renderer has shown it; until then, only dropping well
 * below or far to either side removes it. A collision wakes a sleeping item into a dynamic body
 * and by default strips its joints. When needDestroyParent is set, removal takes the parent pObj
 * with it. Spin or a sideways flip can start after a delay or at a screen height.
 */
using UnityEngine;

public class pItem : pObj
{
	public static int itemsCount = 0;

	public bool isSleep = false;
	public bool dontAwakeJoints = false;
	public bool isAwakeOnlyByCircle = false;

	public float awakeGravity = 0.5f;

	public float aVelocity = 0;
	public float deltaAV = 0;
	public float yStartAV = 0;

	public bool isFlip = false;
	public float xFlipPower = 1;

	public bool canLeaveScreen = false;
	
	public float yStartDyn = 0;
	
	private bool isSeen = false;
	private bool isAV = false;

	protected bool needDestroyParent;

	protected override void Start ()
	{
		base.Start();

		if (name.IndexOf("pCactus0") == 0) 
		{							
			needDestroyParent = false;
		}

		// Raised here and lowered in destroy.
		itemsCount++;

		pGroup pp = GetComponentInParent<pGroup>();

		if (pp && pp.isDebug) 
		{
			return ;
		}

		// A non-zero yStartAV makes height the trigger instead of time; otherwise spin starts
		// deltaAV seconds after Start.
		if (aVelocity != 0 && yStartAV == 0) 
		{
			Invoke("setAV", deltaAV);	
		}
	}

	public override void destroy ()
	{
		itemsCount--;

		base.destroy();
	}

	protected virtual void destroyItemParent ()
	{
		if (!needDestroyParent) 
		{
			destroy();
		}
		else if (transform.parent && transform.parent.GetComponent<MonoBehaviour> () is pObj) 
		{
			(transform.parent.GetComponent<MonoBehaviour> () as pObj).destroy();
		}
		else 
		{
			destroy();
		}
	}

	protected virtual void FixedUpdate ()
	{
		if (checkDestroy()) 
		{
			return ;
		}

		if (aVelocity != 0 && isAV) 
		{
			Rigidbody2D rgB = GetComponent<Rigidbody2D>();
			
			if (rgB) 
			{
				// Set on every step, so the spin rate is held constant against collisions and
				// damping.
				rgB.angularVelocity = aVelocity;
			}
		}

		Vector3 ptPX = Camera.main.WorldToViewportPoint(transform.position);

		// Example: yStartDyn 0.8 makes the body dynamic once its centre is below 80% of the screen
		// height.
		if (yStartDyn != 0) 
		{
			if (ptPX.y < yStartDyn) 
			{
				GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			}
		}

		if (yStartAV != 0) 
		{
			if (ptPX.y < yStartAV) 
			{
				setAV();
			}
		}
	}

	void setAV ()
	{
		// Cleared so that the height trigger fires only once.
		yStartAV = 0;

		// A static body ignores forces and spin, so it is woken first.
		if (GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static) 
		{
			awake(null);
		}

		if (isFlip) 
		{
			Rigidbody2D rgB = GetComponent<Rigidbody2D>();

			Vector2 fPt = rgB.position + new Vector2(0, 1);
			// Example: mass 2 and xFlipPower 1 give a push of 80 applied one unit above the
			// centre, which tips the item over. An item on the right half of the screen is pushed
			// left.
			Vector2 fVe = new Vector2(rgB.mass * 40 * xFlipPower, 0);

			Vector3 ptPX = Camera.main.WorldToViewportPoint(transform.position);

			if (ptPX.x > 0.5f) 
			{
				fVe *= -1;
			}

			rgB.AddForceAtPosition(fVe, fPt);
		}
		else 
		{
			isAV = true;
		}
	}

	protected virtual bool checkDestroy ()
	{
		if (!isSeen) 
		{
			checkSeen();
		}
		
		if (checkOutOfView()) 
		{
			destroyItemParent();
			
			return true;
		}

		return false;
	}

	void checkSeen ()
	{		
		Renderer rrT = GetComponent<Renderer>();

		if (!rrT) 
		{
			// Items whose sprite sits on a child fall back to that child's renderer.
			rrT = GetComponentInChildren<Renderer>();
		}

		if (rrT && rrT.isVisible) 
		{
			isSeen = true;
		}
	}

	bool checkOutOfView ()
	{
		Vector3 ptP = Camera.main.WorldToViewportPoint(transform.position);

		if (isSeen) 
		{
			Renderer rr = GetComponent<Renderer>();

			if (!rr) 
			{
				rr = GetComponentInChildren<Renderer>();
			}

			if (rr && !rr.isVisible)
			{
				if (!canLeaveScreen) 
				{
					return true;
				}
				else 
				{
					// Items allowed off-screen get margins: a quarter screen below, half above,
					// and three quarters to each side.
					if (ptP.y < -0.25f || ptP.y > 1.5f || ptP.x < -0.75f || ptP.x > 1.75f) 
					{
						return true;
					}
				}
			}
		}
		else 
		{
			// There is no upper bound, so an item spawned above the screen waits to come into
			// view.
			if (ptP.y < -0.45f || ptP.x < -0.75f || ptP.x > 1.75f) 
			{
				return true;
			}
		}

		return false;
	}

	protected virtual void OnCollisionEnter2D (Collision2D col)
	{
		if (isAwakeOnlyByCircle && col != null && !col.gameObject.GetComponent<pCircle>()) 
		{
			return ;
		}

		if (isSleep) 
		{
			awake(col);
		}

		// Joints are removed on contact so that the item falls free.
		if (!dontAwakeJoints) 
		{
			DistanceJoint2D jdT = GetComponent<DistanceJoint2D>();
			
			if (jdT) 
			{
				Destroy(jdT);
			}
		
			FixedJoint2D jfT = GetComponent<FixedJoint2D>();
			
			if (jfT) 
			{
				Destroy(jfT);
			}
		
			RelativeJoint2D jrT = GetComponent<RelativeJoint2D>();
			
			if (jrT) 
			{
				Destroy(jrT);
			}
		
			HingeJoint2D jhT = GetComponent<HingeJoint2D>();
			
			if (jhT) 
			{
				Destroy(jhT);
			}
		}
	}

	public void awake (Collision2D col)
	{
		isSleep = false;

		Rigidbody2D rgB = GetComponent<Rigidbody2D>();
		
		if (rgB) 
		{
			rgB.bodyType = RigidbodyType2D.Dynamic;
			rgB.gravityScale = awakeGravity;
		}
	}
}
