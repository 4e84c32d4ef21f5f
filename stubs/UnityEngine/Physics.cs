// Stand-in for the Unity engine: rays, box colliders and bodies, not the engine's physics.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size / 2;
		}
	}

	public abstract class Collider : Component
	{
		public abstract Bounds bounds { get; }
	}

	/// <summary>An axis-aligned box around its object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds => new Bounds(transform.position + center, size);
	}

	public enum ForceMode
	{
		Impulse,
		VelocityChange
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		/// <summary>
		/// Nothing here pulls a body down: the flag is kept, but RunFrame moves bodies by velocity
		/// alone, unlike Unity, which applies gravity.
		/// </summary>
		public bool useGravity = true;
		public bool isKinematic;

		/// <summary>Changes the velocity only; the stand-in does not turn bodies.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) =>
			velocity += mode == ForceMode.Impulse ? force / mass : force;
	}

	public class CharacterJoint : Component
	{
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			SphereCast(ray, 0, out hitInfo, maxDistance, layerMask);

		/// <summary>The nearest active box in the mask along the ray, each box widened by the radius.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if ((layerMask & 1 << box.gameObject.layer) == 0)
					continue;
				Bounds bounds = box.bounds;
				float[] center = { bounds.center.x, bounds.center.y, bounds.center.z };
				float[] extents = { bounds.extents.x + radius, bounds.extents.y + radius, bounds.extents.z + radius };
				// near starts at 0, so a box that holds the origin is hit at distance 0, unlike
				// Unity, whose casts miss colliders they start inside.
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					float low = center[i] - extents[i] - origin[i], high = center[i] + extents[i] - origin[i];
					if (Math.Abs(direction[i]) < 1e-9f)
					{
						if (low > 0 || high < 0)
							far = -1;
						continue;
					}
					near = Math.Max(near, Math.Min(low / direction[i], high / direction[i]));
					far = Math.Min(far, Math.Max(low / direction[i], high / direction[i]));
				}
				if (near <= far && near < hitInfo.distance)
					hitInfo = new RaycastHit { collider = box, distance = near };
			}
			return hitInfo.collider != null;
		}
	}
}
