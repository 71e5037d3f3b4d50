// Stand-in for the Unity engine (not Unity): cameras, rays, box colliders and GUI buttons.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return EngineHost.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>The camera being rendered, during OnWillRenderObject.</summary>
        public static Camera current { get; internal set; }

        // A perspective camera: pixels from the bottom left, through the view frustum.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 dir = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);
    }

    // An axis-aligned box around the object's position.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1, 1, 1);

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            // The transform's rotation and scale are ignored. A Unity box collider turns and
            // scales with its object.
            Vector3 c = transform.position + center, normal = Vector3.zero;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(ray.origin, i) - Axis(c, i), d = Axis(ray.direction, i), e = Axis(size, i) / 2;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < -e || o > e) return false;
                    continue;
                }
                float t1 = (-e - o) / d, t2 = (e - o) / d, side = -1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; side = 1; }
                if (t1 > near) { near = t1; normal = new Vector3(i == 0 ? side : 0, i == 1 ? side : 0, i == 2 ? side : 0); }
                far = Math.Min(far, t2);
            }
            if (near > far || near < 0 || near > maxDistance) return false;
            hitInfo.point = ray.origin + ray.direction * near;
            hitInfo.normal = normal;
            hitInfo.distance = near;
            hitInfo.collider = this;
            return true;
        }
    }

    public static class Physics
    {
        // The nearest hit over the colliders of all active objects.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().ToArray())
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        // True in the OnGUI pass of a frame whose click landed inside the rect (GUI y runs down from the top).
        public static bool Button(Rect position, string text)
        {
            return Input.click && position.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
        }
    }
}
