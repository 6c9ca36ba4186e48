// Stand-in for Unity's physics: bodies keep their velocity but do not move, and no collisions are raised (a host
// sets a card's rotation where physics would flip it).
namespace UnityEngine
{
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
