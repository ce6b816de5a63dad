// Stand-in for the Unity engine's 2D physics: gravity, forces, landing on solid boxes, trigger
// messages and Linecast, on axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		/// <summary>
		/// Mass is taken as 1, whereas Unity divides the force by the body's mass.
		/// </summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * Host.FixedStep; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 center;
		public Vector2 size = new Vector2(1, 1);

		internal void Bounds(out Vector2 min, out Vector2 max) {
			Vector3 scale = transform.lossyScale;
			Vector3 mid = transform.position + Vector3.Scale(scale, center);
			Vector2 half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
			min = new Vector2(mid.x - half.x, mid.y - half.y);
			max = new Vector2(mid.x + half.x, mid.y + half.y);
		}

		internal bool Overlaps(BoxCollider2D other) {
			Bounds(out Vector2 a0, out Vector2 a1);
			other.Bounds(out Vector2 b0, out Vector2 b1);
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		public static int NameToLayer(string name) {
			// An unknown name gets the next free number from 8 up, whereas Unity returns -1 for a
			// layer that is not defined.
			if(!layers.TryGetValue(name, out int layer)) layers[name] = layer = 8 + layers.Count;
			return layer;
		}
	}

	public static class Physics2D {
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		static List<BoxCollider2D> Colliders() {
			return Host.Active.SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			RaycastHit2D best = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach(BoxCollider2D box in Colliders()) {
				if((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				box.Bounds(out Vector2 min, out Vector2 max);
				float t0 = 0f, t1 = 1f;
				if(Clip(start.x, end.x - start.x, min.x, max.x, ref t0, ref t1) && Clip(start.y, end.y - start.y, min.y, max.y, ref t0, ref t1) && t0 < nearest) {
					nearest = t0;
					best.collider = box;
				}
			}
			return best;
		}

		static bool Clip(float from, float delta, float min, float max, ref float t0, ref float t1) {
			const float eps = 1e-4f;
			if(Math.Abs(delta) < 1e-9f) return from >= min - eps && from <= max + eps;
			float a = (min - eps - from) / delta, b = (max + eps - from) / delta;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}

		// One fixed step: gravity and velocity move the bodies, a body landing on a solid box
		// without a body stops on top of it, then trigger messages go to both objects.
		internal static void Step() {
			List<BoxCollider2D> all = Colliders();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			List<(BoxCollider2D, BoxCollider2D)> messages = new List<(BoxCollider2D, BoxCollider2D)>();
			foreach(Rigidbody2D body in Host.Active.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList()) {
				if(!body.isKinematic) body.velocity.y -= 9.81f * body.gravityScale * Host.FixedStep;
				BoxCollider2D own = body.GetComponent<BoxCollider2D>();
				float bottom = 0f;
				if(own != null) { own.Bounds(out Vector2 min, out _); bottom = min.y; }
				body.transform.position = body.transform.position + (Vector3)(body.velocity * Host.FixedStep);
				if(own == null || !own.enabled) continue;
				foreach(BoxCollider2D other in all) {
					// Boxes that carry a Rigidbody2D are skipped, so two moving bodies never
					// collide or trigger each other, unlike Unity.
					if(other.gameObject == body.gameObject || other.GetComponent<Rigidbody2D>() != null || !own.Overlaps(other)) continue;
					if(!own.isTrigger && !other.isTrigger) {
						own.Bounds(out Vector2 min, out _);
						other.Bounds(out _, out Vector2 top);
						if(body.isKinematic || body.velocity.y > 0 || bottom < top.y - 0.05f) continue;
						body.transform.position = body.transform.position + new Vector3(0, top.y - min.y, 0);
						body.velocity.y = 0;
					} else {
						now.Add((own, other));
						messages.Add((own, other));
					}
				}
			}
			// No OnTriggerExit2D is sent when a pair stops overlapping, unlike Unity.
			foreach((BoxCollider2D a, BoxCollider2D b) in messages) {
				if(!touching.Contains((a, b))) Both(a, b, "OnTriggerEnter2D");
				Both(a, b, "OnTriggerStay2D");
			}
			touching = now;
		}

		static void Both(BoxCollider2D a, BoxCollider2D b, string message) {
			if(a.enabled && b.enabled && !a.destroyed && !b.destroyed) {
				a.gameObject.SendMessage(message, b);
				b.gameObject.SendMessage(message, a);
			}
		}
	}
}
