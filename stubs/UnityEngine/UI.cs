// Stand-in for Unity's UI package, not Unity's code: plain holders of what a player would see.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public Material material;
    }

    public class Button : Behaviour {
        /// <summary>The handlers that the scene wires, as Unity's inspector does.</summary>
        public class ButtonClickedEvent {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action listener) {
                _listeners.Add(listener);
            }

            public void Invoke() {
                foreach (Action listener in _listeners) {
                    listener();
                }
            }
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
