// Stand-in for the Unity engine, not Unity's code: the built-in components and assets that the
// scripts use, each doing only what the scripts rely on. Nothing here renders or plays sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Sprite : Object { }

    public class Material : Object { }

    public class TextAsset : Object {
        public TextAsset(string text) {
            this.text = text;
        }

        public string text { get; }
    }

    public class AudioClip : Object {
        public float length;
    }

    public class Renderer : Component {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer { }

    public enum RenderMode {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour {
        public RenderMode renderMode;
    }

    public class BoxCollider2D : Behaviour {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D {
        /// <summary>With a zero direction: the enabled box of an active object under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>()) {
                Vector3 centre = box.transform.position;
                if (box.enabled && Math.Abs(origin.x - centre.x) <= box.size.x / 2 && Math.Abs(origin.y - centre.y) <= box.size.y / 2) {
                    return new RaycastHit2D { transform = box.transform };
                }
            }
            return default;
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5f;
        public int pixelWidth;
        public int pixelHeight;

        /// <summary>For an orthographic camera: the screen pixel (0, 0 at the bottom left) in the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 centre = transform.position;
            float height = 2 * orthographicSize;
            return new Vector3(centre.x + (position.x / pixelWidth - 0.5f) * height * pixelWidth / pixelHeight, centre.y + (position.y / pixelHeight - 0.5f) * height, centre.z + position.z);
        }
    }

    public class Animator : Behaviour {
        /// <summary>A clip that the scene gives, entered on a trigger (or, with none, when the object is enabled).</summary>
        public class Clip {
            public string trigger;
            public float length;
            public string eventMethod;
        }

        public List<Clip> clips = new List<Clip>();

        /// <summary>Every trigger set, in order, for the host to read.</summary>
        public readonly List<string> triggers = new List<string>();

        private Clip _playing;
        private double _end;

        /// <summary>At the clip's end Unity calls eventMethod, an animation event, on the object's scripts.</summary>
        public void AddClip(string trigger, float length, string eventMethod) {
            clips.Add(new Clip { trigger = trigger, length = length, eventMethod = eventMethod });
        }

        public void SetTrigger(string name) {
            triggers.Add(name);
            Enter(name);
        }

        internal override void OnActivated() => Enter(null);

        internal override void OnDeactivated() => _playing = null;

        internal override void Tick() {
            if (_playing != null && Host.now >= _end) {
                string method = _playing.eventMethod;
                _playing = null;
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
                    behaviour.Call(method);
                }
            }
        }

        private void Enter(string trigger) {
            Clip clip = clips.FirstOrDefault(c => c.trigger == trigger);
            if (clip != null && gameObject.activeInHierarchy) {
                _playing = clip;
                _end = Host.now + clip.length;
            }
        }
    }

    /// <summary>Plays when its object is enabled and switches the object off after its duration (stop action Disable).</summary>
    public class ParticleSystem : Component {
        public struct MainModule {
            internal ParticleSystem system;

            public Color startColor {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }

        public float duration = 1f;
        public Color startColor;

        private double _end;

        public MainModule main => new MainModule { system = this };

        internal override void OnActivated() => _end = Host.now + duration;

        internal override void Tick() {
            if (Host.now >= _end) {
                gameObject.SetActive(false);
            }
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        private bool _played;
        private double _start;

        /// <summary>From Play until the clip's length has passed, unless it loops.</summary>
        public bool isPlaying => _played && clip != null && (loop || Host.now < _start + clip.length);

        public void Play() {
            _played = true;
            _start = Host.now;
        }

        public void Stop() {
            _played = false;
        }
    }
}
