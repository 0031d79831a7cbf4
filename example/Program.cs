using System;
using UnityEngine;

/// <summary>
/// Plays a run on the stand-in engine (mode 1, or 2 with the argument "2"): a finger drags the
/// shield at the nearest obstacle above the head until the run is lost.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		int mode = args.Length > 0 ? int.Parse(args[0]) : 1;

		UnityEngine.Random.InitState(1);
		Scene.build(mode);

		string info = "";
		int balloons = 2;
		Vector2 finger = new Vector2(Screen.width / 2, Screen.height / 2);

		for (int step = 0; step < 50 * 600; step++) 
		{
			if (step > 0 && pCircle.CIRCLE && pHead.HEAD) 
			{
				finger = drag(finger, step == 1);
			}

			PlayerLoop.Step();

			if (pGen.GEN.tInfoDebug.text != info) 
			{
				info = pGen.GEN.tInfoDebug.text;
				Console.WriteLine(time() + "group " + info + ", level " + pGen.GEN.levelNum);
			}
			if (!pHead.HEAD) continue;
			if (pHead.HEAD.balloonsCount != balloons) 
			{
				balloons = pHead.HEAD.balloonsCount;
				Console.WriteLine(time() + "balloon burst, " + balloons + " left");
			}
			if (step % 250 == 0) 
			{
				Console.WriteLine(time() + "distance " + pHead.HEAD.distance.ToString("F1") + ", best " + pHead.distanceBest.ToString("F1"));
			}
			if (!pGame.GAME.gameObject.activeSelf) 
			{
				Console.WriteLine(time() + "run lost at distance " + pHead.HEAD.distance.ToString("F1") + ", best " + pHead.distanceBest.ToString("F1"));
				return;
			}
		}
	}

	static string time ()
	{
		return PlayerLoop.time.ToString("F2").PadLeft(7) + " s  ";
	}

	/// <summary>
	/// Moves the finger so that the shield's target goes toward the nearest item above the head.
	/// </summary>
	static Vector2 drag (Vector2 finger, bool isFirst)
	{
		if (isFirst) 
		{
			Input.AddTouch(TouchPhase.Began, finger);
			return finger;
		}

		Camera cam = Camera.main;
		Vector2 target = pCircle.CIRCLE.GetComponent<TargetJoint2D>().target;
		// With nothing to aim at, the shield waits beside the balloons' way.
		Vector2 aim = new Vector2(2.5f, pHead.HEAD.transform.position.y + 5);
		float best = float.MaxValue;

		foreach (pItem item in pGen.GEN.itemsParent.GetComponentsInChildren<pItem>()) 
		{
			Vector3 v = cam.WorldToViewportPoint(item.transform.position);
			float dy = item.transform.position.y - pHead.HEAD.transform.position.y;
			if (item is pThrow || item is pMarker || dy < 0 || v.y > 1 || v.x < 0 || v.x > 1 || dy > best) continue;
			best = dy;
			aim = item.transform.position;
		}

		Vector2 move = aim - target;
		if (move.magnitude > 0.25f) move = move.normalized * 0.25f;
		finger += move / 1.75f * (Screen.height / (2 * cam.orthographicSize));
		Input.AddTouch(TouchPhase.Moved, finger);
		return finger;
	}
}
