// Stands in for the Unity engine (UnityEngine.dll): its objects and components, with only what the game's scripts
// and the start use. Nothing is rendered; a sound is a printed line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Destroyed at once; from then on the object compares equal to null, as a destroyed Unity object does.
        public static void Destroy(Object obj)
        {
            // Unity's own Destroy waits until the end of the current frame.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.live.Remove(gameObject);
                gameObject.components.ForEach(component => component.destroyed = true);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            component.Call("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method of that name on each of the object's components that has one.
        public void SendMessage(string methodName, object value)
        {
            // This silently skips components without the method, while Unity's SendMessage by
            // default logs an error when no component receives it.
            foreach (Component component in components.ToArray())
            {
                component.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // Unity finds a script's messages (Awake, Start, Update, OnTriggerEnter2D...) by name, private ones included.
        internal void Call(string methodName, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (!destroyed)
            {
                GetType().GetMethod(methodName, flags)?.Invoke(this, args);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }

    public class Rigidbody2D : Component
    {
    }

    // A circle of this radius around the object's position; two of them that overlap trigger each other.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class AudioSource : Component
    {
        private static readonly List<(AudioSource source, string name)> playing = new List<(AudioSource, string)>();
        public AudioClip clip;

        public void Play()
        {
            playing.Add((this, gameObject.name));
        }

        // Unity plays the clip from an object of its own, so nothing the caller destroys stops it: it has no source here.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            playing.Add((null, clip.name));
        }

        // At the end of a frame: a sound is heard unless its source was destroyed in the frame, which stops it.
        internal static void Mix()
        {
            playing.Where(sound => sound.source is null || !sound.source.destroyed).ToList().ForEach(sound => Console.WriteLine("sound: " + sound.name));
            playing.Clear();
        }
    }

    // Blank: a clip here has only its name.
    public class AudioClip : Object
    {
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }
    }

    // Blank: a sprite here has only its name.
    public class Sprite : Object
    {
    }
}
