/*
 * Tests for the shield under touch, the hero's face and the bee mode. Each test builds a fresh
 * scene with Play.start, then feeds touches or sets the shield joint's target with Play.shieldTo.
 * It advances PlayerLoop and checks component state. A touch added to Input lasts for one step
 * only, so every AddTouch is followed by exactly one Step.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 4, 8 and 9: the shield by touch, the face, and the bee mode.
/// </summary>
public class HeroTests
{
	[Fact]
	public void aDragMovesTheShieldTargetOneAndThreeQuarterTimesWithinTheView ()
	{
		Play.start();
		Camera cam = Camera.main;
		TargetJoint2D joint = pCircle.CIRCLE.GetComponent<TargetJoint2D>();
		// Screen pixels per world unit: the screen height divided by the camera's visible height,
		// which is twice the orthographic size.
		float perUnit = Screen.height / (2 * cam.orthographicSize);

		// While a touch is down, the shield's body is expected to weigh 0.25; once the touch ends
		// it should weigh 10 again.
		Input.AddTouch(TouchPhase.Began, new Vector2(540, 960));
		PlayerLoop.Step();
		Assert.Equal(0.25f, pCircle.CIRCLE.GetComponent<Rigidbody2D>().mass);
		Vector2 t0 = joint.target;
		Input.AddTouch(TouchPhase.Moved, new Vector2(640, 1010));
		PlayerLoop.Step();

		// A drag of 100 by 50 pixels moves the target 1.75 times that distance in world units, so
		// 100 pixels gives 175 / perUnit.
		Assert.Equal(t0.x + 1.75f * 100 / perUnit, joint.target.x, 3);
		Assert.Equal(t0.y + 1.75f * 50 / perUnit, joint.target.y, 3);
		Assert.Equal(joint.target.x, pCircle.CIRCLE.transform.position.x);
		// A further 5000-pixel drag would leave the screen, so the target is expected to stop at
		// the view's right edge, viewport x = 1.
		Input.AddTouch(TouchPhase.Moved, new Vector2(5640, 1010));
		PlayerLoop.Step();
		Assert.Equal(1, cam.WorldToViewportPoint(joint.target).x, 3);
		Input.AddTouch(TouchPhase.Ended, new Vector2(5640, 1010));
		PlayerLoop.Step();
		Assert.Equal(10, pCircle.CIRCLE.GetComponent<Rigidbody2D>().mass);

		// After six seconds the camera has climbed, and the target is expected to move up by
		// exactly the camera's last move.
		Play.run(6);
		Vector2 before = joint.target;
		PlayerLoop.Step();
		Assert.True(pCamera.CAMERA.vLastMove.y > 0);
		Assert.Equal(before.y + pCamera.CAMERA.vLastMove.y, joint.target.y, 3);
	}

	[Fact]
	public void theFaceWandersBlinksAndTurnsGloomyWhenTouched ()
	{
		Play.start();
		pFace face = pHead.HEAD.face;
		Vector3 pupil = face.pupil1.transform.localPosition;

		// The blink must come within 2.5 s, and by then the pupil should have wandered from its
		// start.
		Assert.True(Play.until(() => Play.plays(face.eyes, "aEyesBlink"), 2.5f));
		Assert.NotEqual(pupil, face.pupil1.transform.localPosition);

		Play.shieldTo(pHead.HEAD.transform.position);
		PlayerLoop.Step();
		Assert.True(Play.plays(face, "aFaceGloomy"));
		Assert.True(face.isEyesHidden);
		Assert.False(face.eyes.gameObject.activeSelf);
		// The eyes are hidden for about a second; at 1.05 s they are expected back with the pupils
		// active.
		Play.run(1.05f);
		Assert.False(face.isEyesHidden);
		Assert.True(face.pupil1.activeSelf);
	}

	[Fact]
	public void theFaceIsGladNearALevelMarkerOnlyAfterTheSecondGroup ()
	{
		// God mode keeps the balloons whole for the 29 seconds the test plays.
		Play.start(godMode: true);
		pFace face = pHead.HEAD.face;
		int gladAt = 0;

		Play.until(() => {
			if (Play.plays(face, "aFaceGlad")) gladAt = pGen.GEN.groupNum;
			return gladAt > 0;
		}, 29);

		// The second marker is current while pGen already counts the group after it.
		Assert.Equal(4, gladAt);
		// The current group is still the marker clone, while groupNum has already moved on to 4.
		Assert.Equal("g00_01(Clone)", pGen.GEN.currentGroup.name);
	}

	[Fact]
	public void theBeeModeSendsWavesOfBeesThatTheShieldBurns ()
	{
		Play.start(godMode: true);

		// Mode 2 is the bee mode; one step lets the scene place its first group.
		pGame.GAME.changeMode(2);
		PlayerLoop.Step();

		Assert.Contains("g00_12(Clone)", Play.groups());
		// In bee mode the shield's own sprite is hidden and its first child is shown in its place.
		Assert.False(pCircle.CIRCLE.GetComponent<SpriteRenderer>().enabled);
		Assert.True(pCircle.CIRCLE.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(Play.until(() => pGroupBee.GB && pGroupBee.GB.waveNum == 2, 20));
		Assert.Same(pGroupBee.GB, pGen.GEN.currentGroup);

		pBee bee = null;
		// Looks for a bee inside the central 80% of the view; if several qualify, the last one
		// found is kept.
		Assert.True(Play.until(() => {
			foreach (pBee b in pGroupBee.GB.GetComponentsInChildren<pBee>()) 
			{
				Vector3 v = Camera.main.WorldToViewportPoint(b.transform.position);
				if (v.x > 0.1f && v.x < 0.9f && v.y > 0.1f && v.y < 0.9f) bee = b;
			}
			return bee;
		}, 5));
		Play.shieldTo(bee.transform.position);
		PlayerLoop.Step();
		Assert.True(Play.plays(bee, "aBurn01"));
		Assert.False(bee.GetComponent<CapsuleCollider2D>().enabled);
		// After the burn animation the bee should be destroyed, which makes the object compare as
		// false.
		Play.run(1.5f);
		Assert.False(bee);
	}
}
