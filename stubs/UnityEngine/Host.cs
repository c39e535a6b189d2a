/*
 * Stand-in for the Unity engine's player loop: the host's part. Frame runs one frame: what the
 * host's events destroyed, Awake and Start, the fixed step (FixedUpdate, then rigidbodies),
 * contacts that stay, Update, coroutines, then Destroy's deferred work and a pending scene load.
 * There is no physics engine: the host reports contacts with Touch and Leave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static Action<string> print = Console.WriteLine;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
        }

        // Clears the world, the scene list and time, for a new start of the game.
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            coroutines.Clear();
            contacts.Clear();
            SceneManager.scenes.Clear();
            SceneManager.pending = -1;
            Time.timeScale = 1;
            Time.time = 0;
            Input.axes.Clear();
            quit = false;
        }

        public static void Frame()
        {
            // Every frame lasts exactly one scaled fixed step and runs FixedUpdate once, unlike
            // Unity, where frame time varies and a frame may run zero or several fixed steps.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // What the host's events destroyed between frames is gone before this frame runs.
            DestroyPending();
            Awaken();
            List<MonoBehaviour> toStart;
            while ((toStart = Scripts().Where(s => s.awoken && !s.started).ToList()).Count > 0)
                foreach (MonoBehaviour script in toStart)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                // Rigidbodies of inactive objects move too, unlike Unity, which leaves the bodies
                // of inactive objects out of the simulation.
                foreach (Rigidbody2D body in objects.ToList().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
                    body.Step(Time.fixedDeltaTime);
            }
            // Stay messages go out once a frame, even when timeScale is 0, whereas Unity sends
            // them from its physics steps, which stop at timeScale 0.
            foreach (var (a, b) in contacts.ToList())
                Contact(a, b, "Stay");
            Each("Update");
            foreach (Routine routine in coroutines.ToList())
                if (coroutines.Contains(routine) && Ready(routine))
                    Advance(routine);
            Input.down.Clear();
            DestroyPending();
            if (SceneManager.pending >= 0)
                Load();
        }

        static void DestroyPending()
        {
            while (destroyed.Count > 0)
            {
                GameObject obj = destroyed[0];
                destroyed.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour script in Scripts())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy)
                    Call(script, message);
        }

        internal static void Awaken()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
        }

        // Calls a script's method by name, private ones too; an exception is logged and the loop goes on.
        internal static void Call(MonoBehaviour script, string name, object value = null)
        {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null
                : new[] { value is IConvertible ? Convert.ChangeType(value, parameters[0].ParameterType) : value };
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                print(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            coroutines.Add(routine);
            Advance(routine);
        }

        static bool Ready(Routine routine)
        {
            if (!routine.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(routine);
                return false;
            }
            object wait = routine.body.Current;
            if (wait is WaitForSeconds)
                return Time.time >= routine.until - 1e-4f;
            if (wait is WaitWhile w)
                return !w.predicate();
            return true;
        }

        static void Advance(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                print(e.GetType().Name + ": " + e.Message);
                more = false;
            }
            if (!more)
                coroutines.Remove(routine);
            else if (routine.body.Current is WaitForSeconds w)
                routine.until = Time.time + w.seconds;
        }

        // A and B start touching: triggers where either collider is one, else collisions.
        public static void Touch(GameObject a, GameObject b)
        {
            contacts.Add((a, b));
            Contact(a, b, "Enter");
        }

        public static void Leave(GameObject a, GameObject b)
        {
            if (contacts.RemoveAll(c => c == (a, b) || c == (b, a)) > 0)
                Contact(a, b, "Exit");
        }

        static void Contact(GameObject a, GameObject b, string phase)
        {
            bool trigger = a.GetComponent<Collider2D>().isTrigger || b.GetComponent<Collider2D>().isTrigger;
            a.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? b.GetComponent<Collider2D>() : new Collision2D(b));
            b.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? a.GetComponent<Collider2D>() : new Collision2D(a));
        }

        static void DestroyNow(GameObject obj)
        {
            foreach (Transform child in obj.transform.children.ToList())
                DestroyNow(child.gameObject);
            if (!objects.Remove(obj))
                return;
            obj.destroyed = true;
            obj.transform.SetParent(null);
            coroutines.RemoveAll(c => c.owner.gameObject == obj);
            contacts.RemoveAll(c => c.a == obj || c.b == obj);
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().Where(s => s.awoken))
                Call(script, "OnDestroy");
        }

        // Destroys all but the kept objects, builds the scene, then wakes its objects.
        static void Load()
        {
            int index = SceneManager.pending;
            SceneManager.pending = -1;
            foreach (GameObject obj in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                DestroyNow(obj);
            SceneManager.active = index;
            print("scene " + index + " " + SceneManager.scenes[index].name);
            SceneManager.scenes[index].build();
            Awaken();
        }
    }
}
