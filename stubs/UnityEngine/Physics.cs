// Stand-in for the Unity engine's physics: no simulation. Bodies and wheels keep the values that
// the scripts and the host set; a ray hits only the ground plane y = 0.
namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate }

	public enum CollisionDetectionMode { Discrete, ContinuousDynamic }

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass, velocity, angularVelocity;
		public RigidbodyInterpolation interpolation;
		public float drag, angularDrag = 0.05f, mass = 1;
		public CollisionDetectionMode collisionDetectionMode;
		public Vector3 relativeTorque, force; // what AddRelativeTorque and AddForce were given, kept

		public void AddRelativeTorque(Vector3 torque) => relativeTorque += torque;
		public void AddForce(Vector3 push) => force += push;
	}

	public class Collider : Component
	{
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.35f, suspensionDistance = 0.2f, steerAngle, motorTorque, brakeTorque, rpm;
		public bool isGrounded = true;
		public float sidewaysSlip; // host side: the slip the ground gives this wheel

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit { point = transform.TransformPoint(center) - transform.up * radius, sidewaysSlip = sidewaysSlip };
			return isGrounded;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			float along = -origin.y / direction.y; // in lengths of direction
			hit = new RaycastHit { point = origin + direction * along };
			return along >= 0 && along * direction.magnitude <= distance;
		}
	}
}
