/*
 * A cactus that, unless passive, plays its animation from Start and shoots thorns from alternating
 * hands each time fire is called. It fires toward the horizontal screen centre, with the direction
 * chosen once in Start from which half of the viewport it starts in.
 */
using UnityEngine;

public class pCactusA : pItem 
{
	public GameObject thorn0;
	public GameObject hand1;
	public GameObject hand2;

	public bool isPassive = false;

	private int fireNum = 0;
	/// <summary>
	/// 1 shoots right, -1 shoots left.
	/// </summary>
	private int fireDir = 1;

	public float yStart = 1.05f;

	protected override void Start () 
	{
		base.Start ();

		pGroup group = transform.GetComponentInParent<pGroup> ();

		// Returning here leaves needDestroyParent unset and starts no animation.
		if(group && group.isDebugGroup())
		{
			return;
		}

		needDestroyParent = true;

		if(!isPassive)
		{
			string anim = "aCactus01";

			if(name.IndexOf("pCactusA02") == 0 || name.IndexOf("pCactusA03") == 0)
			{
				anim = "aCactus02";
			}

			playAnim (anim, 1f);

			// For example, viewport x 0.7 lies in the right half, so thorns go left.
			if(Camera.main.WorldToViewportPoint(transform.position).x > 0.5f)
			{
				fireDir = -1;
			}
		}
	}

	public override void destroy()
	{
		base.destroy ();
	}

	public void fire()
	{
		fireNum++;

		// The first call only counts and shoots nothing.
		if(fireNum < 2) return;

		Vector3 posV = Camera.main.WorldToViewportPoint (transform.position);

		// A thorn is only shot while the cactus is within these viewport margins.
		if(posV.y > yStart || posV.y < -0.1f)
		{
			return;
		}

		if(posV.x < -0.05f || posV.x > 1.05f)
		{
			return;
		}

		GameObject go = GameObject.Instantiate (thorn0);

		pThorn thorn = go.GetComponent<pThorn> ();
		thorn.cactusA = this;
		thorn.transform.SetParent (transform.parent);
		Rigidbody2D thornBody = thorn.GetComponent<Rigidbody2D> ();
		Vector3 handVector;
		// Odd counts use hand1 and even counts use hand2, so call 2 uses hand2 and call 3 uses
		// hand1.
		if(fireNum%2 == 1)
		{
			handVector = hand1.transform.position;
		}
		else
		{
			handVector = hand2.transform.position;
		}
		thorn.transform.position = handVector;

		float r = GetComponent<Rigidbody2D> ().rotation;
		Vector2 v = Vector2.right;
		if(fireDir == -1)
		{
			r += 180f;
			v = Vector2.left;
		}
		thornBody.rotation = r;
		// Impulse strength is mass times 14 to 22; for fireDir -1 the negative sign combines with
		// the extra 180° so the push points to the cactus's local left.
		float s = fireDir * thornBody.mass * (14f + Random.value*8f);
		v = (Quaternion.Euler (0, 0, thornBody.rotation) * v);
		v.Scale (new Vector2 (s, s));
		thornBody.AddForce (v, ForceMode2D.Impulse);
	}

}
