// Stand-in for the Unity engine, not Unity's code: the player's side of it, which loads a scene
// that the host has built, runs its frames and feeds its touches. example/ and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loaded;
        internal static double now;
        internal static int frame;

        /// <summary>Keeps an object and its children out of the scene: never awoken, updated or found.</summary>
        public static GameObject Prefab(GameObject gameObject) {
            gameObject.prefab = true;
            return gameObject;
        }

        /// <summary>Every active script of the built scene gets Awake and OnEnable; Start comes before its first Update.</summary>
        public static void Load() {
            loaded = true;
            foreach (GameObject gameObject in objects.ToList()) {
                if (gameObject.InScene && gameObject.activeInHierarchy) {
                    foreach (Component component in gameObject.components.ToList()) {
                        if (!(component is MonoBehaviour behaviour && behaviour.awoken)) {
                            Awaken(component);
                        }
                    }
                }
            }
        }

        public static void Frame() {
            // deltaTime here is fixed at one over the target rate, or 1/60 when that is not
            // positive, whereas Unity measures it from real frame time.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            now += Time.deltaTime;
            frame++;
            List<MonoBehaviour> behaviours = Active().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.awoken && !behaviour.started && Live(behaviour)) {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.started && Live(behaviour)) {
                    // FixedUpdate runs exactly once per frame here, after every Start. Unity runs
                    // it on its own fixed timestep, so a Unity frame can have none or several.
                    behaviour.Call("FixedUpdate");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.started && Live(behaviour)) {
                    behaviour.Call("Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList()) {
                if (!coroutine.stopped && frame >= coroutine.resumeFrame && now >= coroutine.resumeTime) {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            foreach (Component component in Active().SelectMany(o => o.components).ToList()) {
                if (!component.destroyed && component.gameObject.activeInHierarchy) {
                    component.Tick();
                }
            }
            // A touch lasts one frame and only ever has the Began phase. Unity's touches go on
            // through later phases such as Moved and Ended.
            Input.touches = new Touch[0];
        }

        /// <summary>A touch that begins at this screen pixel, for the next frame.</summary>
        public static void Touch(Vector2 position) {
            Input.touches = Input.touches.Append(new Touch { phase = TouchPhase.Began, position = position }).ToArray();
        }

        /// <summary>Destroys the scene (with OnDestroy) and sets time back to zero, for a new load.</summary>
        public static void Clear() {
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null).ToList()) {
                Object.Destroy(gameObject);
            }
            objects.Clear();
            coroutines.Clear();
            loaded = false;
            now = 0;
            frame = 0;
            Input.touches = new Touch[0];
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.InScene && o.activeInHierarchy);

        private static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static void Awaken(Component component) {
            if (component is MonoBehaviour behaviour) {
                if (!behaviour.awoken) {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
                    behaviour.Call("OnEnable");
                }
            } else {
                component.OnActivated();
            }
        }

        /// <summary>An object and its active children have become active or inactive in the scene.</summary>
        internal static void Activated(GameObject gameObject, bool active) {
            if (!loaded || !gameObject.InScene) {
                return;
            }
            foreach (Component component in gameObject.components.ToList()) {
                if (active) {
                    Awaken(component);
                } else if (component is MonoBehaviour behaviour) {
                    // Deactivating an object stops its scripts' coroutines, as in Unity.
                    StopCoroutines(behaviour);
                    if (behaviour.awoken && behaviour.enabled) {
                        behaviour.Call("OnDisable");
                    }
                } else {
                    component.OnDeactivated();
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList()) {
                if (child.gameObject.activeSelf) {
                    Activated(child.gameObject, active);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner) {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == owner)) {
                coroutine.stopped = true;
            }
        }

        internal static void Step(Coroutine coroutine) {
            if (!coroutine.routine.MoveNext()) {
                coroutine.stopped = true;
                return;
            }
            coroutine.resumeFrame = frame + 1;
            // Only WaitForSeconds delays by time. Any other yielded value, even a nested
            // IEnumerator or Coroutine, resumes the routine on the next frame, whereas Unity waits
            // for a nested coroutine to finish.
            coroutine.resumeTime = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Call(MonoBehaviour behaviour, string message) {
            Type type = behaviour.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; method == null && t != null; t = t.BaseType) {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[(type, message)] = method;
            }
            try {
                method?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Clones an object with its children and components: serialized fields (public, or marked
        /// SerializeField) are copied, and references inside the cloned hierarchy point at the clones.
        /// </summary>
        internal static GameObject Clone(GameObject original) {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component)) {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)))) {
                            // Arrays and generic lists are copied with remapped items. An object
                            // of a plain serializable class stays shared with the original,
                            // whereas Unity's Instantiate gives the clone its own copy.
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            if (loaded && clone.activeInHierarchy) {
                Activated(clone, true);
            }
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            var clone = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = original.tag };
            clone.activeSelfValue = original.activeSelfValue;
            clone.transform.parent = parent;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components.Skip(1)) {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.children) {
                CloneTree(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        private static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object obj) {
                return map.TryGetValue(obj, out Object clone) ? clone : obj;
            }
            if (value is Array array) {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
