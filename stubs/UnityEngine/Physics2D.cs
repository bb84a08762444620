// Stand-in for the Unity engine: 2D physics with circle colliders, triggers and raycasts (own code, not Unity's).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		// The radius scales with the object.
		internal float reach { get { return radius * Mathf.Abs(transform.localScale.x); } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		static List<CircleCollider2D> Colliders()
		{
			return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
		}

		// Moves the bodies, then calls OnTriggerEnter2D on both objects of each trigger overlap that begins.
		internal static void Step()
		{
			// Bodies move by velocity alone in this stub; Unity's Rigidbody2D also falls under
			// gravity by default.
			foreach (Rigidbody2D body in Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
				body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
			List<CircleCollider2D> colliders = Colliders();
			List<(CircleCollider2D, CircleCollider2D)> now = new List<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					CircleCollider2D a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)) continue;
					Vector3 d = a.transform.position - b.transform.position;
					if (d.x * d.x + d.y * d.y < (a.reach + b.reach) * (a.reach + b.reach)) now.Add((a, b));
				}
			}
			List<(CircleCollider2D, CircleCollider2D)> begun = now.Where(pair => !touching.Contains(pair)).ToList();
			touching.Clear();
			touching.UnionWith(now);
			foreach ((CircleCollider2D a, CircleCollider2D b) in begun)
			{
				Tell(a, b);
				Tell(b, a);
			}
		}

		static void Tell(Collider2D self, Collider2D other)
		{
			foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "OnTriggerEnter2D", other);
		}

		// The nearest enabled, non-trigger collider that the ray enters; on a miss, collider null and distance 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			float dx = direction.x / length, dy = direction.y / length;
			RaycastHit2D hit = new RaycastHit2D();
			// This stub never hits triggers, while Unity hits them under its default
			// queriesHitTriggers, and it misses circles holding the origin, which Unity reports at
			// distance 0.
			foreach (CircleCollider2D c in Colliders().Where(c => !c.isTrigger))
			{
				float fx = origin.x - c.transform.position.x, fy = origin.y - c.transform.position.y;
				float b = fx * dx + fy * dy, disc = b * b - (fx * fx + fy * fy - c.reach * c.reach);
				if (disc < 0) continue;
				float t = -b - (float)System.Math.Sqrt(disc);
				if (t >= 0 && t <= distance && (hit.collider == null || t < hit.distance))
				{
					hit.collider = c;
					hit.distance = t;
				}
			}
			return hit;
		}
	}
}
