// Stand-in for UnityEngine's physics and rendering: box colliders (axis-aligned, rotation and scale
// not applied), raycasts against them, Camera, Ray, Renderer, Material, Texture2D and LayerMask.
// Nothing is drawn: the camera's ray is the view's centre.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Every BoxCollider is tested whatever its layer, while Unity's Raycast without a mask skips
    /// the Ignore Raycast layer and also hits other collider types.
    /// </summary>
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        }

        // The nearest box of an active scene object along the ray, skipping boxes that hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Component c in Engine.components)
            {
                if (!(c is BoxCollider box) || !box.gameObject.InScene || !box.gameObject.activeInHierarchy)
                    continue;
                Vector3 min = box.transform.position + box.center - box.size * 0.5f;
                Vector3 max = min + box.size;
                float t = Entry(origin, d, min, max);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    Vector3 p = origin + d * t;
                    hitInfo.collider = box;
                    hitInfo.point = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
                }
            }
            return hitInfo.collider != null;
        }

        // Distance at which the ray enters the box, or -1 (also when the origin is inside it).
        static float Entry(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-7f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                        return -1;
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // The pos argument is ignored in this stub, unlike Unity, which casts the ray through
            // the given screen point.
            return new Ray(transform.position, transform.forward);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public Material material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object { }

    public class Texture2D : Object { }

    public struct LayerMask
    {
        /// <summary>
        /// A plain field with no implicit conversion to or from int, which Unity's LayerMask has.
        /// </summary>
        public int value;
    }
}
