// Stand-in for the Unity engine, not Unity's code: scene objects and components, written from the
// calls that the game's scripts make. Host (Host.cs) loads and runs them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// A component passed in fails this cast; Unity would clone its object and return the
        /// copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Host.Clone((GameObject)(Object)original);

        /// <summary>
        /// Destruction happens at once here, children and components first; Unity waits until the
        /// end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj == null) {
                return;
            }
            if (obj is GameObject gameObject) {
                foreach (Transform child in gameObject.transform.children.ToList()) {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.components.ToList()) {
                    Destroy(component);
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                Host.objects.Remove(gameObject);
            } else if (obj is MonoBehaviour behaviour && behaviour.awoken) {
                Host.StopCoroutines(behaviour);
                behaviour.Call("OnDestroy");
            }
            if (obj is Component removed) {
                removed.gameObject.components.Remove(removed);
            }
            obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Active objects of the scene only: prefabs and inactive objects are not found.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Active().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool prefab;

        public string tag = "Untagged";

        public Transform transform { get; }

        /// <summary>A RectTransform among the types takes the place of the Transform, as for UI objects.</summary>
        public GameObject(string name = "New Game Object", params Type[] components) {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Host.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) {
                AddComponent(type);
            }
        }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene => !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.InScene);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value) {
            if (activeSelfValue == value) {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (wasActive != activeInHierarchy) {
                Host.Activated(this, value);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (!components.Any(c => require.type.IsInstanceOfType(c))) {
                    AddComponent(require.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            // Outside a load a new component is awoken at once.
            if (Host.loaded && InScene && activeInHierarchy) {
                Host.Awaken(component);
            }
            return component;
        }

        internal void Attach(Component component) {
            component.gameObject = this;
            // The name is copied once here, so renaming the GameObject later leaves it behind; in
            // Unity a component's name is always its object's.
            component.name = name;
            components.Add(component);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Called when the object becomes active in the scene, and inactive.</summary>
        internal virtual void OnActivated() { }

        internal virtual void OnDeactivated() { }

        /// <summary>Called once a frame, after the coroutines, while the object is active.</summary>
        internal virtual void Tick() { }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class Transform : Component {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position {
            // Only the parent's position is added; unlike Unity, parent rotation and scale play no
            // part.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent {
            get { return _parent; }
            set { SetParent(value); }
        }

        /// <summary>Keeps the world position, as Unity does by default.</summary>
        public void SetParent(Transform parent) {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}
