/*
 * An invisible emitter. Once it moves below viewport height yStart, it launches copies of its
 * prefab list toward the head's side at jittered intervals, and it destroys itself below yStop.
 * init fills the list: one stone for a boulder emitter, three cacti otherwise, and subclasses
 * replace it. Each shot sets the copy's gravity, scale and angle, then gives it an impulse scaled
 * by the copy's mass. The emitter is never removed for being off-screen, because checkDestroy
 * always returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class pThrow : pItem
{
	public bool isBoulder = false;

	public float period = 0.4f;
	public float deltaStart = 0;
	public float yStart = 1;
	public float yStop = -0.2f;
	public float xPower = 1;
	public float yPower = 1;
	public float rPeriod = 0.1f;
	public float gravity = 0.75f;

	protected List<GameObject> lItems = new List<GameObject>();
	private bool isStart = false;

	protected override void Start ()
	{
		base.Start();

		// Inside a level icon it stays a visible sprite and throws nothing.
		if (GetComponentInParent<pLevelIcon>()) 
		{
			return ;
		}

		Vector3 pt = transform.position;
		// The emitter moves to z 5, while thrown copies are placed at z 0.
		pt.z = 5;

		transform.position = pt;

		init();

		GetComponent<SpriteRenderer>().color = Color.clear;
	}

	protected virtual void init ()
	{
		if (isBoulder) 
		{
			lItems.Add(Resources.Load("Items/pStone01_2") as GameObject);
		}
		else 
		{
			// A cactus emitter is shrunk; the cactus copies get their own absolute scale in
			// randItem.
			transform.localScale = new Vector3(0.35f, 0.35f, 1);

			lItems.Add(Resources.Load("Items/pCactus03") as GameObject);
			lItems.Add(Resources.Load("Items/pCactus04") as GameObject);
			lItems.Add(Resources.Load("Items/pCactus05") as GameObject);
		}
	}

	protected override void FixedUpdate ()
	{
		pGroup pp = GetComponentInParent<pGroup>();

		if (pp && pp.isDebug) 
		{
			return ;
		}

		Vector3 ptP = Camera.main.WorldToViewportPoint(transform.position);
		
                if (ptP.y < yStart) 
                {
                        startThrow();
                }

                if (ptP.y < yStop) 
                {
                        stopThrow();
                }

                base.FixedUpdate();
        }

        protected override bool checkDestroy ()
        {
                return false;
        }

        void startThrow ()
        {
                // FixedUpdate calls this on every step below yStart, so the flag starts the chain
                // only once.
                if (isStart) 
                {
                        return ;
                }

                isStart = true;
		
                Invoke("fire", deltaStart);
        }

        void stopThrow ()
        {
                destroy();
        }

        void fire ()
        {
                // With no head, the chain of fire calls ends.
                if (!pHead.HEAD) 
                {
                        return ;
                }

                int rand = Random.Range(0, lItems.Count);

                pItem ct = Instantiate(lItems[rand]).GetComponent<pItem>();
                // Copies join the emitter's group, which keeps that group from emptying and
                // destroying itself.
                ct.transform.SetParent(transform.parent);

                Vector3 pt = transform.position;
                pt.z = 0;

                ct.transform.position = pt;

                randItem(ct);

                Rigidbody2D rgB = ct.GetComponent<Rigidbody2D>();

                rgB.gravityScale = gravity;

                // Example: mass 2 gives 10.6, so the impulse is 10.6–11.66 times xPower sideways
                // and 10.6 times yPower up.
                float mPower = rgB.mass * 5.3f;

                Vector2 px = new Vector2(mPower * (1 + Random.value * 0.1f), mPower);
                px.Scale(new Vector2(xPower, yPower));

                if (transform.position.x > pHead.HEAD.transform.position.x) 
                {
                        px.x *= -1;
                }

                rgB.AddForce(px, ForceMode2D.Impulse);

                if (rPeriod != 0) 
                {
                        // The change compounds: with rPeriod 0.1, each shot multiplies period by
                        // 0.95–1.05, so 0.4 becomes 0.38–0.42.
                        period *= 1 - (rPeriod / 2) + Random.value * rPeriod;
                }

                Invoke("fire", period);
        }

        private void randItem (pItem item)
        {
                if (isBoulder || this is pThrowBoard) 
                {
                        float fS = 0.08f;
                        float fSM = 1.0f;

                        // Gives 0.92–1.0 times the emitter's own scale.
                        float fRS = 1.0f - fS * fSM + Random.value * fS * fSM;

                        item.transform.localScale = new Vector3(fRS * transform.localScale.x, fRS * transform.localScale.y, 1);
                }
                else 
                {
                        // Cactus copies get an absolute scale of 0.75–0.85.
                        float fRS = 0.75f + Random.value * 0.1f;
				
                        item.transform.localScale = new Vector3(fRS, fRS, 1);
                }

                

                randAngle(item);
        }

        // base
        protected virtual void randAngle (pItem item)
        {
                float fR = Random.value * 360;
		
                item.transform.Rotate(0, 0, fR);
        }
}
