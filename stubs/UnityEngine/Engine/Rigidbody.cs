// Stand-in for Unity's rigid bodies and joints (own code, not the engine's): they keep what callers
// set; forces change the velocity as one physics step would, but nothing integrates motion.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public class Rigidbody : Component
    {
        // Unity's default fixed step; a Force or Acceleration acts over one step.
        const float Step = 0.02f;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;

        Vector3 Change(Vector3 force, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: return force / m;
                case ForceMode.VelocityChange: return force;
                case ForceMode.Acceleration: return force * Step;
                default: return force * (Step / m);
            }
        }

        // A push at the velocity, plus a spin about the body's position (inertia taken as the mass).
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += Change(force, mode);
            angularVelocity += Vector3.Cross(position - transform.position, Change(force, mode));
        }

        // Pushes away from the centre, falling off linearly to nothing at the radius (no limit for radius 0).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 away = transform.position - from;
            float dist = (transform.position - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = away.sqrMagnitude > 1e-12f ? away.normalized : Vector3.up;
            velocity += Change(dir * (explosionForce * k), mode);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
    }

    public class CharacterJoint : Component
    {
        public bool enableProjection;
    }
}
