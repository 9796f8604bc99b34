// Stand-in for the Unity engine, not Unity's code: scripts, their messages and coroutines.
using System.Collections;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; Host resumes it after each frame's Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) {
            coroutine.stopped = true;
        }

        public void StopAllCoroutines() {
            Host.StopCoroutines(this);
        }

        /// <summary>Calls a Unity message by name, whatever its access, as Unity does.</summary>
        internal void Call(string message) {
            Host.Call(this, message);
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal double resumeTime;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
