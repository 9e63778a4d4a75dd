// Stands in for Physics raycasts against BoxColliders (world boxes from the transform, rotation ignored), Collider/BoxCollider and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int kDefaultRaycastLayers = ~4;
		public const int DefaultRaycastLayers = ~4;
		public const int IgnoreRaycastLayer = 4;
		public const int kIgnoreRaycastLayer = 4;

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		// Sorted by distance, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				RaycastHit hit;
				if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out hit, distance)) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return RaycastAll(new Ray(origin, direction), distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray, out h, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance); }
	}

	public class Collider : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { get; set; }
		/// <summary>
		/// Colliders other than BoxCollider get a zero-size box at the transform position in this
		/// stub, unlike Unity, where each collider type raycasts against its own shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		// Slab test against the world box; a ray starting inside hits at distance 0.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!mEnabled || !gameObject.mActive) return false;
			Bounds b = bounds;
			// tMin starts at 0, so a ray that begins inside the box reports a hit at distance 0,
			// unlike Unity, whose raycasts miss a collider the ray starts inside.
			float tMin = 0f, tMax = distance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			hitInfo.collider = this;
			hitInfo.distance = tMin;
			hitInfo.point = ray.GetPoint(tMin);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	// Built-in layer names; any other name gets the next free user layer (from 8) the first time it is asked for.
	public struct LayerMask
	{
		static List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };
		int mMask;
		public int value { get { return mMask; } set { mMask = value; } }
		public static implicit operator int(LayerMask m) { return m.mMask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mMask = i }; }
		public static int NameToLayer(string layerName)
		{
			int i = sNames.IndexOf(layerName);
			if (i >= 0) return i;
			// Unity returns -1 for a layer name not set up in the project; this stub hands out a
			// new layer instead.
			if (sNames.Count >= 32) return -1;
			sNames.Add(layerName);
			return sNames.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < sNames.Count ? sNames[layer] : string.Empty; }
	}
}
