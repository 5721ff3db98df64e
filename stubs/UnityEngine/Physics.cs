// Stand-in for Unity's physics and navigation, without simulation: colliders, collisions made
// from the other object, a Rigidbody that moves by its velocity and an agent that walks straight.
namespace UnityEngine
{
    /// <summary>
    /// Unity fills contacts from where the colliders actually meet; this stub gives one point, at
    /// the other object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class CapsuleCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collision(GameObject _other)
        {
            gameObject = _other;
            collider = _other.GetComponent<Collider>();
            contacts = new[] { new ContactPoint { point = _other.transform.position } };
        }

        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts { get; }
    }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public RigidbodyConstraints constraints;
        Vector3 velocity;

        public void AddForce(Vector3 _force) => velocity += _force / mass * Time.deltaTime;
        /// <summary>Rotation is not simulated.</summary>
        public void AddTorque(Vector3 _torque) { }

        internal override void Step()
        {
            if (constraints == RigidbodyConstraints.None) transform.position += velocity * Time.deltaTime;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0;

        public bool SetDestination(Vector3 _target)
        {
            destination = _target;
            // Always true here, whereas Unity returns false when the agent cannot request the
            // path.
            return true;
        }

        internal override void Step()
        {
            if (enabled && destination.HasValue) transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
        }
    }
}
