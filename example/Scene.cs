/*
 * Builds in code every object the game's scripts look for, and registers under Resources paths the
 * prefabs, sounds and group layouts that they load by name. build registers sounds, item prefabs
 * and group prefabs first, because the hero template and the cactus thorn are fetched back from
 * Resources right after. Only then does it make the camera, generator, shield circle, background,
 * shop and level selector, and finally pGame, whose Start reaches pGen, pCamera, pCircle and pBg
 * through their static fields. Small helpers (obj, part, item, body, joint, anim, clip) each add
 * one piece, so the builders read as lists of placed parts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the scene that the scripts expect, with the prefabs, sounds and
/// animation clips that they load. Art is a blank placeholder.
/// </summary>
public static class Scene
{
	/// <summary>
	/// pMedia loads each sound as "Sounds/" plus its name and plays nothing when the load fails, so
	/// a name missing here is silent rather than an error.
	/// </summary>
	public static readonly string[] sounds = { "mBurst", "mBatPrickle", "mFireDie", "mHeroFall", "mHeroGloomy", "mHeroGlad", "mClick01", "mClick02" };

	/// <summary>
	/// Loads a new scene; scripts start in the order they are added, so pGame comes last.
	/// </summary>
	public static void build (int mode = 1)
	{
		SceneManager.LoadScene("main");

		foreach (string s in sounds) 
		{
			// The clip carries only a name and is registered under the same path that
			// pMedia.playSound loads.
			Resources.Add("Sounds/" + s, new AudioClip { name = s });
		}

		// buildItems has to run before the load two lines down, because it registers
		// "Prefabs/pHero" and also "Items/pThorn01", which buildGroups reads for the cactus.
		buildItems();
		buildGroups();
		// This is the template that pGame.newRun copies with Instantiate at the start of each run;
		// the shop's preview hero is built apart.
		GameObject hero0 = Resources.Load<GameObject>("Prefabs/pHero");

		// At z -10 the camera stands behind everything else, and the circle sits at z -4.
		GameObject cam = obj("Main Camera", null, 0, 0, -10);
		// An orthographic size of 7.25 shows 14.5 world units of height, which is the scale
		// Program.drag uses to turn world moves into screen pixels.
		cam.AddComponent<Camera>().orthographicSize = 7.25f;
		cam.AddComponent<pCamera>();

		pGen gen = obj("pGen").AddComponent<pGen>();
		gen.itemsParent = obj("items");
		gen.tInfoDebug = obj("tInfo").AddComponent<Text>();

		// This is the shield that the finger drags, and it reaches the items through physics.
		GameObject circle = obj("pCircle", null, 0, 1, -4);
		circle.AddComponent<SpriteRenderer>();
		// Mass 10 with gravity scale 0: the shield does not fall and is only moved by its joint.
		body(circle, RigidbodyType2D.Dynamic, 10, 0);
		circle.AddComponent<CircleCollider2D>().radius = 0.6f;
		// The target (0, 1) equals the circle's own position, so at first the joint pulls it
		// nowhere.
		circle.AddComponent<TargetJoint2D>().target = new Vector2(0, 1);
		circle.AddComponent<pCircle>();
		obj("fire", circle.transform).SetActive(false);

		GameObject bg = obj("pBg");
		bg.AddComponent<pBg>();
		// pClouds records this local (0, 3) in Start and goes back to it on each startGame.
		obj("pClouds", bg.transform, 0, 3).AddComponent<pClouds>();

		obj("pLocation").AddComponent<pLocation>();
		obj("pDim").AddComponent<pDim>();
		obj("pAds").AddComponent<pAds>();
		GameObject video = obj("bVideo");
		video.AddComponent<Button>();
		video.AddComponent<pVideoAvailable>();

		buildShop(hero0);

		GameObject selector = obj("pLevelSelector");
		pLevelIcon icon = obj("pLevelIcon", selector.transform).AddComponent<pLevelIcon>();
		icon.tLabel = obj("tLabel", icon.transform).AddComponent<Text>();
		icon.init(0, 1);

		// The fields are set right after AddComponent, ahead of pGame's Start, which needs hero0
		// at once for its first run.
		pGame game = obj("MAIN").AddComponent<pGame>();
		game.hero0 = hero0;
		game.levelSelector = selector;
		game.mode = mode;
	}

	static void buildShop (GameObject hero0)
	{
		// The same object is both the registered "Prefabs/pCell" and the cell0 template handed to
		// pShop.
		GameObject cellObj = prefab("Prefabs/pCell", obj("pCell"));
		pCell cell = cellObj.AddComponent<pCell>();
		cell.tTitle = obj("tTitle", cellObj.transform).AddComponent<Text>();
		// The shop cell shows a hero built with inGame false, separate from the run's hero.
		cell.hero = hero(false, cellObj.transform).GetComponent<pHero>();
		cell.adsShopButton = obj("bAdsShop", cellObj.transform).AddComponent<Button>();
		cell.selectButton = obj("bSelect", cellObj.transform).AddComponent<Button>();
		cell.frame = obj("frame", cellObj.transform);
		cell.frame.AddComponent<SpriteRenderer>();
		cell.frame0 = new Sprite { name = "frame0" };
		cell.frame1 = new Sprite { name = "frame1" };

		GameObject shopObj = obj("pShop");
		List<pScroll> scrolls = new List<pScroll>();
		List<pTab> tabs = new List<pTab>();
		for (int i = 0; i < 3; i++) 
		{
			scrolls.Add(obj("pScroll" + i, shopObj.transform).AddComponent<pScroll>());
			// The three tabs sit 2 units apart at y 5: x is -2, 0 and 2 for i = 0, 1 and 2.
			GameObject tab = obj("pTab" + i, shopObj.transform, -2 + 2 * i, 5);
			tab.AddComponent<Image>();
			tab.AddComponent<Button>();
			tabs.Add(tab.AddComponent<pTab>());
			tabs[i].sprite0 = new Sprite { name = "tab0" };
			tabs[i].sprite1 = new Sprite { name = "tab1" };
		}
		// The closing clip calls shopClosed at 0.3 s, its very end.
		anim(shopObj, clip("aShopOpen", 0.3f), clip("aShopClose", 0.3f, false, "shopClosed", 0.3f));
		pShop shop = shopObj.AddComponent<pShop>();
		shop.cell0 = cell;
		shop.lScrolls = scrolls;
		shop.lTabs = tabs;
	}

	/// <summary>
	/// The hero: head with face, eyes and pupils, body, hands, hat, and two balloons, each tied by a
	/// hinge to a rope that is tied to a hand. The balloons' lift carries the rest.
	/// </summary>
	static GameObject hero (bool inGame, Transform parent = null)
	{
		GameObject root = obj("pHero", parent);
		pHero h = root.AddComponent<pHero>();
		h.inGame = inGame;

		// The arguments are name, parent, x, y, mass, gravity scale and collider radius, then the
		// clips: the head is at y -4 with mass 0.1 and radius 0.45, and has a 10-frame skin.
		GameObject headObj = part("pHead", root, 0, -4, 0.1f, 1, 0.45f, skinClip("aHeadSkin", 10));
		pHead head = headObj.AddComponent<pHead>();
		head.skinAnimName = "aHeadSkin";
		h.head = head;

		GameObject faceObj = obj("pFace", headObj.transform);
		// Both the gloomy and the glad clips end by calling showEyes at 1 s.
		anim(faceObj, skinClip("aFaceSkin", 2), clip("aFaceFall", 1), clip("aFaceGloomy", 1, false, "showEyes", 1), clip("aFaceGlad", 1, false, "showEyes", 1));
		pFace face = faceObj.AddComponent<pFace>();
		GameObject eyesObj = obj("pEyes", faceObj.transform);
		anim(eyesObj, clip("aEyesBlink", 0.2f));
		face.eyes = eyesObj.AddComponent<pEyes>();
		face.pupil1 = obj("pupil1", faceObj.transform, -0.15f, 0.05f);
		face.pupil2 = obj("pupil2", faceObj.transform, 0.15f, 0.05f);
		head.face = face;

		GameObject bodyObj = part("pBody", root, 0, -4.8f, 0.1f, 1, 0.4f, skinClip("aBodySkin", 10));
		bodyObj.AddComponent<pHeroPart>().skinAnimName = "aBodySkin";
		// The hinge sits on the body and connects to the head's Rigidbody2D, so the body swings
		// from the head.
		joint<HingeJoint2D>(bodyObj, headObj);

		GameObject[] hands = new GameObject[2];
		for (int i = 0; i < 2; i++) 
		{
			// The hands are at x -0.6 and 0.6 with mass 0.02, and each is hinged to the body.
			hands[i] = part(i == 0 ? "pHandL" : "pHandR", root, i == 0 ? -0.6f : 0.6f, -4.5f, 0.02f, 1, 0.15f, skinClip("aHandSkin", 20));
			hands[i].AddComponent<pHeroPart>().skinAnimName = "aHandSkin";
			joint<HingeJoint2D>(hands[i], bodyObj);
		}

		GameObject hatObj = part("pHat", root, 0, -3.5f, 0.02f, 1, 0.3f, skinClip("aHatSkin", 8));
		hatObj.AddComponent<pHat>().skinAnimName = "aHatSkin";
		// A fixed joint rather than a hinge keeps the hat from turning on the head.
		joint<FixedJoint2D>(hatObj, headObj);

		GameObject[] ropes = new GameObject[2];
		for (int i = 0; i < 2; i++) 
		{
			// Radius 0 gives the ropes no collider, and the null literal becomes the params array
			// itself, so part adds no Animator.
			ropes[i] = part(i == 0 ? "pRopeL" : "pRopeR", root, i == 0 ? -0.7f : 0.7f, -3.6f, 0.01f, 1, 0, null);
			ropes[i].AddComponent<pHeroPart>();
			joint<HingeJoint2D>(ropes[i], hands[i]);
		}

		for (int i = 0; i < 2; i++) 
		{
			// Gravity scale -1 makes each balloon of mass 1 pull upward; with the two balloons at
			// mass 2 against about 0.28 for all the other parts, the hero rises.
			GameObject balloonObj = part(i == 0 ? "pBalloonL" : "pBalloonR", root, i == 0 ? -0.8f : 0.8f, -2.4f, 1, -1, 0.5f,
				skinClip("aBalloonSkin", 11), clip("aBalloonBurst", 0.3f, false, "endBurst", 0.3f));
			balloonObj.AddComponent<pBalloon>().skinAnimName = "aBalloonSkin";
			joint<HingeJoint2D>(balloonObj, ropes[i]);
			// The head keeps both balloons by side.
			if (i == 0) head.balloonL = balloonObj; else head.balloonR = balloonObj;
		}

		return root;
	}

	static GameObject part (string name, GameObject root, float x, float y, float mass, float gravity, float radius, params AnimationClip[] clips)
	{
		GameObject go = obj(name, root.transform, x, y);
		go.AddComponent<SpriteRenderer>();
		body(go, RigidbodyType2D.Dynamic, mass, gravity);
		// Only a positive radius adds a collider, which is how the ropes stay without one.
		if (radius > 0) go.AddComponent<CircleCollider2D>().radius = radius;
		// A null array skips the Animator, while an empty params list still adds one with no
		// clips.
		if (clips != null) anim(go, clips);
		return go;
	}

	static void buildItems ()
	{
		// The run's hero prefab has no parent and inGame set to true.
		prefab("Prefabs/pHero", hero(true));

		GameObject bee = prefab("Items/pBee01", obj("pBee01"));
		bee.AddComponent<SpriteRenderer>();
		// Gravity scale 0.1 and drag 1 let the bee sink slowly.
		body(bee, RigidbodyType2D.Dynamic, 1, 0.1f).drag = 1;
		bee.AddComponent<CapsuleCollider2D>().size = new Vector2(0.4f, 0.6f);
		anim(bee, clip("aBeeFly", 0.5f, true), clip("aBurn01", 0.5f, false, "burnEnd", 0.5f));
		bee.AddComponent<pBee>();

		// These five items get only the defaults from item: a dynamic body of mass 1 and a round
		// collider.
		foreach (string s in new[] { "pCactus03", "pCactus04", "pCactus05", "pStone01_2", "pBoard01" }) 
		{
			prefab("Items/" + s, item<pItem>(null, s, 0, 0, RigidbodyType2D.Dynamic).gameObject);
		}

		// item adds a round collider, which is shrunk to radius 0.15 here.
		pThorn thorn = item<pThorn>(null, "pThorn01", 0, 0, RigidbodyType2D.Dynamic);
		thorn.GetComponent<CircleCollider2D>().radius = 0.15f;
		thorn.GetComponent<Rigidbody2D>().gravityScale = 0.2f;
		thorn.canLeaveScreen = true;
		prefab("Items/pThorn01", thorn.gameObject);
	}

	static void buildGroups ()
	{
		// start rocks of each mode, below the hero
		for (int m = 1; m <= 2; m++) 
		{
			// There is one start group per mode: "g00/g00_11" for mode 1 and "g00/g00_12" for mode
			// 2.
			GameObject rocks = group("g00/g00_1" + m, 0, 8.5f);
			item<pItem>(rocks, "pRock01", -3, -6.5f, RigidbodyType2D.Static).isSleep = true;
			item<pItem>(rocks, "pRock02", 3, -6.5f, RigidbodyType2D.Static).isSleep = true;
		}

		// level marker: the Text shows the level number
		GameObject marker = group("g00/g00_01", 0, 6);
		// tNum is the marker's child Text.
		pMarker m1 = item<pMarker>(marker, "pMarker01", 0, 9, null);
		obj("tNum", m1.transform).AddComponent<Text>();
		item<pMarker>(marker, "pMarker02", 0, 9.5f, null);

		// The tutorial group uses period 3 instead of the default 8.5.
		GameObject tutorial = group("g00/g00_02", 0, 3);
		tutorial.GetComponent<pGroup>().isTutorial = true;
		item<pItem>(tutorial, "pRock01", -2, 11, RigidbodyType2D.Static).isSleep = true;
		item<pItem>(tutorial, "pRock02", 2, 11, RigidbodyType2D.Static).isSleep = true;

		// A single sleeping rock makes up this group, with period 6.
		item<pItem>(group("g00/g00_03", 0, 6), "pRock01", 2, 12, RigidbodyType2D.Static).isSleep = true;

		// g01: rocks that sleep, spin, flip, hang, turn dynamic, or are thrown
		GameObject g = group("g01/g01_01", 1);
		item<pItem>(g, "pRock01", -2.2f, 10, RigidbodyType2D.Static).isSleep = true;
		// This static rock gets an angular velocity of 90 and a yStartAV of 0.8.
		pItem spin = item<pItem>(g, "pRock02", 2, 11, RigidbodyType2D.Static);
		spin.aVelocity = 90;
		spin.yStartAV = 0.8f;
		// Gravity scale 0 keeps this dynamic rock in place until its scripts move it.
		pItem flip = item<pItem>(g, "pRock03", 2, 13, RigidbodyType2D.Dynamic);
		flip.isFlip = true;
		flip.yStartAV = 0.7f;
		flip.GetComponent<Rigidbody2D>().gravityScale = 0;
		pItem nail = item<pItem>(g, "pNail01", -2, 16, RigidbodyType2D.Static);
		pItem hanging = item<pItem>(g, "pRock04", -2, 15, RigidbodyType2D.Dynamic);
		// The dynamic rock hangs from the static nail by a distance joint, so it swings 1 unit
		// below the nail.
		joint<DistanceJoint2D>(hanging.gameObject, nail.gameObject);

		g = group("g01/g01_02", 3);
		// This rock starts static with yStartDyn set to 0.6.
		pItem dyn = item<pItem>(g, "pRock05", -2, 10, RigidbodyType2D.Static);
		dyn.yStartDyn = 0.6f;
		dyn.canLeaveScreen = true;
		pThrow boulders = item<pThrow>(g, "pThrow01", 3.5f, 12, null);
		boulders.isBoulder = true;
		boulders.xPower = 0.6f;
		// This rock is static and gets isAwakeOnlyByCircle.
		item<pItem>(g, "pRock06", 1.8f, 14, RigidbodyType2D.Static).isAwakeOnlyByCircle = true;

		// g02: bats
		g = group("g02/g02_01", 1);
		item<pBat>(g, "pBat01", -2, 11, RigidbodyType2D.Dynamic).dirHoriz = 1;
		item<pBat>(g, "pBat02", 2, 14, RigidbodyType2D.Dynamic).yStartFlySide = 0.5f;

		g = group("g02/g02_02", 3);
		pBat toHero = item<pBat>(g, "pBat03", 0, 11, RigidbodyType2D.Dynamic);
		toHero.isFlyToHero = true;
		toHero.delayToHero = 1;
		pBat vert = item<pBat>(g, "pBat04", -2, 14, RigidbodyType2D.Dynamic);
		vert.dirVert = -1;
		vert.yStartVert = 0.8f;
		vert.isFlyAvayVert = true;

		// g03: a cactus that shoots thorns, and a thrower of small cacti
		g = group("g03/g03_01", 2);
		pCactusA cactus = item<pCactusA>(g, "pCactusA01", -3, 11, RigidbodyType2D.Static);
		// This load finds the prefab only because buildItems ran before buildGroups.
		cactus.thorn0 = Resources.Load<GameObject>("Items/pThorn01");
		cactus.hand1 = obj("hand1", cactus.transform, 0.4f, 0.3f);
		cactus.hand2 = obj("hand2", cactus.transform, 0.4f, -0.3f);
		// The looping 1 s clip carries an event named fire at 0.5 s.
		anim(cactus.gameObject, clip("aCactus01", 1, true, "fire", 0.5f));
		item<pThrow>(g, "pThrow02", 3.5f, 14, null);

		// g04: a blowup that pushes its rocks apart; a balloon that holds a basket up, and a board thrower
		g = group("g04/g04_01", 1);
		pBlowup blowup = item<pBlowup>(g, "pBlowup01", 0, 12, null);
		// These rocks are children of the blowup, so their positions are relative to it: (-0.8,
		// 0), (0.8, 0) and (0, 0.8) around its (0, 12).
		item<pItem>(blowup.gameObject, "pRock01", -0.8f, 0, RigidbodyType2D.Static).isSleep = true;
		item<pItem>(blowup.gameObject, "pRock02", 0.8f, 0, RigidbodyType2D.Static).isSleep = true;
		item<pItem>(blowup.gameObject, "pRock03", 0, 0.8f, RigidbodyType2D.Static).isSleep = true;

		g = group("g04/g04_02", 3);
		pThrowBoard boards = item<pThrowBoard>(g, "pThrowBoard01", -3.5f, 10, null);
		// The board thrower is turned 30 degrees about z.
		boards.transform.localEulerAngles = new Vector3(0, 0, 30);
		// With a null type the holder gets no body or collider and only groups the basket and the
		// balloon.
		GameObject holder = item<pItem>(g, "pBalloonHolder01", 1.5f, 13, null).gameObject;
		pItem basket = item<pItem>(holder, "pBasket01", 0, 0, RigidbodyType2D.Dynamic);
		basket.GetComponent<Rigidbody2D>().mass = 2;
		pBalloonA balloonA = item<pBalloonA>(holder, "pBalloonA01", 0, 1.5f, RigidbodyType2D.Dynamic);
		balloonA.isSway = true;
		// The balloon's mass is 1 from item, so a gravity scale of -2.75 lifts with 2.75 against
		// the basket's 2 × 1, a net lift of 0.75.
		balloonA.GetComponent<Rigidbody2D>().gravityScale = -2.75f;
		joint<HingeJoint2D>(balloonA.gameObject, basket.gameObject);
		anim(balloonA.gameObject, clip("aBalloonABurst", 0.3f, false, "endBurst", 0.3f));

		// g05: a concave wall drawn by its mesh mask, and a marker
		g = group("g05/g05_01", 2);
		item<pMarker>(g, "pMarker03", 0, 16, null);
		pItem wall = item<pItem>(g, "pWall01", -2.5f, 11, RigidbodyType2D.Static);
		// DestroyImmediate matters here: with Destroy the circle would stay findable until the end
		// of the step.
		Object.DestroyImmediate(wall.GetComponent<CircleCollider2D>());
		// The polygon is the 2 by 2 square from (-1, -1) to (1, 1) with its top-right quarter cut
		// away.
		wall.gameObject.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1), new Vector2(-1, 1) };
		pMeshMask mask = wall.gameObject.AddComponent<pMeshMask>();
		mask.textureMaterial = new Material();
		mask.lineMaterial = new Material();
		item<pItem>(g, "pRock01", 2, 14, RigidbodyType2D.Static).isSleep = true;

		// g11: the bee group, two spawners just above the view
		GameObject bees = prefab("g11/g11_01", obj("g11_01"));
		bees.AddComponent<pGroupBee>();
		// The spawners stand at x -3 and 3, y 7.5; pGroupBee counts them on each wave.
		obj("pGenBee01", bees.transform, -3, 7.5f).AddComponent<pGenBee>();
		obj("pGenBee02", bees.transform, 3, 7.5f).AddComponent<pGenBee>();
	}

	static GameObject group (string path, int difficulty, float period = 8.5f)
	{
		// The object's name drops the 4-character folder: "g01/g01_01" gives "g01_01".
		GameObject go = prefab(path, obj(path.Substring(4)));
		pGroup gr = go.AddComponent<pGroup>();
		gr.difficulty = difficulty;
		gr.period = period;
		return go;
	}

	/// <summary>
	/// An item with a blank sprite; with a body type, also a body and a round collider.
	/// </summary>
	static T item<T> (GameObject parent, string name, float x, float y, RigidbodyType2D? type) where T : pObj
	{
		// A null parent converts to false through Object's bool operator, so top-level items get
		// no parent.
		GameObject go = obj(name, parent ? parent.transform : null, x, y);
		go.AddComponent<SpriteRenderer>();
		if (type.HasValue) 
		{
			body(go, type.Value, 1, 1);
			go.AddComponent<CircleCollider2D>();
		}
		// IsAssignableFrom also catches types derived from pBat.
		if (typeof(pBat).IsAssignableFrom(typeof(T))) 
		{
			// Every bat here is given a body type, since these lines change the collider and body
			// that item made.
			Object.DestroyImmediate(go.GetComponent<CircleCollider2D>());
			go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, 0), new Vector2(0, 0.3f), new Vector2(0.5f, 0), new Vector2(0, -0.3f) };
			go.GetComponent<Rigidbody2D>().mass = 50;
			go.GetComponent<Rigidbody2D>().drag = 1;
			anim(go, clip("aBatFly", 0.4f, true));
		}
		// The script is added last, after its body, collider and Animator already exist.
		return go.AddComponent<T>();
	}

	static GameObject obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// The test uses Object's bool conversion, so a destroyed parent counts as none.
		if (parent) 
		{
			go.transform.SetParent(parent);
		}
		// The local position is set after parenting, so x, y and z are taken relative to the
		// parent.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject prefab (string path, GameObject go)
	{
		Resources.Add(path, go);
		return go;
	}

	static Rigidbody2D body (GameObject go, RigidbodyType2D type, float mass, float gravity)
	{
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.bodyType = type;
		rb.mass = mass;
		rb.gravityScale = gravity;
		return rb;
	}

	static void joint<T> (GameObject go, GameObject connected) where T : Joint2D
	{
		// Both objects must already have a Rigidbody2D; the joint sits on go.
		go.AddComponent<T>().connectedBody = connected.GetComponent<Rigidbody2D>();
	}

	static void anim (GameObject go, params AnimationClip[] clips)
	{
		// The controller holds only the clip list, which pObj.gotoAndStop searches by name.
		go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
	}

	static AnimationClip clip (string name, float length, bool isLooping = false, string eventName = null, float eventTime = 0)
	{
		AnimationClip c = new AnimationClip { name = name, length = length, frameRate = 30, isLooping = isLooping };
		if (eventName != null) 
		{
			// A clip carries at most one event.
			c.events = new[] { new AnimationEvent { functionName = eventName, time = eventTime } };
		}
		return c;
	}

	/// <summary>
	/// A skin clip: one frame a skin.
	/// </summary>
	static AnimationClip skinClip (string name, int frames)
	{
		// frameRate 1 makes length times frameRate equal the frame count, so
		// gotoAndStop("aHeadSkin", 3) plays at (3 - 1) / 10 = 0.2 and holds frame 3.
		return new AnimationClip { name = name, length = frames, frameRate = 1 };
	}
}
