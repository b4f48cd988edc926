// Part of the UnityEngine stand-in (no such class in the engine): the scene registry and the frame loop the
// host drives. A frame runs pending Starts, FixedUpdate and Update of active scripts, coroutines, due Invokes,
// next-frame work (tweens), then the Destroys asked for. Time follows the frames. Errors in scripts are
// written out and the frame goes on, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal object wait;
            internal float until;
            internal int frame;
        }

        private sealed class Call
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
        }

        internal const float deltaTime = 0.02f;
        internal static float time;
        private static int frameCount;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Call> invokes = new List<Call>();
        private static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        private static List<KeyValuePair<int, Action>> nextFrame = new List<KeyValuePair<int, Action>>();
        private static List<Object> destroying = new List<Object>();

        // Scene asked for by SceneManager.LoadScene, and whether Application.Quit was called.
        public static string RequestedScene;
        public static bool QuitRequested;

        public static GameObject[] Roots
        {
            get { return roots.ConvertAll(t => t.gameObject).ToArray(); }
        }

        public static bool HasPendingWork
        {
            get { return starting.Count + routines.Count + invokes.Count + nextFrame.Count + destroying.Count > 0; }
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void RunFrame()
        {
            List<MonoBehaviour> start = starting;
            starting = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in start)
            {
                if (b != null)
                {
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, before Update, whereas Unity runs it zero
            // or more times a frame according to its fixed time step.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b != null && b.gameObject.activeInHierarchy)
                    {
                        Send(b, message);
                    }
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner == null)
                {
                    routines.Remove(r);
                }
                else if (r.frame < frameCount && (r.wait is WaitForSeconds ? time >= r.until : !(r.wait is AsyncOperation op) || op.Done))
                {
                    Step(r);
                }
                else if (r.wait is AsyncOperation)
                {
                    // Unity has no such pause; here each coroutine still waiting on a request
                    // sleeps the loop for about a millisecond per frame.
                    Thread.Sleep(1);
                }
            }
            foreach (Call c in invokes.ToArray())
            {
                if (c.owner == null || time >= c.due)
                {
                    invokes.Remove(c);
                    if (c.owner != null)
                    {
                        InvokeNow(c);
                    }
                }
            }
            List<KeyValuePair<int, Action>> work = nextFrame;
            nextFrame = work.FindAll(w => w.Key == frameCount);
            foreach (KeyValuePair<int, Action> w in work)
            {
                if (w.Key < frameCount)
                {
                    Guard(w.Value);
                }
            }
            List<Object> dying = destroying;
            destroying = new List<Object>();
            foreach (Object o in dying)
            {
                Kill(o);
            }
            time += deltaTime;
            frameCount++;
            keysDown.Clear();
        }

        // Sends OnApplicationPause(true) to every script, as the engine does when the app goes to the background.
        public static void Pause()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Send(b, "OnApplicationPause", true);
            }
        }

        /// <summary>
        /// Awake is sent at once, even on an inactive object, and Start follows the next frame
        /// whatever the object's state; Unity waits until the object is first active.
        /// </summary>
        internal static void Awake(MonoBehaviour b)
        {
            behaviours.Add(b);
            Send(b, "Awake");
            starting.Add(b);
        }

        internal static void NextFrame(Action work)
        {
            nextFrame.Add(new KeyValuePair<int, Action>(frameCount, work));
        }

        internal static void Destroy(Object o)
        {
            if (!destroying.Contains(o))
            {
                destroying.Add(o);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Call { owner = owner, method = method, due = time + delay });
        }

        private static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.until = r.wait is WaitForSeconds w ? time + w.seconds : 0f;
            r.frame = frameCount;
        }

        private static void InvokeNow(Call c)
        {
            MethodInfo m = FindMethod(c.owner.GetType(), c.method, 0);
            if (m == null)
            {
                Console.WriteLine("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called.");
                return;
            }
            Guard(() => m.Invoke(c.owner, null));
        }

        private static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m != null)
            {
                Guard(() => m.Invoke(b, args));
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    Kill(c);
                }
                go.transform.Siblings.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && behaviours.Remove(b))
                {
                    Send(b, "OnDestroy");
                }
                if (!(c is Transform))
                {
                    c.gameObject.components.Remove(c);
                }
            }
            o.destroyed = true;
        }

        private static void Guard(Action work)
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }
    }
}
