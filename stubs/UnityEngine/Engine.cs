// A stand-in for the Unity engine (not Unity itself): the scene, the messages found on scripts by name, coroutines,
// and the one frame call that the example and the tests make in Unity's order. Nothing of Unity's own code is here.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int nextFrame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> doomed = new();
        internal static readonly List<Routine> routines = new();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();

        public static int frameCount { get; private set; }

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

        // Empties the scene, its coroutines, contacts and keys, and forgets the scene asked for; time goes on.
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            Physics2D.Reset();
            Input.Hold();
            Input.NextFrame();
            SceneManager.requestedScene = null;
            SceneManager.unloading = false;
        }

        public static void Frame()
        {
            Input.NextFrame();
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            // FixedUpdate runs once per frame, whereas Unity runs it once per fixed step, which
            // can be zero or several times a frame.
            foreach (var script in Scripts()) if (Running(script)) Send(script, "FixedUpdate");
            Physics2D.Step();
            foreach (var script in Scripts()) if (Running(script)) Send(script, "Update");
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frameCount >= r.nextFrame && Time.time >= r.until - 1e-4f && !Advance(r)) routines.Remove(r);
            }
            EndFrame();
            frameCount++;
        }

        static void EndFrame()
        {
            // Objects are flagged and removed here without OnDestroy being sent, unlike Unity,
            // which calls OnDestroy on each destroyed script.
            foreach (var obj in doomed.ToList())
            {
                obj.destroyed = true;
                if (obj is Component component) component.gameObject.components.Remove(component);
                else
                    foreach (var o in objects.Where(o => Descends(o.transform, (GameObject)obj)).ToList())
                    {
                        o.destroyed = true;
                        objects.Remove(o);
                    }
            }
            doomed.Clear();
            if (SceneManager.unloading)
            {
                foreach (var o in objects) o.destroyed = true;
                var asked = SceneManager.requestedScene;
                Reset();
                SceneManager.requestedScene = asked;
            }
        }

        static bool Descends(Transform t, GameObject root) => t != null && (t.gameObject == root || Descends(t.parent, root));

        static List<MonoBehaviour> Scripts() => Active().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        static bool Running(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            if (Advance(r)) routines.Add(r);
            return new Coroutine { routine = routine };
        }

        // Runs the coroutine to its next yield: null goes on in the next frame, WaitForSeconds once that time has passed.
        static bool Advance(Routine r)
        {
            if (!r.routine.MoveNext()) return false;
            r.nextFrame = frameCount + 1;
            // Every yield other than WaitForSeconds resumes next frame, a yielded Coroutine too,
            // which Unity waits on until it ends.
            r.until = r.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal static void SendAll(GameObject target, string message, object argument)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList()) Send(script, message, argument);
        }

        // Unity's messages are found on each script by name, public or private.
        internal static void Send(Component target, string message, params object[] arguments)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception thrown by a message leaves Frame at once, whereas Unity logs it and
            // goes on with the other scripts.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }
    }
}
