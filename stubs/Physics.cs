// Stand-in for Unity (UnityEngine): box colliders and the two casts that the scripts make, with no physics engine.
// A collider is an axis-aligned box round its transform; as in Unity, a cast does not hit a collider that it starts inside.
using System;

namespace UnityEngine
{
    public class BoxCollider : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 1);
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
        public Vector3 point;
        public float distance;
        public BoxCollider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast(origin, direction.normalized, 0, out hitInfo, maxDistance);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) =>
            Cast(ray.origin, ray.direction, radius, out hitInfo, maxDistance);

        // The nearest enabled box, grown by the radius, that the ray enters within maxDistance.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled) continue;
                float near = float.MinValue, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    // Growing the box by the radius squares its corners, so a sphere passing near
                    // an edge can hit here where Unity's would miss.
                    float d = Axis(direction, i), half = Axis(box.size, i) / 2 + radius, center = Axis(box.transform.position - origin, i);
                    float lo = center - half, hi = center + half;
                    if (d == 0)
                    {
                        if (lo > 0 || hi < 0) far = -1;
                        continue;
                    }
                    near = Math.Max(near, Math.Min(lo / d, hi / d));
                    far = Math.Min(far, Math.Max(lo / d, hi / d));
                }
                if (near > 0 && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = box, distance = near, point = origin + direction * near };
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }
}
