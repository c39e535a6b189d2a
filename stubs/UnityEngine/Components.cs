/*
 * Stand-in for the Unity engine's components and assets that the game's scripts use. No physics
 * engine and no rendering: a Rigidbody2D moves by its velocity (with gravity) or MovePosition in
 * the fixed step, and the rest are plain holders that the host reads.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None,
        FreezePositionX
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;
        Vector2? target;

        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position) => target = position;

        internal void Step(float dt)
        {
            if (target != null)
            {
                transform.position = target.Value;
                target = null;
                return;
            }
            if (gravityScale > 0)
                velocity.y -= 9.81f * gravityScale * dt;
            if (constraints == RigidbodyConstraints2D.FreezePositionX)
                velocity.x = 0;
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;

        public Collision2D(GameObject other) => gameObject = other;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
        public bool flipX;
    }

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        /// <summary>
        /// The trigger stays true until overwritten, unlike Unity, where a transition that uses a
        /// trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        internal override Component Clone()
        {
            var clone = (Animator)base.Clone();
            clone.parameters = new Dictionary<string, object>(parameters);
            return clone;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and true returned, unlike Unity, which returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }
}
