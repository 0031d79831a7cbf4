using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scene and the engine's state are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene and plays it for the tests.
/// </summary>
static class Play
{
	/// <summary>
	/// A new scene as the example builds it, after its first step; past 3 earlier runs there is no
	/// tutorial. The prefabs may be changed before that step.
	/// </summary>
	public static void start (int mode = 1, int runsBefore = 3, bool godMode = false, int height = 1920, Action prefabs = null)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("runNumTotal", runsBefore);
		UnityEngine.Random.InitState(5);
		Screen.SetResolution(1080, height, false);
		Scene.build(mode);
		GameObject.Find("MAIN").GetComponent<pGame>().godMode = godMode;
		prefabs?.Invoke();
		PlayerLoop.Step();
	}

	public static void run (float seconds)
	{
		PlayerLoop.Run(seconds);
	}

	/// <summary>
	/// Steps until the condition holds; false if it did not within the given time.
	/// </summary>
	public static bool until (Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / PlayerLoop.fixedDeltaTime; i++) 
		{
			if (condition()) return true;
			PlayerLoop.Step();
		}
		return condition();
	}

	/// <summary>
	/// The info texts of the groups that pGen places, in turn, with the level shown.
	/// </summary>
	public static List<string> groupsPlaced (float seconds)
	{
		List<string> seen = new List<string>();
		until(() => {
			string s = pGen.GEN.tInfoDebug.text + " L" + pGen.GEN.levelNum;
			if (seen.Count == 0 || seen[seen.Count - 1] != s) seen.Add(s);
			return false;
		}, seconds);
		return seen;
	}

	public static List<string> groups ()
	{
		List<string> names = new List<string>();
		foreach (Transform t in pGen.GEN.itemsParent.transform) names.Add(t.name);
		return names;
	}

	/// <summary>
	/// A group prefab put under the items, as pGen places one.
	/// </summary>
	public static pGroup place (string path, float x, float y)
	{
		pGroup g = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path)).GetComponent<pGroup>();
		g.transform.SetParent(pGen.GEN.itemsParent.transform);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	public static T find<T> (string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static GameObject drop (string path, Vector3 at)
	{
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// Puts the shield's target on a point; the joint carries it there in the next step.
	/// </summary>
	public static void shieldTo (Vector3 at)
	{
		pCircle.CIRCLE.GetComponent<TargetJoint2D>().target = at;
	}

	public static bool plays (Component c, string anim)
	{
		return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(anim);
	}
}
