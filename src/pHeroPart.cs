/*
 * Base for hero body parts: multiplies each part's rigidbody mass by 1000 at start, switches its
 * sprite animation to a skin frame, and reports touches from items or circles to the head so it
 * can look gloomy.
 */
using UnityEngine;

public class pHeroPart : pObj {
	protected int skinNum = 1;

	public string skinAnimName = string.Empty;

	// Use this for initialization
	protected override void Start () {
		base.Start();

		if (GetComponent<Rigidbody2D>()) {
			GetComponent<Rigidbody2D>().mass *= 1000;
		}
	}

	public void setSkin (int skinNum_) {
		skinNum = skinNum_;

		if (skinAnimName == string.Empty) { return;}

		int num = skinNum;

		if (name.IndexOf("pHand") == 0) {
			// Hands use two frames per skin, so skin 1 maps to frame 1, skin 2 to 3 and skin 3 to
			// 5.
			num = 1 + (skinNum - 1) * 2;
		}

		gotoAndStop(skinAnimName, num);
	}

	public void setSkinOpenHand () {

		// Moves one frame past lastFrameNum; for hands that is the even frame following the skin's
		// frame.
		gotoAndStop(skinAnimName, lastFrameNum + 1);
	}

	void OnCollisionEnter2D(Collision2D col) {
		if (col.gameObject.GetComponent<pItem>() || col.gameObject.GetComponent<pCircle>()) {

			touchItem ();
		}
    }

	private void touchItem () {
		pHead.HEAD.goGloomy();
	}
	
}
