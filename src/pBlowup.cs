/*
 * Hidden container that, once it falls below a viewport height, wakes each direct child pItem and
 * pushes it away from the container's position. The burst happens at most once. While the parent
 * pGroup is in debug mode, it neither checks the height nor runs the base FixedUpdate.
 */
using UnityEngine;

public class pBlowup : pItem {
	private bool isBlowup = false;

	public float yBlowup = 0.85f;

	public float xPower = 1;
	public float randPower = 1;

	// Use this for initialization
	protected override void Start () {
		base.Start();

		GetComponent<SpriteRenderer>().enabled = false;
	}

	public override void destroy() {
		
		base.destroy();
	}

	
	protected override void FixedUpdate () {

		pGroup group = transform.GetComponentInParent<pGroup>();
		if (group && group.isDebug) { return;}


		if (Camera.main.WorldToViewportPoint(transform.position).y < yBlowup) {
			blowup();
		}

		
		base.FixedUpdate();
	}


	private void blowup () {
		if (isBlowup) { return;}
		isBlowup = true;

		// With randPower 1 the power ranges from 120 to 220, and all children share it; for
		// example, a random value of 0.5 gives 170.
		float power = 120 + Random.value*100 * randPower;

		for (int i=0; i<transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;

			if (child.GetComponent<pItem>()) {
				blowupItem(child.GetComponent<pItem>(), power);
			}
		}

	}

	private void blowupItem (pItem item, float power) {

		item.awake(null);

		Vector3 dif = item.transform.position - transform.position;

	
		Vector2 v = new Vector2(dif.x, dif.y);
		
		// A child sitting exactly at the container's position normalizes to a zero vector and gets
		// no push.
		v.Normalize();

		// Scaling by each child's mass makes every child accelerate the same amount.
		v *= item.GetComponent<Rigidbody2D>().mass * xPower * power;

		item.GetComponent<Rigidbody2D>().AddForce(v);
	}
	
}
