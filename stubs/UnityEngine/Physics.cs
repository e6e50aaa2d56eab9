// Stand-in for the Unity engine: transforms with parents, box colliders along the world axes, rays,
// and a rigidbody with no gravity or collision response.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space { World }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Setting parent keeps localPosition as it is, unlike Unity, which keeps the world
        /// position and changes localPosition to match.
        /// </summary>
        public Transform parent;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * N.Vector3.Multiply(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parent == null ? point : parent.InverseTransformPoint(point);
            return N.Vector3.Divide(Quaternion.Inverse(localRotation) * (local - localPosition), localScale);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            rotation = Quaternion.Euler(eulers) * rotation;
        }

        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
    }

    // A collider is a box around its transform's point, as large as the transform's scale.
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 Offset => new Vector3();

        /// <summary>
        /// The box uses localScale alone and ignores rotation, unlike Unity, whose box follows the
        /// object's rotation and its parents' scale.
        /// </summary>
        internal N.Vector3 Min => N.Vector3.Subtract(transform.TransformPoint(Offset), N.Vector3.Multiply(transform.localScale, 0.5f));

        internal N.Vector3 Max => N.Vector3.Add(transform.TransformPoint(Offset), N.Vector3.Multiply(transform.localScale, 0.5f));

        internal bool Overlaps(Collider other)
        {
            N.Vector3 low = N.Vector3.Max(Min, other.Min), high = N.Vector3.Min(Max, other.Max);
            return low.X <= high.X && low.Y <= high.Y && low.Z <= high.Z;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;

        internal override Vector3 Offset => center;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest box within maxDistance on a layer of the mask; a box the ray starts inside is skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            N.Vector3 unit = N.Vector3.Normalize(direction);
            foreach (Collider collider in Engine.Components<Collider>())
            {
                N.Vector3 toMin = (collider.Min - (N.Vector3)origin) / unit, toMax = (collider.Max - (N.Vector3)origin) / unit;
                N.Vector3 near = N.Vector3.Min(toMin, toMax), far = N.Vector3.Max(toMin, toMax);
                float enter = Math.Max(near.X, Math.Max(near.Y, near.Z)), exit = Math.Min(far.X, Math.Min(far.Y, far.Z));
                if ((layerMask & 1 << collider.gameObject.layer) != 0 && enter >= 0 && enter <= exit && enter <= maxDistance && (hitInfo.collider == null || enter < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, distance = enter };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out _, maxDistance, layerMask);
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public float drag;
        float mass = 1f;
        public Vector3 velocity;
        Vector3? movedTo;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        // The move takes effect in the physics step after FixedUpdate; a later call replaces an earlier one.
        public void MovePosition(Vector3 position)
        {
            movedTo = position;
        }

        internal void Simulate()
        {
            // Velocity and drag never move the body here, unlike Unity, which integrates velocity
            // and applies drag and gravity on each physics step.
            position = movedTo ?? position;
            movedTo = null;
        }

        // An impulse: the force divided by the mass is added to the velocity at once.
        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            velocity += new Vector3(x, y, z) * (1f / mass);
        }
    }
}
