// Stand-in for the Unity engine's physics (not Unity itself): axis-aligned box colliders, bodies
// that move by their velocity or MovePosition, and the contact messages; no response, no friction.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;
		public Bounds bounds => new Bounds(transform.position + center, size);

		// The Rigidbody on this object or its nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !(t is null); t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (!(body is null))
						return body;
				}
				return null;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		Vector3? target;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void MovePosition(Vector3 position) { target = position; }
		/// <summary>
		/// The force is added to velocity as it is, and position, mode and mass are ignored. Unlike
		/// Unity, this stub applies no torque and does not scale an impulse by mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { velocity += force; }

		internal void Move(float dt)
		{
			if (target.HasValue)
				position = target.Value;
			else if (!isKinematic)
			{
				if (useGravity)
					velocity += Physics.gravity * dt;
				position += velocity * dt;
			}
			target = null;
		}
	}

	public enum ForceMode { Impulse }

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// This stub sends only OnTriggerEnter, OnCollisionEnter and OnCollisionStay. Unlike Unity,
		/// it never sends OnTriggerStay, OnTriggerExit or OnCollisionExit.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Host.Active().SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
				body.Move(dt);
			List<Collider> colliders = Host.Active().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ReferenceEquals(ra, rb) || !a.bounds.Intersects(b.bounds))
						continue;
					bool first = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						touching.Add((a, b));
						if (first)
						{
							Host.SendToAll(a.gameObject, "OnTriggerEnter", b);
							Host.SendToAll(b.gameObject, "OnTriggerEnter", a);
						}
					}
					else if ((ra is object && !ra.isKinematic) || (rb is object && !rb.isKinematic))
					{
						touching.Add((a, b));
						string message = first ? "OnCollisionEnter" : "OnCollisionStay";
						Host.SendToAll(a.gameObject, message, Contact(a, b));
						Host.SendToAll(b.gameObject, message, Contact(b, a));
					}
				}
			contacts = touching;
		}

		// The collision as the receiver sees it: the contact in the middle of the overlap, its normal
		// along the axis of least overlap, pointing toward the receiver.
		static Collision Contact(Collider receiver, Collider other)
		{
			Bounds a = receiver.bounds, b = other.bounds;
			Vector3 min = new Vector3(System.Math.Max(a.min.x, b.min.x), System.Math.Max(a.min.y, b.min.y), System.Math.Max(a.min.z, b.min.z));
			Vector3 max = new Vector3(System.Math.Min(a.max.x, b.max.x), System.Math.Min(a.max.y, b.max.y), System.Math.Min(a.max.z, b.max.z));
			Vector3 overlap = max - min, away = a.center - b.center;
			Vector3 normal = overlap.x <= overlap.y && overlap.x <= overlap.z ? new Vector3(away.x < 0 ? -1 : 1, 0, 0)
				: overlap.y <= overlap.z ? new Vector3(0, away.y < 0 ? -1 : 1, 0) : new Vector3(0, 0, away.z < 0 ? -1 : 1);
			Vector3 velocity = Velocity(receiver) - Velocity(other);
			return new Collision { gameObject = other.gameObject, relativeVelocity = velocity, contacts = new[] { new ContactPoint { point = (min + max) * 0.5f, normal = normal } } };
		}

		static Vector3 Velocity(Collider c) => c.attachedRigidbody is Rigidbody body ? body.velocity : Vector3.zero;
	}
}
