/*
 * Tests for the obstacles. Each test places group prefabs under pGen's items parent at chosen
 * heights with Play.place, and god mode stops stray hits from ending the run. The tests then step
 * or run the loop and check bodies, joints, animators and colours. A destroyed object compares as
 * false.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Job 5: the obstacles, placed in view as pGen places their groups.
/// </summary>
public class ItemTests
{
	/// <summary>
	/// Returns the first component of type T among the group and all its children whose object name
	/// matches, or null if none does.
	/// </summary>
	static T item<T> (pGroup g, string name) where T : Component
	{
		foreach (T c in g.GetComponentsInChildren<T>()) 
		{
			if (c.name == name) return c;
		}
		return null;
	}

	[Fact]
	public void itemsSleepUntilHitThenFallFreeOfTheirJoints ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g01/g01_01", 0, -10);
		pItem rock = item<pItem>(g, "pRock01");
		pItem hanging = item<pItem>(g, "pRock04");
		PlayerLoop.Step();
		// A sleeping item keeps a static body until something hits it.
		Assert.Equal(RigidbodyType2D.Static, rock.GetComponent<Rigidbody2D>().bodyType);

		Play.shieldTo(rock.transform.position);
		PlayerLoop.Step();
		Assert.False(rock.isSleep);
		Assert.Equal(RigidbodyType2D.Dynamic, rock.GetComponent<Rigidbody2D>().bodyType);
		// Once hit, the item wakes up, turns dynamic and falls at half gravity.
		Assert.Equal(0.5f, rock.GetComponent<Rigidbody2D>().gravityScale);

		float y = hanging.transform.position.y;
		Play.run(0.5f);
		// The hanging rock is held by its DistanceJoint2D, so for half a second its height must
		// not change at all.
		Assert.Equal(y, hanging.transform.position.y);
		Play.shieldTo(hanging.transform.position);
		PlayerLoop.Step();
		Assert.Null(hanging.GetComponent<DistanceJoint2D>());
		Play.run(0.5f);
		// With the joint removed by the hit, the rock should fall more than half a unit in 0.5 s.
		Assert.True(hanging.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void aGroupWakesItsItemsWhenTheHeadComesNear ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g01/g01_01", 0, 4);
		// With the group at y = 4 and awakeGroupLen 5, the items stay asleep; after the group is
		// moved to y = 0.5 they wake and awakeGroupLen is 0.
		g.awakeGroupLen = 5;

		PlayerLoop.Step();
		Assert.Equal(RigidbodyType2D.Static, item<pItem>(g, "pRock01").GetComponent<Rigidbody2D>().bodyType);
		g.transform.position = new Vector3(0, 0.5f, 0);
		PlayerLoop.Step();

		Assert.Equal(RigidbodyType2D.Dynamic, item<pItem>(g, "pRock01").GetComponent<Rigidbody2D>().bodyType);
		Assert.Equal(0, g.awakeGroupLen);
	}

	[Fact]
	public void itemsSpinFlipAndTurnDynamicAtTheirHeightsAndGoOutOfView ()
	{
		Play.start(godMode: true);
		// The two groups sit at different heights: the first group's spinning and flipping items
		// act at once, while the second group's dynamic item waits until its group is moved down
		// to y = -10.
		pGroup g = Play.place("g01/g01_01", 0, -10.5f);
		pGroup g2 = Play.place("g01/g01_02", 0, 8);
		pItem spin = item<pItem>(g, "pRock02");
		pItem flip = item<pItem>(g, "pRock03");
		pItem dyn = item<pItem>(g2, "pRock05");

		Play.run(0.2f);

		Assert.Equal(90, spin.GetComponent<Rigidbody2D>().angularVelocity);
		Assert.Equal(RigidbodyType2D.Dynamic, spin.GetComponent<Rigidbody2D>().bodyType);
		Assert.True(flip.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.NotEqual(0, flip.GetComponent<Rigidbody2D>().angularVelocity);
		Assert.Equal(RigidbodyType2D.Static, dyn.GetComponent<Rigidbody2D>().bodyType);
		g2.transform.position = new Vector3(0, -10, 0);
		PlayerLoop.Step();
		Assert.Equal(RigidbodyType2D.Dynamic, dyn.GetComponent<Rigidbody2D>().bodyType);

		pItem rock = item<pItem>(g, "pRock01");
		// Moving an item far below the view is expected to destroy it within a single step.
		rock.transform.position = new Vector3(0, -20, 0);
		PlayerLoop.Step();
		Assert.False(rock);
	}

	[Fact]
	public void batsFlyTheirPatternsAndFlyAwayWhenHit ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g02/g02_01", 0, -8);
		pGroup g2 = Play.place("g02/g02_02", 0, -8);
		pBat horiz = item<pBat>(g, "pBat01");
		pBat toHero = item<pBat>(g2, "pBat03");
		float x = horiz.transform.position.x;
		float len = (toHero.transform.position - pHead.HEAD.transform.position).magnitude;

		// In 1.5 s the horizontal bat should move more than 0.3 units to the right, and the bat
		// that flies toward the hero should close in by more than a unit.
		Play.run(1.5f);
		Assert.True(horiz.transform.position.x > x + 0.3f);
		Assert.True((toHero.transform.position - pHead.HEAD.transform.position).magnitude < len - 1);

		Vector3 at = horiz.transform.position;
		// The shield is placed 0.6 units to the right of the bat, so the hit pushes it left; it
		// then loses gravity and flies away.
		Play.shieldTo(at + new Vector3(0.6f, 0, 0));
		PlayerLoop.Step();
		Assert.Equal(0, horiz.GetComponent<Rigidbody2D>().gravityScale);
		Play.run(0.5f);
		Assert.True(horiz.transform.position.x < at.x);
		Assert.True(Play.plays(horiz, "aBatFly"));
	}

	[Fact]
	public void aBlowupPushesItsItemsAwayFromItsCentre ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g04/g04_01", 0, -10);
		pBlowup blowup = g.GetComponentInChildren<pBlowup>();

		PlayerLoop.Step();

		Assert.False(blowup.GetComponent<SpriteRenderer>().enabled);
		foreach (pItem it in blowup.GetComponentsInChildren<pItem>()) 
		{
			// GetComponentsInChildren also returns the blowup's own item, so it is skipped here.
			if (it == blowup) continue;
			Vector2 v = it.GetComponent<Rigidbody2D>().velocity;
			Vector2 away = it.transform.position - blowup.transform.position;
			// A dot product above 1 means the item's velocity points outward from the blowup's
			// centre and has some speed along that direction.
			Assert.True(v.x * away.x + v.y * away.y > 1);
			Assert.False(it.isSleep);
		}
	}

	[Fact]
	public void aCactusShootsThornsFromItsHandsInTurnTowardItsSide ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g03/g03_01", 0, -11);
		pCactusA cactus = g.GetComponentInChildren<pCactusA>();

		// No thorn exists at 1.1 s. By 1.6 s the first thorn has left hand2 at that hand's height,
		// moving right faster than 10 units a second.
		Play.run(1.1f);
		Assert.Null(g.GetComponentInChildren<pThorn>());
		Play.run(0.5f);
		pThorn first = g.GetComponentInChildren<pThorn>();
		Assert.Same(cactus, first.cactusA);
		Assert.Equal(cactus.hand2.transform.position.y, first.transform.position.y, 1);
		Assert.True(first.GetComponent<Rigidbody2D>().velocity.x > 10);

		Play.run(1);
		// [^1] takes the last thorn in hierarchy order, which is the newest; it should come from
		// hand1.
		pThorn second = g.GetComponentsInChildren<pThorn>()[^1];
		Assert.NotSame(first, second);
		Assert.Equal(cactus.hand1.transform.position.y, second.transform.position.y, 1);
	}

	[Fact]
	public void throwersThrowTowardTheHeadUntilTheyPassTheirStop ()
	{
		Play.start(godMode: true);
		pThrow boulders = item<pThrow>(Play.place("g01/g01_02", 0, -9), "pThrow01");
		pThrowBoard boards = item<pThrowBoard>(Play.place("g04/g04_02", 0, -7), "pThrowBoard01");

		// Within 0.1 s the stone is expected to be thrown left and upward, and the board to the
		// right; the board thrower's sprite is fully transparent.
		Play.run(0.1f);

		pItem stone = null, board = null;
		foreach (pItem it in boulders.transform.parent.GetComponentsInChildren<pItem>()) if (it.name == "pStone01_2(Clone)") stone = it;
		foreach (pItem it in boards.transform.parent.GetComponentsInChildren<pItem>()) if (it.name == "pBoard01(Clone)") board = it;
		Assert.Equal("pStone01_2(Clone)", stone.name);
		Assert.True(stone.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(stone.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.True(board.GetComponent<Rigidbody2D>().velocity.x > 0);
		Assert.Equal(0, boards.GetComponent<SpriteRenderer>().color.a);

		// Moving the boulder thrower to (3.5, -11) puts it past its stop, and it should be gone
		// after one step.
		boulders.transform.position = new Vector3(3.5f, -11, 0);
		PlayerLoop.Step();
		Assert.False(boulders);
	}

	[Fact]
	public void aTetheredBalloonBobsAndBurstsWhenAnItemHitsIt ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g04/g04_02", 0, -10);
		pBalloonA balloon = g.GetComponentInChildren<pBalloonA>();
		float y0 = balloon.transform.position.y;
		float lo = y0, hi = y0;

		// Records the lowest and highest height over 150 steps: the balloon has to rise more than
		// 0.1 above its start, dip back near it, and never rise a full unit.
		for (int i = 0; i < 150; i++) 
		{
			PlayerLoop.Step();
			lo = System.Math.Min(lo, balloon.transform.position.y);
			hi = System.Math.Max(hi, balloon.transform.position.y);
		}
		Assert.True(hi > y0 + 0.1f && lo < y0 + 0.05f);
		Assert.True(hi < y0 + 1);

		// A stone dropped on the balloon bursts it and removes the basket in the same step; the
		// balloon object is destroyed within 1.5 s.
		Play.drop("Items/pStone01_2", balloon.transform.position);
		PlayerLoop.Step();
		Assert.True(Play.plays(balloon, "aBalloonABurst"));
		Assert.False(GameObject.Find("pBasket01"));
		Play.run(1.5f);
		Assert.False(balloon);
	}

	[Fact]
	public void aMarkerHidesOnceInView ()
	{
		Play.start(godMode: true);
		pGroup g = Play.place("g00/g00_01", 0, 0);
		SpriteRenderer marker = item<SpriteRenderer>(g, "pMarker01");

		// At y = 0 the marker is fully opaque; once the group is moved down to y = -5, its alpha
		// is expected to drop to 0.
		PlayerLoop.Step();
		Assert.Equal(1, marker.color.a);
		g.transform.position = new Vector3(0, -5, 0);
		PlayerLoop.Step();
		Assert.Equal(0, marker.color.a);
	}
}
