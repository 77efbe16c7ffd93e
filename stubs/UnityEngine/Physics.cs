// Stand-in for the Unity engine (UnityEngine): plain physics, not a physics engine - bodies fall under gravity, boxes and
// spheres overlap, and the trigger and collision messages go to both objects as the overlaps begin and end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic, useGravity = true;
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			// Only Impulse differs from Force here: Acceleration and VelocityChange are also
			// divided by mass and multiplied by fixedDeltaTime. Unity adds a VelocityChange
			// unchanged, and applies an Acceleration without dividing by mass.
			if (mode == ForceMode.Impulse) velocity = velocity + f / mass;
			else velocity = velocity + f / mass * Time.fixedDeltaTime;
		}
	}

	public class PhysicMaterial : Object { public float bounciness; }

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial material = new PhysicMaterial();
		public Vector3 center;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal Vector3 Center { get { Vector3 s = transform.lossyScale; return transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z); } }
		// Half extents of the box that bounds the collider in the world.
		internal abstract Vector3 Extents { get; }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && gameObject.InScene; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Vector3 Extents { get { float r = Radius; return new Vector3(r, r, r); } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null) return Vector3.Distance(a.Center, b.Center) <= sa.Radius + sb.Radius;
			if (sa != null || sb != null)
			{
				SphereCollider s = sa ?? sb;
				Collider box = sa != null ? b : a;
				return SphereBox(s.Center, s.Radius, box.Center, box.Extents);
			}
			Vector3 d = a.Center - b.Center, e = a.Extents + b.Extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}
		static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3 be)
		{
			float dx = Math.Max(Math.Abs(c.x - bc.x) - be.x, 0), dy = Math.Max(Math.Abs(c.y - bc.y) - be.y, 0), dz = Math.Max(Math.Abs(c.z - bc.z) - be.z, 0);
			return dx * dx + dy * dy + dz * dz <= r * r;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return AllColliders().Where(c => c is SphereCollider
				? Vector3.Distance(c.Center, position) <= ((SphereCollider)c).Radius + radius
				: SphereBox(position, radius, c.Center, c.Extents)).ToArray();
		}

		static List<Collider> AllColliders()
		{
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToList();
		}

		// One fixed step: move the bodies, then send the messages of the overlaps that began or ended.
		internal static void Step(float dt)
		{
			List<Collider> cols = AllColliders();
			// Bodies move whether or not their colliders are on, as in the engine.
			foreach (Rigidbody r in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).Where(r => !r.destroyed))
			{
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity = r.velocity + gravity * dt;
				r.transform.position = r.transform.position + r.velocity * dt;
			}
			foreach ((Collider, Collider) pair in touching.ToList())
				if (!pair.Item1.Live || !pair.Item2.Live) touching.Remove(pair);
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					bool now = Overlap(a, b), was = touching.Contains((a, b));
					if (now == was) continue;
					if (now) touching.Add((a, b)); else touching.Remove((a, b));
					// A solid pair that stops overlapping sends nothing, unlike Unity, which sends
					// OnCollisionExit; no pair sends a Stay message each step, as Unity does.
					if (a.isTrigger || b.isTrigger)
					{
						string m = now ? "OnTriggerEnter" : "OnTriggerExit";
						Engine.Send(a.gameObject, m, b);
						Engine.Send(b.gameObject, m, a);
					}
					else if (now)
					{
						Bounce(ra, b); Bounce(rb, a);
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
		}
		// A moving body that hits something solid loses the speed toward it, kept only by its collider's bounciness.
		static void Bounce(Rigidbody r, Collider other)
		{
			if (r == null || r.isKinematic) return;
			Collider own = r.GetComponent<Collider>();
			float k = own == null ? 0 : own.material.bounciness;
			if (Math.Abs(r.velocity.y) >= Math.Abs(r.velocity.x)) r.velocity = new Vector3(r.velocity.x, -r.velocity.y * k, r.velocity.z);
			else r.velocity = new Vector3(-r.velocity.x * k, r.velocity.y, r.velocity.z);
		}

		public static void Reset() { touching.Clear(); }
	}
}
