// Stands in for Unity's engine: Collider2D and its Box, Circle and Polygon shapes in world space
// (through the transform's position, rotation and scale).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		public bool OverlapPoint(Vector2 point) => this is CircleCollider2D c
			? (point - (Vector2)transform.TransformPoint(offset)).magnitude <= c.WorldRadius
			: Shape.Inside(point, Shape.Of(this));
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public class PolygonCollider2D : Collider2D
	{
		/// <summary>
		/// This stub holds a single outline, while Unity's PolygonCollider2D can hold several paths
		/// through pathCount and SetPath.
		/// </summary>
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
	}

	/// <summary>World-space geometry of the colliders: a polygon (a circle is its centre, with its radius).</summary>
	internal static class Shape
	{
		internal static Vector2[] Of(Collider2D c)
		{
			Transform t = c.transform;
			Vector2 W(Vector2 p) => t.TransformPoint(c.offset + p);
			if (c is BoxCollider2D b)
			{
				Vector2 h = b.size / 2;
				return new[] { W(new Vector2(-h.x, -h.y)), W(new Vector2(h.x, -h.y)), W(new Vector2(h.x, h.y)), W(new Vector2(-h.x, h.y)) };
			}
			return c is PolygonCollider2D p ? p.points.Select(W).ToArray() : new[] { W(Vector2.zero) };
		}

		internal static bool Inside(Vector2 p, Vector2[] poly)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
			return (a + ab * t - p).magnitude;
		}

		static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;
		static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			float d1 = Cross(d - c, a - c), d2 = Cross(d - c, b - c), d3 = Cross(b - a, c - a), d4 = Cross(b - a, d - a);
			return (d1 > 0) != (d2 > 0) && (d3 > 0) != (d4 > 0);
		}

		static bool PolyPoly(Vector2[] a, Vector2[] b)
		{
			if (a.Any(p => Inside(p, b)) || b.Any(p => Inside(p, a))) return true;
			for (int i = 0; i < a.Length; i++)
				for (int j = 0; j < b.Length; j++)
					if (Cross(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length])) return true;
			return false;
		}

		static bool CirclePoly(Vector2 c, float r, Vector2[] poly) =>
			Inside(c, poly) || Enumerable.Range(0, poly.Length).Any(i => SegmentDistance(c, poly[i], poly[(i + 1) % poly.Length]) <= r);

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb)
				return (Of(a)[0] - Of(b)[0]).magnitude <= ca.WorldRadius + cb.WorldRadius;
			if (b is CircleCollider2D) (a, b) = (b, a);
			if (a is CircleCollider2D circle) return CirclePoly(Of(a)[0], circle.WorldRadius, Of(b));
			return PolyPoly(Of(a), Of(b));
		}
	}
}
