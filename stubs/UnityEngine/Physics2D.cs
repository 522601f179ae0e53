// Stand-in for Unity's 2D physics (bodies, colliders, collisions, joints) and the 3D Collider and WindZone: state only, nothing is simulated.
namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
	}
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public class Rigidbody2D : Component
	{
		RigidbodyType2D type;
		Vector2 vel;
		float angVel;
		public bool simulated { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float totalTorque { get; set; }
		public RigidbodyType2D bodyType
		{
			get => type;
			set { type = value; if (value == RigidbodyType2D.Static) { vel = Vector2.zero; angVel = 0f; } }
		}
		public bool isKinematic { get => type == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public Vector2 velocity { get => vel; set { if (type != RigidbodyType2D.Static) vel = value; } }
		public float angularVelocity { get => angVel; set { if (type != RigidbodyType2D.Static) angVel = value; } }
		public void AddTorque(float torque) { if (type == RigidbodyType2D.Dynamic && simulated) totalTorque += torque; }
		/// <summary>
		/// Moves the transform at once and keeps its z, whereas Unity moves the body during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
	}
	public struct ContactPoint2D
	{
		public Vector2 normal { get; internal set; }
	}
	public class Collider2D : Behaviour
	{
		ContactPoint2D[] contacts = new ContactPoint2D[0];
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public bool usedByComposite { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		/// <summary>
		/// Returns only the normals last passed to SetContacts, copied up to the array's length,
		/// whereas Unity fills the array from the current physics contacts.
		/// </summary>
		public int GetContacts(ContactPoint2D[] results)
		{
			int n = System.Math.Min(contacts.Length, results.Length);
			System.Array.Copy(contacts, results, n);
			return n;
		}
		public void SetContacts(params Vector2[] normals)
		{
			contacts = new ContactPoint2D[normals.Length];
			for (int i = 0; i < normals.Length; i++) contacts[i].normal = normals[i];
		}
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}
	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
	}
	public class PolygonCollider2D : Collider2D { }
	public class CompositeCollider2D : Collider2D { }
	public class Collision2D
	{
		public Collision2D(Collider2D collider) { this.collider = collider; }
		public Collider2D collider { get; }
		public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
	}
	public enum JointLimitState2D { Inactive = 0, LowerLimit = 1, UpperLimit = 2, EqualLimits = 3 }
	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
		public float maxMotorTorque { get; set; }
	}
	public class Joint2D : Behaviour { }
	public class HingeJoint2D : Joint2D
	{
		public JointMotor2D motor { get; set; }
		public JointLimitState2D limitState { get; set; }
	}
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class WindZone : Component { }
}
