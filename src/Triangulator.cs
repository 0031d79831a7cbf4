using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Splits a simple polygon of either winding into triangles by cutting off ears: three indices a
/// triangle, into the points as given.
/// </summary>
public class Triangulator
{
	private Vector2[] points;

	public Triangulator (Vector2[] points_)
	{
		points = points_;
	}

	public int[] Triangulate ()
	{
		List<int> indices = new List<int>();
		List<int> poly = new List<int>();

		for (int i = 0; i < points.Length; i++) 
		{
			poly.Add(i);
		}

		// Ears are cut counter-clockwise, so a clockwise polygon is walked backwards.
		if (area() < 0) 
		{
			poly.Reverse();
		}

		bool isCut = true;

		while (poly.Count > 3 && isCut) 
		{
			isCut = false;

			for (int i = 0; i < poly.Count && !isCut; i++) 
			{
				int a = poly[(i + poly.Count - 1) % poly.Count];
				int b = poly[i];
				int c = poly[(i + 1) % poly.Count];

				if (isEar(a, b, c, poly)) 
				{
					indices.Add(a);
					indices.Add(b);
					indices.Add(c);

					poly.RemoveAt(i);

					isCut = true;
				}
			}
		}

		if (poly.Count == 3) 
		{
			indices.AddRange(poly);
		}

		return indices.ToArray();
	}

	float area ()
	{
		float a = 0;

		for (int i = 0; i < points.Length; i++) 
		{
			Vector2 p = points[i];
			Vector2 q = points[(i + 1) % points.Length];

			a += p.x * q.y - q.x * p.y;
		}

		return a / 2;
	}

	static float cross (Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	bool isEar (int a, int b, int c, List<int> poly)
	{
		Vector2 pa = points[a], pb = points[b], pc = points[c];

		if (cross(pa, pb, pc) <= 0) 
		{
			return false;
		}

		// No other corner may lie inside the ear or on its edges.
		foreach (int k in poly) 
		{
			if (k == a || k == b || k == c) 
			{
				continue;
			}

			Vector2 p = points[k];

			if (cross(pa, pb, p) >= 0 && cross(pb, pc, p) >= 0 && cross(pc, pa, p) >= 0) 
			{
				return false;
			}
		}

		return true;
	}
}
