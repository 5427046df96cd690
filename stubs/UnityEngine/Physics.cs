// Stand-in for the Unity engine's physics and cameras (UnityEngine): box colliders hit by rays and
// overlapping as triggers, rigidbodies that move by their velocity, and camera projection.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Moves rigidbodies, detects trigger overlaps and answers raycasts over active colliders, and
	/// maps camera space to screen pixels.
	/// </summary>
	public class Collider : Component {
		public bool isTrigger;
		/// <summary>
		/// A collider that does not override this is never hit by rays, and its overlap bounds
		/// shrink to one point.
		/// </summary>
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
		internal virtual Vector3[] Corners() { return new Vector3[] { transform.position }; }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Slab test in the box's own space; the ray's parameter stays a world distance.
		internal override bool Intersect(Ray ray, out float distance) {
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			for(int i = 0; i < 3; i++) {
				if(Math.Abs(ds[i]) < 1e-9f) {
					if(Math.Abs(os[i]) > half[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray starting inside hits at distance 0, whereas Unity's raycasts miss colliders
			// containing their origin.
			distance = Math.Max(near, 0);
			return near <= far && far >= 0;
		}

		internal override Vector3[] Corners() {
			Vector3[] corners = new Vector3[8];
			for(int i = 0; i < 8; i++)
				corners[i] = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1)));
			return corners;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Active() {
			List<Collider> list = new List<Collider>();
			foreach(Component c in Engine.components)
				if(c is Collider && c.gameObject.activeInHierarchy) list.Add((Collider)c);
			return list;
		}

		/// <summary>The nearest hit within the distance on the masked layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			float best = distance;
			foreach(Collider c in Active()) {
				float d;
				if((layerMask & (1 << c.gameObject.layer)) != 0 && c.Intersect(ray, out d) && d <= best) {
					best = d;
					hit = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = c };
				}
			}
			return hit.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		// After each fixed step: bodies move, and a trigger that starts overlapping sends
		// OnTriggerEnter(other) to both objects.
		internal static void Step() {
			// No gravity is applied here, unlike Unity's default.
			foreach(Component c in Engine.components.ToArray())
				if(c is Rigidbody && !((Rigidbody)c).isKinematic && c.gameObject.activeInHierarchy)
					c.transform.position += ((Rigidbody)c).velocity * Time.fixedDeltaTime;
			List<Collider> colliders = Active();
			List<Vector3[]> boxes = new List<Vector3[]>();
			foreach(Collider c in colliders) {
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				foreach(Vector3 p in c.Corners()) {
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				boxes.Add(new Vector3[] { min, max });
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for(int i = 0; i < colliders.Count; i++)
				for(int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					Vector3[] x = boxes[i], y = boxes[j];
					// Any pair with a trigger fires, with no rigidbody needed, unlike Unity; only
					// OnTriggerEnter is sent, and overlap uses world-aligned corner bounds.
					if(!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if(x[0].x > y[1].x || y[0].x > x[1].x || x[0].y > y[1].y || y[0].y > x[1].y || x[0].z > y[1].z || y[0].z > x[1].z) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if(touching.Contains(pair)) continue;
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
			touching = now;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public static Camera main {
			get {
				foreach(Component c in Engine.components)
					if(c is Camera && c.tag == "MainCamera" && c.gameObject.activeInHierarchy) return (Camera)c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float aspect { get { return (float)Screen.width / Screen.height; } }
		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			return new Vector3((p.x / (h * aspect) + 1) * Screen.width / 2, (p.y / h + 1) * Screen.height / 2, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position) {
			if(orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
		}
	}
}
