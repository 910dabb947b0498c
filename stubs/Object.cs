// Stand-in for the Unity engine, written for this project: the objects and components that the
// scripts of src/ use. Not the engine's code; Engine.cs runs their messages and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed, doomed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed Object compares equal to null, as the engine's does.
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => (other as Object) == this;
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame; until then the object gets no more messages.
        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.doomed) return;
            obj.doomed = true;
            Engine.doomed.Add(obj);
        }

        // The active objects' components of type T, in every scene.
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find<T>();

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).scene = Engine.kept;
        }

        // Copies the object with its components and their fields; references to the original's own
        // parts point at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)", false) { tag = original.tag, active = original.active };
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy, [original.transform] = copy.transform };
            foreach (var c in original.components.Skip(1))
            {
                // The clone is a shallow copy of every field, public or private, so a list or
                // array field is shared with the original, and only references to the original
                // object, its transform and its components are pointed at the copy. Unity instead
                // copies only serialized fields, giving lists and arrays new instances, and leaves
                // other fields at their initial values.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) m.awake = m.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var c in copy.components.Skip(1))
                foreach (var f in Engine.Fields(c.GetType()))
                    if (f.GetValue(c) is object value && map.TryGetValue(value, out var own)) f.SetValue(c, own);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            Engine.Place(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, placed;

        public Transform transform { get; }
        public Scene scene { get; internal set; }
        public bool activeSelf => active;

        // A new GameObject goes into the scene being built, or the active one.
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool place)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (place) Engine.Place(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (placed && active) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            active = value;
            if (placed && active) components.ToList().ForEach(Engine.Wake);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    // A sphere of radius, scaled by its object's localScale.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    // Falls under Physics.gravity unless kinematic.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class ScriptableObject : Object { }
    public class Texture2D : Object { }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
}
