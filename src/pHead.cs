/*
 * Head of the hero in play. It registers as the shared HEAD, tracks climbed and best distance, and
 * manages the two balloons that hold the hero up. Each physics step adds upward movement to
 * distance and ramps heroSpeed up to heroSpeed0, then calls ready to start the generator. On
 * counters it also varies the balloons' gravity scales so the hero sways, and it checks whether to
 * show a glad face. burstBalloon reports lost balloons; losing both calls fall, which ends the
 * game two seconds later.
 */
using UnityEngine;

public class pHead : pHeroPart {
	public static pHead HEAD = null;

	public GameObject balloonL;
	public GameObject balloonR;
	public pBalloon bL;
	public pBalloon bR;

	public pFace face;

	public string state = "init";

	public float distance;
	public static float distanceBest;

	private float lastY;

	public int balloonsCount = 2;

	private int fRand = 0;
	private int balloonDir = 1;

	private int fcRand1 = 120;
	private int fcRand2 = 30;

	public Vector3 lastHeadPos;
	public float heroSpeed;

	private bool isFall = false;

	private bool blockGloomy = false;
	private bool blockGlad = false;

	private float heroSpeed0 = 1.75f;

	// Use this for initialization
	protected override void Start () {
		base.Start();

		// Only a head whose grandparent is named MAIN becomes HEAD and tracks distance; any other
		// copy stays passive.
		if (transform.parent.parent.name != "MAIN") { return;}

		HEAD = this;

		bL = balloonL.GetComponent<pBalloon>();
		bR = balloonR.GetComponent<pBalloon>();

		lastY = transform.position.y;
		lastHeadPos = transform.position;

		// Distance continues from the game's carried-over value, and the best distance is stored
		// per game mode.
		distance = pGame.GAME.distanceCont;
		distanceBest = pSaver.saver().loadFloat("distanceBest"+pGame.GAME.mode);
		
	}

	public override void destroy() {
		HEAD = null;


		base.destroy();
	}

	void FixedUpdate () {


		if (transform.parent.parent.name != "MAIN") { return;}

		// Only upward movement counts, so falling never lowers distance.
		if (transform.position.y > lastY) {
			distance += transform.position.y - lastY;

			if (distance > distanceBest) {
				distanceBest = distance;
				pSaver.saver().saveFloat("distanceBest"+pGame.GAME.mode, distanceBest);
			}
		}
		lastY = transform.position.y;

		// heroSpeed rises by 0.01 per step; from 0 it reaches 1.75 after 175 steps, and ready runs
		// on the step where it gets capped.
		if (heroSpeed < heroSpeed0) {
			heroSpeed += 0.01f;

			if (heroSpeed > heroSpeed0) {
				heroSpeed = heroSpeed0;

				ready();

			}

		}

		if (balloonsCount > 0) {
			fRand ++;

			if (fRand % fcRand1 == 0) {
				randBalloons1 ();
			}

			if (fRand % fcRand2 == 0) {
				randBalloons2 ();
			}
		}

		checkGlad();
	
	}

	private void ready() {
		state = "normal";

		if (pGen.GEN) { pGen.GEN.startGen(); }
	}

	private void randBalloons1 () {


		if (pGen.GEN && pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial) {
			return;
		}

		if (balloonsCount == 1) {
			return;
		}

		// dd is from 1.2 to 1.4 and is inverted on alternate calls. For example, dd 1.25 on an
		// inverting call becomes 0.8, so the left balloon gets 0.8 × startG and the right 1.25 ×
		// startG; the next call reverses the imbalance.
		float dd = 1.2f + Random.value * 0.2f;

		if (balloonDir == 1) {
			dd = 1/dd;
		}

		balloonDir *= -1;

		if (balloonL) {
			balloonL.GetComponent<Rigidbody2D>().gravityScale = bL.startG * dd;
		}
		if (balloonR) {
			balloonR.GetComponent<Rigidbody2D>().gravityScale = bR.startG / dd;
		}

		// The next period is 108 to 132 steps; randBalloons2 shortens it to 36 to 44.
		fcRand1 = (int) (120 * (0.9f+Random.value * 0.2f));
	}

	private void randBalloons2 () {

		if (pGen.GEN && pGen.GEN.currentGroup && pGen.GEN.currentGroup.isTutorial) {
			return;
		}

		// With one balloon left, the head gets a random sideways push instead.
		if (balloonsCount == 1) {
			randHead ();
			return;
		}

		if (balloonL) {
			balloonL.GetComponent<Rigidbody2D>().gravityScale *= 0.95f+Random.value * 0.1f;
		}
		if (balloonR) {
			balloonR.GetComponent<Rigidbody2D>().gravityScale *= 0.95f+Random.value * 0.1f;
		}
		fcRand1 = (int) (40 * (0.9f+Random.value * 0.2f));
	}

	private void randHead () {
		// Gives a horizontal impulse of up to ±2 × mass.
		Vector2 vForce = new Vector2(GetComponent<Rigidbody2D>().mass*(-1f+Random.value*2) * 2, 0);
		GetComponent<Rigidbody2D>().AddForce(vForce, ForceMode2D.Impulse);
	}

	public void burstBalloon (pBalloon balloon) {
		if (balloon == bL) {
			balloonsCount -= 1;
			balloonL = null;
			bL = null;

			if (bR) {
				// The remaining balloon's base gravity scale is multiplied by 1.95, so it can
				// carry the hero alone.
				bR.startG *= 1.95f;
				bR.GetComponent<Rigidbody2D>().gravityScale = bR.startG; 
			}



		} else if (balloon == bR) {
			balloonsCount -= 1;
			balloonR = null;
			bR = null;

			if (bL) {
				bL.startG *= 1.95f;
				bL.GetComponent<Rigidbody2D>().gravityScale = bL.startG; 
			}
		}

		if (balloonsCount == 0) {
			fall();

			return;
		}
	}

	private void fall() {
		if (isFall) { return;}

		isFall = true;

		if (pHero.HERO.skinNum != 5) {
			face.playAnim("aFaceFall", 1.0f);
			face.fall();
		}
	
		pMedia.media().playSound(gameObject, "mHeroFall");

		Invoke ("lostGame", 2f);
	 }

	private void lostGame () {
		pGame.GAME.lostGame();
	}

	public pObj getTarget() {

		// Returns the head while both balloons are alive, and the single surviving balloon once
		// one has burst.
		if (bL && bR) {
			return this;
		} else if (bL) {
			return bL;
		} else if (bR) {
			return bR;
		}

		return this;
	}

	public void goGloomy() {
		if (isFall) { return;}
		if (face.isEyesHidden) { return;}
		if (blockGloomy) { return;}
		blockGloomy = true;
		// Blocks further gloomy reactions for 3 to 4 s.
		Invoke ("resetBlockGloomy", 3+Random.value*1);


		if (pHero.HERO.skinNum != 5) {
			face.playAnim("aFaceGloomy", 1.0f);
			face.hideEyes();
		}
		pMedia.media().playSound(gameObject, "mHeroGloomy");
	}

	private void resetBlockGloomy () { blockGloomy = false;}


	private void checkGlad() {
		if (!pGen.GEN  || !pGen.GEN.currentGroup) { return;}

		if (pGen.GEN.groupNum <= 2) { return;}

		// The glad face only triggers after group 2, in groups whose name starts with "g00_01",
		// when the hero is within 6 units vertically of the group's second child.
		if (pGen.GEN.currentGroup.name.IndexOf("g00_01") != 0) { return;}

		if (pGen.GEN.currentGroup.transform.childCount < 2) { return;}

		GameObject target = pGen.GEN.currentGroup.transform.GetChild(1).gameObject;


		if (Mathf.Abs((transform.position - target.transform.position).y) < 6) {
			goGlad();
		}

	}

	private void goGlad () {

		if (isFall) { return;}
		if (blockGlad) { return;}
		blockGlad = true;
		Invoke ("resetBlockGlad", 5f);

		// The block is already set, so this skip still holds off another glad reaction for 5 s.
		if (pGen.GEN.groupNumCont == pGen.GEN.groupNum) { return;}

		if (pHero.HERO.skinNum != 5) {
			face.playAnim("aFaceGlad", 1.0f);
			face.hideEyes();
		}
		pMedia.media().playSound(gameObject, "mHeroGlad");
	}
	private void resetBlockGlad () { blockGlad = false;}
}
