/*
 * Drives a flying enemy through a small string state machine, and FixedUpdate hands each physics
 * step to the step method for the current state. The bat starts in "fly" and hovers around its
 * spawn height. Timers set up in Start, or viewport-height thresholds checked in stepFly, move it
 * into "flyToHero", "flyVert" or "flySide". Any collision moves it into "flyAway", and no other
 * transition leaves that state. Each state works by setting the Rigidbody2D's gravity scale and
 * adding forces, and most of those forces are scaled by mass times drag.
 */
using UnityEngine;

public class pBat : pItem {
	/// <summary>
	/// Sign of the horizontal patrol force; stepFlyHoriz flips it at x = ±2.75, and 0 turns
	/// patrolling off.
	/// </summary>
	public int dirHoriz = 0;

	public bool isFlyToHero = false;
	public bool isTriggerBeforFTH = false;
	public bool needFollow = true;
	/// <summary>
	/// Used only when yStartToHero is 0; otherwise the chase starts from a viewport height instead
	/// of a timer.
	/// </summary>
	public float delayToHero = 0;
	public float yStartToHero = 0;
	/// <summary>
	/// Height above the head's rigidbody position that the chase aims at.
	/// </summary>
	public float dyToHero = 2f;

	
	/// <summary>
	/// Sign of the vertical force used in "flyVert"; a nonzero value turns gravity off in Start
	/// even before the climb or dive begins.
	/// </summary>
	public int dirVert = 0;
	public float delayVert = 0;
	public float yStartVert = 0;

	/// <summary>
	/// Viewport y below which the bat switches to "flySide"; 0 disables it.
	/// </summary>
	public float yStartFlySide = 0;


	public bool isFlyAvayVert = false;

	/// <summary>
	/// Half-height of the hover band around posStart.y; randFlutter resets it to a value from 0.075
	/// to 0.125.
	/// </summary>
	private float dFlutter = 0.1f;

	private Vector2 posStart;

	private string state = "fly";

	/// <summary>
	/// Computed once in flyAway and then re-applied unchanged every step.
	/// </summary>
	private Vector2 vForceAway;
	private Vector2 vForceSide;
	private float forceToHero;

	// Use this for initialization
	protected override void Start () {
		base.Start();

		playAnim("aBatFly", 5.0f);

		posStart = GetComponent<Rigidbody2D>().position;

		randFlutter();

		if (isFlyToHero) {
			GetComponent<Rigidbody2D>().gravityScale = 0;

			// Only startFlyVert and startFlyToHero set the collider back to solid, so until then
			// the bat passes through things.
			if (isTriggerBeforFTH) {
				GetComponent<PolygonCollider2D>().isTrigger = true;
			}

			// With a height threshold set, stepFly starts the chase instead of a timer.
			if (yStartToHero == 0) {
				Invoke("startFlyToHero", delayToHero);
			}
		} else if (dirVert != 0) {
			GetComponent<Rigidbody2D>().gravityScale = 0;

			if (yStartVert == 0) {
				Invoke("startFlyVert", delayVert);
			}
		}

		// A bat that starts below the bottom of the view begins as a trigger, so it cannot collide
		// before a start method makes it solid.
		if (Camera.main.WorldToViewportPoint(transform.position).y < 0) {
			GetComponent<PolygonCollider2D>().isTrigger = true;
		}

	}

	private void startFlyVert() {
		if (state == "flyAway") { return;}

		state = "flyVert"; 

		GetComponent<PolygonCollider2D>().isTrigger = false;
	}

	private void startFlyToHero() {
		if (state == "flyAway") { return;}

		state = "flyToHero";

		GetComponent<PolygonCollider2D>().isTrigger = false;

		// Gives a force from 400 to 600 that, unlike the other states' forces, is not scaled by
		// mass or drag.
		forceToHero = 400+Random.value*200;

		setAnimSpeed(7.5f);
	}

	protected override void FixedUpdate () {
		base.FixedUpdate();

		if (isDestroyed) {return;}

		if (state == "fly") {
			stepFly();
		} else if (state == "flyToHero") {
			stepFlyToHero();
		} else if (state == "flyVert") {
			stepFlyVert();
		} else if (state == "flyAway") {
			stepFlyAway();
		} else if (state == "flySide") {
			stepFlySide();
		}
	}

	private void stepFlyVert() {
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();

		Vector2 vF = new Vector2(0, rb2D.mass * rb2D.drag * dirVert * 4.5f);
		rb2D.AddForce(vF);
	}

	private void stepFlyToHero() {
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();

		if (pHead.HEAD) {

			Vector2 v = pHead.HEAD.GetComponent<Rigidbody2D>().position;
			v.y += dyToHero;

			// When the bat is lower than 1.25 above the head, it aims 4 units higher. For example,
			// with the head at y 0 and dyToHero 2, a bat at y 1 aims at y 6, while a bat at y 2
			// aims at y 2.
			if (transform.position.y < pHead.HEAD.transform.position.y + 1.25f) {
				v.y += 4;
			}

			v -= rb2D.position;
			v.Normalize();
			v *= forceToHero;
			rb2D.AddForce(v);
		}
	}


	private void stepFly() {

		// A bat waiting for its timer, or offscreen, is carried along with the camera movement so
		// it keeps its place on screen; one that waits for a height is not, so it can reach it.
		if ((isFlyToHero && needFollow && yStartToHero == 0) || Camera.main.WorldToScreenPoint(transform.position).y < -0.1f) {
			Vector3 v = transform.position;
			v += pCamera.CAMERA.vLastMove;
			transform.position = v;
			return;
		}


		// Hovering is an on/off controller: leaving the band below the start height sets a
		// negative gravity scale so the bat rises, and leaving it above sets a positive one so it
		// sinks; inside the band the last scale keeps acting.
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();

		if (rb2D.position.y < posStart.y-dFlutter) {
			flutterUp();
		} else if (rb2D.position.y > posStart.y+dFlutter) {
			flutterDown();
		}

		if (dirHoriz != 0) {
			stepFlyHoriz();
		}

		// Once a start method changes the state, stepFly no longer runs, so each threshold fires
		// at most once.
		if (yStartToHero != 0) {
			if (Camera.main.WorldToViewportPoint(transform.position).y < yStartToHero) {
				startFlyToHero();
			} 
		}

		if (yStartVert != 0) {
			if (Camera.main.WorldToViewportPoint(transform.position).y < yStartVert) {
				startFlyVert();

			}
		}

		if (yStartFlySide != 0) {
			if (Camera.main.WorldToViewportPoint(transform.position).y < yStartFlySide) {
				flySide();

			}
		}
	}

	private void stepFlyHoriz() {
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();

		// Clamps the bat back to the ±2.75 bound before reversing, so it cannot drift past the
		// edge.
		if (rb2D.position.x > 2.75f) {
			rb2D.position = new Vector2(2.75f, rb2D.position.y);
			dirHoriz *= -1;
		} else if (rb2D.position.x < -2.75f) {
			rb2D.position = new Vector2(-2.75f, rb2D.position.y);
			dirHoriz *= -1;
		}

		Vector2 vF = new Vector2(rb2D.mass * rb2D.drag * dirHoriz * 2.5f, 0);
		rb2D.AddForce(vF);
	}

	private void flutterUp() {
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
		if (rb2D) {
			// Gives a negative gravity scale from -0.5 to -1.5, which lifts the bat.
			rb2D.gravityScale = -(0.5f+Random.value*1f);
		}

		randFlutter ();
	}

	private void flutterDown() {

		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
		if (rb2D) {
			// Gives a positive gravity scale from 0.25 to 0.75, which lets the bat sink.
			rb2D.gravityScale = 0.25f+Random.value*0.5f;
		}

		randFlutter ();
	}

	private void randFlutter() {
		dFlutter = 0.1f * (0.75f+Random.value*0.5f);
	}

	protected override void OnCollisionEnter2D(Collision2D col) {
	
		flyAway(col);
    }

	private void flyAway(Collision2D col) {

		if (state == "flyAway") { return;}

		state = "flyAway";

		PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();
		if (polygonCollider) {

			if (isFlyAvayVert) {
				vForceAway = new Vector2(0.75f, 1.15f);
			} else {
				vForceAway = new Vector2(1.25f, 0.35f);
			}

			// A contact point to the right of the bat sends it left. For example, a contact at x
			// 1.0 with the bat at x 0.5 turns 1.25 into -1.25.
			if (col.contacts[0].point.x > transform.position.x) {
				vForceAway.x *= -1;
			}


			Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
			if (rb2D) {
				// With gravity off, only this force and the body's drag move the bat from now on.
				vForceAway *= rb2D.mass * rb2D.drag * 5;
				rb2D.gravityScale = 0;
			}
		}

		setAnimSpeed(10);

		pMedia.media().playSound(gameObject, "mBatPrickle");
	}

	private void stepFlyAway() {
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
		if (rb2D) {
			rb2D.AddForce(vForceAway);
		}
	}

	private void flySide() {

		if (state == "flySide" || state == "flyAway") { return;}

		state = "flySide";

		vForceSide = new Vector2(-1f, 0);

		// A bat in the right half of the view flies right and one in the left half flies left, so
		// it always heads to the nearer edge.
		if (Camera.main.WorldToViewportPoint(transform.position).x > 0.5f) {
			vForceSide.x *= -1;
		}


		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
		if (rb2D) {
			vForceSide *= rb2D.mass * rb2D.drag * 5;
			rb2D.gravityScale = 0;
		}

		setAnimSpeed(10);
	}

	private void stepFlySide() {
		Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
		if (rb2D) {
			rb2D.AddForce(vForceSide);
		}
	}
}
