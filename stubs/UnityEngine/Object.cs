// Stand-in for the part of the Unity engine's object model that the game's scripts call: objects,
// components and the attributes they carry. It is not Unity; Engine.cs runs the lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string _tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float _min, float _max) { } }
    /// <summary>
    /// Ignored here: AddComponent does not add the required component, unlike Unity.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type _type) { } }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object _object) => _object != null && !_object.destroyed;

        /// <summary>Copies name, tag and components (shallow, pointed at the copy); the copy is in the scene and active.</summary>
        public static GameObject Instantiate(GameObject _original, Vector3 _position, Quaternion _rotation, Transform _parent = null)
        {
            // Children are not copied, and the copy is active even when the original is not; Unity
            // copies the hierarchy and keeps the original's active state.
            GameObject copy = new GameObject(_original.name) { tag = _original.tag };
            copy.transform.parent = _parent;
            copy.transform.position = _position;
            copy.transform.rotation = _rotation;
            foreach (Component c in _original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            Engine.AwakeActive();
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Live().OfType<T>().FirstOrDefault();

        public static void Destroy(Object _object)
        {
            // Only GameObjects pass this cast, and they leave the scene at once; Unity also
            // destroys components and waits until after the current Update loop.
            GameObject g = (GameObject)_object;
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            GameObject.scene.Remove(g);
            Engine.StopInactive();
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded scene, in the order made; prefabs are inactive ones.</summary>
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string _name)
        {
            name = _name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public void SetActive(bool _value)
        {
            activeSelf = _value;
            if (_value) Engine.AwakeActive(); else Engine.StopInactive();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Engine.Serialize(component);
            components.Add(component);
            Engine.AwakeActive();
            return component;
        }

        public static GameObject Find(string _name) => scene.FirstOrDefault(g => g.name == _name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The engine's own work on this component each frame: physics and navigation.</summary>
        internal virtual void Step() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator _routine) => Engine.StartCoroutine(this, _routine);
        /// <summary>Stops that very enumerator only, so StopCoroutine(Method()) stops nothing.</summary>
        public void StopCoroutine(IEnumerator _routine) => Engine.routines.RemoveAll(r => r.routine == _routine);
        public static void print(object _message) => Console.WriteLine(_message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// Setting it keeps localPosition, so the world position follows the new parent; Unity's
        /// parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
    }
}
