// Stand-in for the Unity engine: Rigidbody, Collider, joints, Physics queries and Collision (no simulation).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    /// <summary>Body data only; position and rotation are its transform's.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public bool detectCollisions = true;
        public float mass = 1f;
        public Vector3 inertiaTensor = Vector3.one;
        public float maxDepenetrationVelocity = 1E+32f;

        public Vector3 position
        {
            get { return transform.position; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { transform.rotation = value; }
        }
    }

    public class Collider : Component
    {
    }

    public class Joint : Component
    {
    }

    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    public struct SoftJointLimitSpring
    {
        public float spring;
        public float damper;
    }

    public class ConfigurableJoint : Joint
    {
        public JointDrive xDrive;
        public JointDrive yDrive;
        public JointDrive zDrive;
        public JointDrive angularXDrive;
        public JointDrive angularYZDrive;
        public SoftJointLimit linearLimit;
        public SoftJointLimitSpring linearLimitSpring;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    /// <summary>Filled in by whoever reports the hit (the game stand-in).</summary>
    public class Collision
    {
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];

        public int contactCount { get { return contacts.Length; } }
        public ContactPoint GetContact(int index) { return contacts[index]; }
    }

    public static class Physics
    {
        /// <summary>
        /// Enabled colliders on active objects whose transform position lies within the radius. Every
        /// object is on layer 0, so a mask matches when its bit 0 is set.
        /// </summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            if ((layerMask & 1) == 0) return 0;
            int count = 0;
            float r2 = radius * radius;
            foreach (GameObject go in EngineHost.objects)
            {
                if (count >= results.Length) break;
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (col == null) continue;
                    if ((go.transform.position - position).sqrMagnitude > r2 || count >= results.Length) continue;
                    results[count++] = col;
                }
            }
            return count;
        }

        /// <summary>Nothing collides here, so there is nothing to ignore.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
    }
}
