// Stand-in for Unity's UnityEngine (Collider, BoxCollider, Rigidbody, Physics, RaycastHit, LayerMask): axis-aligned boxes, plain behaviour for the game's callers, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max;
			return new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		// The world box: position + center * lossy scale, size * |lossy scale|; rotation is ignored.
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Vector3 sz = Vector3.Scale(size, s);
				return new Bounds(t.position + Vector3.Scale(center, s), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Both values are only stored; nothing in this stub moves the body by its velocity, unlike
		/// Unity's physics step.
		/// </summary>
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider is null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Player", 8 }, { "Coin", 9 }, { "CoinMagnet", 10 }, { "Platform", 11 }, { "PlatformJump", 12 },
			{ "Floor", 13 }, { "Obstacle", 14 }, { "PowerUp", 15 }, { "Wall", 16 }, { "Dog", 21 },
		};

		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

		/// <summary>
		/// Layer names come only from the fixed table above, not from project settings; an unknown
		/// or null name gives -1, as in Unity.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, distance, layerMask, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Cast(start, d, d.magnitude, layerMask, out hitInfo);
		}

		// Nearest enabled box collider of a live object on a layer in the mask; boxes holding the origin do not count.
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float len = direction.magnitude;
			if (len == 0f) return false;
			Vector3 d = direction / len;
			float best = maxDistance;
			Collider found = null;
			foreach (GameObject g in Engine.all)
			{
				if (g.layer < 0 || g.layer > 31 || ((layerMask >> g.layer) & 1) == 0 || !g.Live) continue;
				foreach (Component c in g.components)
				{
					// Only BoxCollider components are tested, so objects with other collider kinds
					// are never hit, while Unity tests every collider shape.
					if (!(c is BoxCollider b) || !b.enabled) continue;
					float t;
					if (Slab(origin, d, b.bounds, out t) && t <= best)
					{
						best = t;
						found = b;
					}
				}
			}
			if (found is null) return false;
			hit.collider = found;
			hit.distance = best;
			hit.point = origin + d * best;
			return true;
		}

		static bool Slab(Vector3 o, Vector3 d, Bounds box, out float hitT)
		{
			hitT = 0f;
			Vector3 lo = box.min, hi = box.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (Math.Abs(da) < 1E-12f)
				{
					if (oa < la || oa > ha) return false;
					continue;
				}
				float t1 = (la - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0f) return false;
			hitT = tmin;
			return true;
		}
	}
}
