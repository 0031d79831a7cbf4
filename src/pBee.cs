/*
 * Chases the hero's balloons with random impulses that grow with the square root of the bee
 * group's wave number. It also turns the bee's body toward its velocity with a small torque. Start
 * snaps the rotation once and begins a fly1 timer chain that reschedules itself, and each fly1
 * also schedules one stronger fly2 burst. FixedUpdate destroys the bee once it leaves the view low
 * or far to the sides. Touching a pCircle burns it and destroys it 1.5 s later.
 */
using UnityEngine;


public class pBee : pItem {
	
	// Use this for initialization
	protected override void Start () {
		base.Start();

		Vector3 v = transform.position;
		v.z = -6;
		transform.position = v;

		playAnim("aBeeFly", 1.0f);

		fly1();

		setDir(true);
	}

	protected override void FixedUpdate () {

		if (isDestroyed) {return;}
		Vector3 pos = transform.position;
		pos = Camera.main.WorldToViewportPoint(pos);

		// Destroys the bee below viewport y -0.05, or in the lower half when it is more than a
		// quarter of the view width off either side.
		if (pos.y < -0.05f || (pos.y < 0.5f && (pos.x < -0.25f || pos.x > 1.25f))) {
			destroy();
			return;
		}
		
		setDir();
	}


	private void fly1() {

		int waveNum = pGroupBee.GB.waveNum;
		// For example, waveNum 4 gives forceF 0.5 + 2 × 0.15 = 0.8 and forceTarget 2 + 2 × 2 = 6.
		float forceF = 0.5f + Mathf.Pow(waveNum, 0.5f) * 0.15f;
		float forceTarget = 2 + Mathf.Pow(waveNum, 0.5f) * 2;
		stepFly(forceF, 1, forceTarget);
		// fly1 repeats every 0.25–0.5 s, and each call also queues one fly2 1.25–2.5 s later, so
		// fly2 runs about as often once the chain is going.
		Invoke("fly1", 0.25f+Random.value*0.25f);
		Invoke("fly2", 1.25f+Random.value*1.25f);
	}

	private void fly2() {
		int waveNum = pGroupBee.GB.waveNum;
		float forceF = 1.25f + Mathf.Pow(waveNum, 0.5f) * 0.3f;
		float forceTarget = 1 + Mathf.Pow(waveNum, 0.5f) * 1;
		stepFly(forceF, 0.5f, forceTarget);
	}

	private void setDir (bool isForce=false) {
		Rigidbody2D rb2D = transform.GetComponent<Rigidbody2D>();

		Vector2 v = rb2D.velocity;

		float dir = 0;
		// Rotation 0 points up. A velocity of (1, 1) gives -45°, and (1, -1) gives -135°; zero
		// vertical velocity leaves dir at 0.
		if (v.y > 0) {
			dir = -Mathf.Atan(v.x/v.y);
		} else if (v.y < 0) {
			dir = -Mathf.Atan(v.x/v.y)-Mathf.PI;
		} 

		if (isForce) {
			rb2D.rotation = dir*180/Mathf.PI;
		} else {

			float d = (dir*180/Mathf.PI-rb2D.rotation);
			// Adds a small torque proportional to the angle gap, so the bee turns gradually
			// instead of snapping.
			d *= 0.0004f;
			rb2D.AddTorque(d);
		}
	}

	private void stepFly (float force, float rForce, float rTarget=5) {
		GameObject target = getTarget();

		if (!target) {return;}

		Rigidbody2D rb2D = transform.GetComponent<Rigidbody2D>();

		


		Vector3 v = target.transform.position;
		v -= transform.position;
		// Offsets the aim by up to ±rTarget on each axis before normalizing, so larger values give
		// a looser aim.
		v += new Vector3(-rTarget + Random.value*rTarget*2, -rTarget + Random.value*rTarget*2, 0);
		
		v.Normalize();

		float mass = rb2D.mass;
		// Impulse size is mass × force × (1 up to 1 + rForce), so fly2's rForce of 0.5 varies less
		// than fly1's 1.
		mass *= force + Random.value*(rForce*force);
		v *= mass;
	

		rb2D.AddForce(v, ForceMode2D.Impulse);
	}

	private GameObject getTarget () {

		
		GameObject target0 = pHead.HEAD.balloonL;
		if (!target0) {
			target0 = pHead.HEAD.balloonR;
		}
		if (!target0) {
			target0 = pHead.HEAD.gameObject;
		}

		GameObject target1 = pHead.HEAD.balloonR;
		if (!target1) {
			target1 = pHead.HEAD.balloonL;
		}
		if (!target1) {
			target1 = pHead.HEAD.gameObject;
		}

		// Bees in the left half of the view go for the left balloon first and those in the right
		// half for the right one; each falls back to the other balloon, then to the head.
		if (Camera.main.WorldToViewportPoint(transform.position).x < 0.5f) {
			return target0;
		}

		return target1;
	}

	protected override void OnCollisionEnter2D(Collision2D col) {

		var othersObj = col.gameObject.GetComponent<MonoBehaviour>();

		if (othersObj is pCircle) {
			die();
		}
    }

	private void die() {

		 playAnim("aBurn01", 1.0f);

		Rigidbody2D rb2D = transform.GetComponent<Rigidbody2D>();
		// Disabling the collider stops further hits, and the higher drag slows the bee while the
		// burn plays.
		rb2D.GetComponent<CapsuleCollider2D>().enabled = false;
		rb2D.drag = 5;

		pMedia.media().playSound(gameObject, "mFireDie");

		Invoke("destroy", 1.5f);

	}

	private void burnEnd () {
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
