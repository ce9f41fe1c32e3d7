/*
 * Stands in for the Unity engine's built-in components (a plain stand-in, not a rebuild): camera,
 * 2D physics, animator, sprites, sorting, the UI and the navmesh. Each holds its values; the
 * camera maps screen pixels, the physics finds overlaps and moves bodies.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic over an 800×600 screen centred on the camera, 60 pixels to a world unit.</summary>
    public class Camera : Component
    {
        const float width = 800, height = 600, pixelsPerUnit = 60;

        /// <summary>The camera on the object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - width / 2) / pixelsPerUnit, p.y + (position.y - height / 2) / pixelsPerUnit, p.z + position.z);
        }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = ScreenToWorldPoint(position) }; }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public abstract class Collider2D : Component
    {
        internal abstract bool Overlaps(Vector2 min, Vector2 max);
    }

    /// <summary>A circle of radius around its transform.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2 c = transform.position;
            float dx = c.x - Mathf.Clamp(c.x, min.x, max.x), dy = c.y - Mathf.Clamp(c.y, min.y, max.y);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public static class Physics2D
    {
        /// <summary>For a zero direction: every active collider overlapping the box (the angle is not used).</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction)
        {
            Vector2 half = size * 0.5f;
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Overlaps(origin - half, origin + half))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }

    /// <summary>A body of mass 1 under gravity 9.81 × gravityScale, moved each fixed step.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public void AddRelativeForce(Vector2 relativeForce) { velocity += relativeForce * Time.deltaTime; }

        internal void Step()
        {
            velocity.y -= 9.81f * gravityScale * Time.deltaTime;
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    /// <summary>Keeps named parameters; false and 0 when unset.</summary>
    public class Animator : Component
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool GetBool(string name) { return parameters.TryGetValue(name, out float v) && v != 0; }
        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    /// <summary>A blank picture with a name.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Component
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    /// <summary>Stands in for the baked navmesh: the walkable area of the loaded scene, as rectangles.</summary>
    public static class NavMesh
    {
        public static readonly List<Rect> areas = new List<Rect>();

        public static bool Contains(Vector2 point) { return areas.Any(a => a.Contains(point)); }
    }
}
