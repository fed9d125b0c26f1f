// Stand-in for the game engine: vectors, bodies and contacts, with only the members that src/ and
// the host (example/, tests/) call. There is no gravity and no collision detection: the host
// delivers contacts with GameObject.SendMessage. It is not the engine; see README.md.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        internal float magnitude => System.MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        // Force spreads force/mass over one frame step; Impulse adds it at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force){
            float step = mode == ForceMode.Impulse ? 1 : Engine.FrameTime * Time.timeScale;
            velocity += force * (step / mass);
        }

        // Pushes away from the point, fading to none at the radius; upwardsModifier lowers the point.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode){
            Vector3 away = transform.position - explosionPosition + Vector3.up * upwardsModifier;
            if(away.magnitude < explosionRadius){
                AddForce(away.normalized * explosionForce * (1 - away.magnitude / explosionRadius), mode);
            }
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(GameObject other){
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
    }
}
