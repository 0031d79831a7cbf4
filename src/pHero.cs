/*
 * Root of a hero figure that finds its hat and two balloons among its direct children and applies
 * skin choices to them. In play, when inGame is set, it registers as the shared HERO. Otherwise it
 * stops physics simulation on its children so the figure stays still. startGame takes the three
 * selected skins from the shop, or 1 each without one, and applies the body, hat and balloon skins
 * in turn.
 */
using UnityEngine;

public class pHero : pObj {
	public static pHero HERO = null;

	public bool inGame;
	public pHead head;

	public int skinNum = 1;

	private pHat hat;
	private pBalloon balloonL;
	private pBalloon balloonR;

	// Use this for initialization
	protected override void Start () {
		base.Start();

		if (inGame) {
			HERO = this;
		} else {
			removePhysics ();
		}

		init();
	}

	private void init () {
		for (int i=0; i<transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;

			if (child.GetComponent<pHat>()) {
				hat = child.GetComponent<pHat>();
			} else if (child.GetComponent<pBalloon>()) {

				// The first balloon child becomes the left one, and any later one is stored as the
				// right one, with the last such child kept.
				if (!balloonL) {
					balloonL = child.GetComponent<pBalloon>();
				} else {
					balloonR = child.GetComponent<pBalloon>();
				}
			}
		}
	}

	public void startGame() {
		int skin1 = 1;
		int skin2 = 1;
		int skin3 = 1;

		if (pShop.SHOP) {
			skin1 = pShop.SHOP.lSkinsSelected[0];
			skin2 = pShop.SHOP.lSkinsSelected[1];
			skin3 = pShop.SHOP.lSkinsSelected[2];
		}

	 
		setHeroSkin(skin1);
		setHatSkin(skin2);
		setBalloonSkin(skin3);
	}

	public void setHeroSkin (int skinNum_) {
		skinNum = skinNum_;
		for (int i=0; i<transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;

			if (child.GetComponent<pHeroPart>()) {
				pHeroPart part = child.GetComponent<pHeroPart>();

				// Only body parts get the hero skin here, because the hat and balloons have their
				// own setters.
				if (part is pHat || part is pBalloon) { continue;}

				part.setSkin(skinNum);
			}
		}

		// Skin 5 uses the second face frame, and every other skin uses the first.
		if (skinNum == 5) {
			head.face.gotoAndStop("aFaceSkin", 2);
		} else {
			head.face.gotoAndStop("aFaceSkin", 1);
		}
	}

	public void setHatSkin (int skinNum_) {
		// Re-runs init when this is called before Start has found the children.
		if (!hat) {
			init();
		}
		hat.setSkin(skinNum_);
	}

	public void setBalloonSkin (int skinNum_) {
		if (!balloonR) {
			init();
		}

		// The left balloon always uses skin 1; only the right balloon takes the chosen skin.
		balloonL.setSkin(1);
		balloonR.setSkin(skinNum_);
	}

	private void removePhysics () {
		for (int i=0; i<transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;

			if (child.GetComponent<Rigidbody2D>()) {
				child.GetComponent<Rigidbody2D>().simulated = false;
			}
		}
	}
}
