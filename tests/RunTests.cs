/*
 * Tests for whole runs: the first run, the sequence of groups, the climb, the camera, the
 * tutorial, losing a run, continuing and the level selector. Play.groupsPlaced records pGen's info
 * text plus the level each time that text changes. This turns the order in which pGen places
 * groups into a short list of strings that can be compared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1-3, 6, 7 and 12: a run from its start to its loss and its continue, the climb, the camera
/// and the level selector.
/// </summary>
public class RunTests
{
	[Fact]
	public void aFirstRunPlacesTheStartRocksAndTheTutorial ()
	{
		// With no earlier runs, the tutorial groups are placed, and starting the run counts it, so
		// runNumTotal goes from 0 to 1.
		Play.start(runsBefore: 0);

		Assert.Equal("MAIN", pHead.HEAD.transform.parent.parent.name);
		Assert.Equal(new[] { "g00_11(Clone)", "g00_02(Clone)" }, Play.groups());
		Assert.Equal("g00_02 (0)", pGen.GEN.tInfoDebug.text);
		Assert.Equal(1, PlayerPrefs.GetInt("runNumTotal"));
	}

	[Fact]
	public void aLaterRunPlacesMarkersAndGroupsOfTheDifficultySequence ()
	{
		Play.start(godMode: true);

		List<string> seen = Play.groupsPlaced(29);

		// In 29 s five entries are expected: the placeholder "...", a marker, a difficulty-1
		// group, a second marker that raises the level to 2, and a difficulty-2 group.
		Assert.Equal(5, seen.Count);
		Assert.Equal("... L1", seen[0]);
		Assert.Equal("g00_01 (0) L1", seen[1]);
		Assert.EndsWith(" (1) L1", seen[2]);
		Assert.Equal("g00_01 (0) L2", seen[3]);
		Assert.EndsWith(" (2) L2", seen[4]);
		// The first three characters name the group's family, such as g01; the difficulty-2 group
		// must come from a different family than the difficulty-1 group.
		Assert.DoesNotContain(seen[2].Substring(0, 3), seen[4]);
		Assert.Contains(pGen.GEN.itemsParent.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "2");
	}

	[Fact]
	public void aDifficultyWhoseGroupsAreAllOfTheLastTypeStillGivesAGroup ()
	{
		// Runs before the first step. Every sampled group except g01_01 and g01_02 is set to
		// difficulty 3, so difficulty 1 offers only g01_01 and difficulty 2 only g01_02.
		Play.start(godMode: true, prefabs: () => {
			foreach (string s in new[] { "g02/g02_01", "g03/g03_01", "g04/g04_01", "g05/g05_01" }) 
			{
				Resources.Load<GameObject>(s).GetComponent<pGroup>().difficulty = 3;
			}
			Resources.Load<GameObject>("g01/g01_02").GetComponent<pGroup>().difficulty = 2;
		});

		List<string> seen = Play.groupsPlaced(29);

		Assert.Equal("g01_01 (1) L1", seen[2]);
		Assert.Equal("g01_02 (2) L2", seen[4]);
	}

	[Fact]
	public void theHeroClimbsAndItsBestDistanceIsKeptPerMode ()
	{
		Play.start();
		pHead head = pHead.HEAD;

		Play.run(3.5f);

		// After 3.5 s the hero climbs at speed 1.75 in the normal state, and the left balloon's
		// gravity has been changed from its starting value.
		Assert.Equal(1.75f, head.heroSpeed);
		Assert.Equal("normal", head.state);
		Assert.True(head.bL.GetComponent<Rigidbody2D>().velocity.y > 1.5f);
		Assert.NotEqual(head.bL.startG, head.bL.GetComponent<Rigidbody2D>().gravityScale);
		Play.run(2);
		Assert.True(head.distance > 5);
		// The best distance is saved under a key for each mode: mode 1 gets the value, and mode
		// 2's key stays empty.
		Assert.Equal(head.distance, PlayerPrefs.GetFloat("distanceBest1"));
		Assert.Equal(0, PlayerPrefs.GetFloat("distanceBest2"));

		float best = head.distance;
		// Clearing the static best distance shows that startGame reloads it from PlayerPrefs when
		// it builds the new hero.
		pHead.distanceBest = 0;
		pGame.GAME.startGame();
		PlayerLoop.Step();
		Assert.NotSame(head, pHead.HEAD);
		Assert.Equal(best, pHead.distanceBest);
		Assert.Equal(0, pHead.HEAD.distance);
	}

	[Fact]
	public void theCameraZoomsByTheScreenAndFollowsTheHead ()
	{
		Play.start(height: 2340);
		Camera cam = Camera.main;

		// A 2340-pixel screen is expected to give an orthographic size of 8.05.
		Assert.Equal(8.05f, cam.orthographicSize, 2);
		Play.run(8);
		Assert.True(cam.transform.position.y > 2);
		Assert.True(cam.transform.position.y > pHead.HEAD.transform.position.y);
	}

	[Fact]
	public void theTutorialFreezesTheBalloonsUntilADrag ()
	{
		Play.start(runsBefore: 0, godMode: true);
		Rigidbody2D balloon = pHead.HEAD.bL.GetComponent<Rigidbody2D>();

		// The tutorial holds the balloon static, so the head's height stays unchanged for two more
		// seconds.
		Play.run(4.4f);
		Assert.Equal(RigidbodyType2D.Static, balloon.bodyType);
		float y = pHead.HEAD.transform.position.y;
		Play.run(2);
		Assert.Equal(y, pHead.HEAD.transform.position.y);
		Assert.Equal("g00_02 (0)", pGen.GEN.tInfoDebug.text);

		// A touch begins and then moves 20 pixels, with one step each because touches last one
		// step; this counts as the drag that frees the balloon.
		Input.AddTouch(TouchPhase.Began, new Vector2(500, 900));
		PlayerLoop.Step();
		Input.AddTouch(TouchPhase.Moved, new Vector2(520, 900));
		PlayerLoop.Step();
		Assert.Equal(RigidbodyType2D.Dynamic, balloon.bodyType);
		Assert.True(Play.until(() => pGen.GEN.tInfoDebug.text == "g00_01 (0)", 4.1f));
		Assert.True(pHead.HEAD.transform.position.y > y + 3);
	}

	[Fact]
	public void burstBalloonsMakeTheHeroFallAndLoseTheRun ()
	{
		Play.start();
		pHead head = pHead.HEAD;
		pBalloon left = head.bL;
		pHeroPart hand = GameObject.Find("pHandL").GetComponent<pHeroPart>();
		GameObject rope = GameObject.Find("pRopeL");

		Play.drop("Items/pStone01_2", left.transform.position);
		PlayerLoop.Step();

		Assert.Equal(1, head.balloonsCount);
		Assert.Null(head.balloonL);
		Assert.Same(head.bR, head.getTarget());
		Assert.True(Play.plays(left, "aBalloonBurst"));
		// Losing the left balloon sets the left hand to frame 2, destroys its rope and makes the
		// right balloon the target.
		Assert.Equal(2, hand.lastFrameNum);
		Assert.True(rope == null);
		// The burst balloon survives 1.48 s and is destroyed on the very next step.
		Play.run(1.48f);
		Assert.True(left);
		PlayerLoop.Step();
		Assert.False(left);

		Play.drop("Items/pStone01_2", head.bR.transform.position);
		PlayerLoop.Step();
		Assert.Equal(0, head.balloonsCount);
		Assert.True(Play.plays(head.face, "aFaceFall"));
		Assert.True(head.face.isEyesHidden);
		float y = head.transform.position.y;
		// With both balloons gone, the hero falls more than a unit by 1.9 s; by 2.0 s the game
		// object has been deactivated.
		Play.run(1.9f);
		Assert.True(head.transform.position.y < y - 1);
		Assert.True(pGame.GAME.gameObject.activeSelf);
		Play.run(0.1f);
		Assert.False(pGame.GAME.gameObject.activeSelf);
	}

	[Fact]
	public void inGodModeNoBalloonBursts ()
	{
		Play.start(godMode: true);

		Play.drop("Items/pStone01_2", pHead.HEAD.bL.transform.position);
		PlayerLoop.Step();

		Assert.Equal(2, pHead.HEAD.balloonsCount);
	}

	[Fact]
	public void aContinueReplaysTheLostGroupWithTheDistanceKept ()
	{
		Play.start(godMode: true);
		// The run is lost while a difficulty-1 group is current; its info text is kept so the test
		// can expect it again after the continue.
		Assert.True(Play.until(() => pGen.GEN.tInfoDebug.text.EndsWith("(1)"), 12));
		string lost = pGen.GEN.tInfoDebug.text;
		pGame.GAME.godMode = false;
		Play.drop("Items/pStone01_2", pHead.HEAD.bL.transform.position);
		Play.drop("Items/pStone01_2", pHead.HEAD.bR.transform.position);
		Assert.True(Play.until(() => !pGame.GAME.gameObject.activeSelf, 2.1f));
		float distance = pHead.HEAD.distance;

		pGame.GAME.godMode = true;
		pGame.GAME.continueGame();
		PlayerLoop.Step();

		// The continue skips the start rocks, keeps the distance to two decimals, replays the lost
		// group within 12 s and then clears isContinue.
		Assert.DoesNotContain("g00_11(Clone)", Play.groups());
		Assert.Equal(distance, pHead.HEAD.distance, 2);
		Assert.True(Play.until(() => pGen.GEN.tInfoDebug.text == lost, 12));
		Assert.Equal(2, pGen.GEN.groupNumCont);
		Assert.False(pGame.GAME.isContinue);
		Assert.True(pHead.HEAD.distance > distance);
	}

	[Fact]
	public void aLevelIconStartsARunThatWalksTheGroupsFromItsOwn ()
	{
		Play.start(godMode: true);
		pLevelIcon icon = Play.find<pLevelIcon>("pLevelIcon");
		Assert.Equal("g01_02", icon.tLabel.text);

		icon.openLevel();

		Assert.False(GameObject.Find("pLevelSelector"));
		List<string> seen = Play.groupsPlaced(29);
		// Starting from this icon is expected to place g01_02 first, between the two markers,
		// before the usual sequence continues.
		Assert.Equal(new[] { "... L1", "g00_01 (0) L1", "g01_02 (3) L1", "g00_01 (0) L2", "g02_01 (1) L2" }, seen);
	}

	[Fact]
	public void aGroupPlacedStraightInTheSceneIsTheDebugGroup ()
	{
		Play.start(godMode: true);
		// This group is instantiated straight into the scene, not under the items parent, so it is
		// not placed through Play.place.
		GameObject debug = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("g04/g04_01"));

		PlayerLoop.Step();

		// After one step the directly placed group is deactivated; pGen later places it as the
		// current group, and that group is active.
		Assert.False(debug.activeSelf);
		Assert.True(Play.until(() => pGen.GEN.tInfoDebug.text == "g04_01 (1)", 12));
		Assert.True(pGen.GEN.currentGroup.gameObject.activeSelf);
	}
}
