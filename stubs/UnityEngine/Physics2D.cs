// A stand-in for the Unity engine: 2D physics with circle colliders, no gravity and mass 1.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Component
    {
        /// <summary>
        /// Every collider here is a circle with a radius, a field Unity gives to CircleCollider2D,
        /// not to Collider2D.
        /// </summary>
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;

        internal Collision2D(GameObject other) => gameObject = other;
    }

    /// <summary>
    /// A hit carries only its collider; Unity's RaycastHit2D also gives the point, normal and
    /// distance.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => !(hit.collider is null);
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        // Each name gets its own layer the first time it is asked for; 0 stays the default layer.
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that has no layer set up, rather than making a new one.
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = layers.Count + 1;
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
                mask |= 1 << NameToLayer(layerName);
            return mask;
        }
    }

    public static class Physics2D
    {
        // The nearest collider on those layers that the segment from origin touches.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = direction.x / length, dy = direction.y / length;
            RaycastHit2D nearest = default;
            float nearestEntry = float.MaxValue;
            foreach (Collider2D collider in Engine.Colliders(layerMask))
            {
                Vector3 centre = collider.transform.position;
                float along = (centre.x - origin.x) * dx + (centre.y - origin.y) * dy;
                float across = (centre.x - origin.x) * dy - (centre.y - origin.y) * dx;
                float halfChord2 = collider.radius * collider.radius - across * across;
                if (halfChord2 < 0)
                    continue;
                float halfChord = (float)System.Math.Sqrt(halfChord2);
                float entry = System.Math.Max(0f, along - halfChord);
                if (along + halfChord >= 0 && entry <= distance && entry < nearestEntry)
                {
                    nearestEntry = entry;
                    nearest = new RaycastHit2D { collider = collider };
                }
            }
            return nearest;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Engine.Colliders(layerMask).FindAll(c => Engine.Overlap(c.transform.position, point, radius + c.radius)).ToArray();
        }
    }
}
