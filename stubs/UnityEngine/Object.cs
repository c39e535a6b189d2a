/*
 * Stand-in for the Unity engine's objects: Object, GameObject, Component, Transform and
 * MonoBehaviour, with the lookups, Instantiate, Destroy and messages that the game's scripts use.
 * Live scene objects are kept by Host, which runs their messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>();
            GameObject clone = Copy(original, null, copies);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            // References that led inside the original lead inside the clone.
            foreach (Component c in copies.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && copies.TryGetValue(v, out object copy))
                            f.SetValue(c, copy);
            // Wakes every not-yet-awoken script among active scene objects, not only the clone's,
            // whereas Unity runs Awake just for the new object.
            Host.Awaken();
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            clone.transform.position = original.transform.position;
            clone.transform.SetParent(parent);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Clone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                copies[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, clone.transform, copies);
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            if (!Host.destroyed.Contains(obj))
                Host.destroyed.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Host: keeps this object and its children out of the scene, as a prefab asset is.
        public GameObject MakePrefab()
        {
            Host.objects.Remove(this);
            foreach (Transform child in transform.children)
                child.gameObject.MakePrefab();
            return this;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only sets the flag. Awake of a newly shown object waits for the next frame, unlike
        /// Unity, where activating an object runs its Awake during SetActive.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        // Delivers an engine event or a button's call to every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A name that no script defines is skipped silently, unlike Unity's default, which
            // logs an error when a message has no receiver.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Host.Call(script, methodName, value);
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that was never defined gives an empty result here, unlike Unity, which throws for
        /// an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position = position + translation;
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.coroutines.RemoveAll(c => c.owner == this);

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            return clone;
        }
    }
}
