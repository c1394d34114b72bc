// Stand-in for the Unity engine's camera and physics, without a renderer or a physics solver:
// ScreenPointToRay takes the screen point as the world point under the cursor, Raycast hits the
// nearest enabled box collider (axis-aligned, no turn or scale) of an active object in the mask,
// and a Rigidbody applies MovePosition at the frame's physics step, its velocity following.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main =>
			Host.live.OfType<Camera>().FirstOrDefault(c => !c.Dead && c.enabled && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy);

		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, position - transform.position);
	}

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
		public Transform transform;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, ~0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			bool found = false;
			foreach (BoxCollider box in Host.live.OfType<BoxCollider>())
			{
				if (!box.Dead && Host.Usable(box) && (layerMask & (1 << box.gameObject.layer)) != 0
					&& box.Hit(ray, out float d) && d <= maxDistance && (!found || d < hitInfo.distance))
				{
					hitInfo = new RaycastHit { transform = box.transform, distance = d };
					found = true;
				}
			}
			return found;
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Slab test; a ray that starts inside the box does not hit it.
		internal bool Hit(Ray ray, out float distance)
		{
			Vector3 min = transform.position + center - size / 2, max = transform.position + center + size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						near = float.PositiveInfinity;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near > 0;
		}
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component
	{
		Vector3? target;
		public Vector3 velocity;
		public bool isKinematic;

		public Vector3 position
		{
			get => transform.position;
			set
			{
				transform.position = value;
				target = null;
			}
		}

		// The last call of a frame wins, applied at the physics step; position reads the old place
		// until then.
		public void MovePosition(Vector3 position) => target = position;

		internal void Step()
		{
			velocity = target.HasValue ? (target.Value - transform.position) / Time.deltaTime : Vector3.zero;
			if (target.HasValue)
				transform.position = target.Value;
			target = null;
		}
	}

	public struct JointMotor
	{
		public float targetVelocity;
	}

	public class HingeJoint : Component
	{
		public JointMotor motor;
	}
}
