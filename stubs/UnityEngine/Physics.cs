// Stand-in for Unity's physics: bodies keep their velocity but do not move (a host sets a card's rotation where
// physics would flip it, its position where it would fly through a zone), and a host raises a collision where a body
// would land.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// A body touches another object: OnCollisionEnter reaches the body's scripts, with the other in
        /// Collision.gameObject.
        /// </summary>
        public static void Collide(GameObject body, GameObject other)
        {
            if (body.activeInHierarchy)
                foreach (MonoBehaviour script in body.GetComponents<MonoBehaviour>())
                    Frames.Send(script, "OnCollisionEnter", new Collision { gameObject = other });
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        Vector3 m_Velocity;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }
}
