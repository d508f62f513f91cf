// A stand-in for the Unity engine: the frame loop that the engine runs and a host program steps.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double now;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            touching.Clear();
            now = 0;
            Time.deltaTime = 0f;
        }

        public static void Step(float deltaTime)
        {
            now += deltaTime;
            Time.deltaTime = deltaTime;
            RemoveDestroyed();
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            Physics(deltaTime);
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            // Routines stop here only once their owner's object is removed; Unity also stops an
            // object's coroutines when that object is deactivated, which this stub does not.
            foreach (Routine routine in routines.ToArray())
                if (routine.owner.Gone)
                    routines.Remove(routine);
                else if (now >= routine.resumeAt)
                    Resume(routine);
            RemoveDestroyed();
        }

        // Also run first, for what the host destroyed between frames.
        static void RemoveDestroyed()
        {
            foreach (GameObject obj in objects.ToArray())
                if (obj.destroyAt <= now)
                    Remove(obj);
        }

        // Components on active objects that are still in the scene.
        internal static List<T> Live<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in objects)
                if (obj.activeInHierarchy)
                    foreach (Component component in obj.components)
                        if (component is T match)
                            found.Add(match);
            return found;
        }

        internal static List<Collider2D> Colliders(int layerMask)
        {
            return Live<Collider2D>().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>
        /// Bodies here pass through each other and only get OnCollisionEnter2D once per new
        /// overlap; Unity's solver pushes dynamic bodies apart and also sends Stay and Exit
        /// messages.
        /// </summary>
        static void Physics(float deltaTime)
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            List<Collider2D> colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() is null && b.GetComponent<Rigidbody2D>() is null)
                        continue;
                    if (!Overlap(a.transform.position, b.transform.position, a.radius + b.radius))
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        Collide(a.gameObject, b);
                        Collide(b.gameObject, a);
                    }
                }
        }

        // Two circles overlap when their centres are closer than the sum of their radii.
        internal static bool Overlap(Vector2 a, Vector2 b, float radii)
        {
            float dx = a.x - b.x, dy = a.y - b.y;
            return dx * dx + dy * dy < radii * radii;
        }

        static void Collide(GameObject obj, Collider2D other)
        {
            Collision2D collision = new Collision2D(other.gameObject);
            foreach (Component component in obj.components.ToArray())
                if (component is MonoBehaviour behaviour)
                    Call(behaviour, "OnCollisionEnter2D", collision);
        }

        static void Remove(GameObject obj)
        {
            obj.gone = true;
            objects.Remove(obj);
            touching.RemoveWhere(pair => pair.Item1.gameObject == obj || pair.Item2.gameObject == obj);
            foreach (Transform child in obj.transform.children)
                Remove(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        // Runs to the next yield: a WaitForSeconds resumes once its time has passed, anything else next frame.
        static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext())
                routines.Remove(routine);
            else if (routine.steps.Current is WaitForSeconds wait)
                routine.resumeAt = now + wait.seconds;
            else
                routine.resumeAt = now + 1e-9;
        }

        // The scripts' messages are private methods found by name, as Unity finds them.
        internal static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            System.Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from a script message leaves Step here and ends the frame; Unity logs
            // such an exception and goes on with the other scripts.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
