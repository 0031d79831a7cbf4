/*
 * Tests for the mesh mask and the clouds. A local area helper adds up the triangles' areas and
 * asserts that all of them wind the same way. This checks the Triangulator's output on a concave L
 * shape, both inside the scene and called directly, and also checks that starting a run resets the
 * clouds.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 13 and 14: the mesh mask and the background.
/// </summary>
public class SceneryTests
{
	/// <summary>
	/// A counter-clockwise L: a 2 by 2 square with its top-right quarter cut away, so its area is 3
	/// and it is concave at (0, 0). Six corners give four triangles, which is 12 indices.
	/// </summary>
	static readonly Vector2[] lShape = { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1), new Vector2(-1, 1) };

	/// <summary>
	/// The summed area of the triangles, each of which must turn the same way.
	/// </summary>
	static float area (int[] t, Vector2[] p)
	{
		float sum = 0, sign = 0;
		for (int i = 0; i < t.Length; i += 3) 
		{
			Vector2 a = p[t[i]], b = p[t[i + 1]], c = p[t[i + 2]];
			// Twice the signed area of the triangle; for example (-1,-1), (1,-1), (1,0) gives 2·1
			// − 0·2 = 2, so its area is 1.
			float cross = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
			// The first triangle fixes the winding; any later triangle turning the other way fails
			// the test.
			if (sign == 0) sign = System.Math.Sign(cross);
			Assert.Equal(sign, System.Math.Sign(cross));
			sum += System.Math.Abs(cross) / 2;
		}
		return sum;
	}

	[Fact]
	public void aMeshMaskTriangulatesItsConcavePolygonAndClosesItsOutline ()
	{
		Play.start(godMode: true);
		pMeshMask mask = Play.place("g05/g05_01", 0, -10).GetComponentInChildren<pMeshMask>();

		PlayerLoop.Step();

		Mesh mesh = mask.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(12, mesh.triangles.Length);
		Vector2[] points = System.Array.ConvertAll(mesh.vertices, v => (Vector2)v);
		// The mask in g05_01 is expected to match the L shape: four triangles covering exactly 3
		// square units.
		Assert.Equal(3, area(mesh.triangles, points), 4);
		LineRenderer line = mask.GetComponentInChildren<LineRenderer>();
		// The outline has the six corners plus the first one repeated at the end to close it,
		// seven points in all.
		Assert.Equal(7, line.positionCount);
		Assert.Equal(line.GetPosition(0), line.GetPosition(6));
		Assert.Equal(mask.transform.position.x - 1, line.GetPosition(0).x, 4);
	}

	[Fact]
	public void theTriangulatorCoversAClockwisePolygonToo ()
	{
		// Clone keeps the shared array intact; reversing it makes the L shape clockwise.
		Vector2[] clockwise = (Vector2[])lShape.Clone();
		System.Array.Reverse(clockwise);

		int[] t = new Triangulator(clockwise).Triangulate();

		Assert.Equal(12, t.Length);
		Assert.Equal(3, area(t, clockwise), 4);
	}

	[Fact]
	public void theCloudsStartAgainWithEachRun ()
	{
		Play.start();
		Transform clouds = GameObject.Find("pClouds").transform;
		Vector3 start = clouds.localPosition;
		clouds.localPosition = start + new Vector3(0, -5, 0);

		// The clouds are back at their start right after startGame returns, without any step in
		// between.
		pGame.GAME.startGame();

		Assert.Equal(start, clouds.localPosition);
	}
}
