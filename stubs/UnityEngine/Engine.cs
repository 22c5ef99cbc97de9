// Stand-in for the Unity engine, written from this game's calls: application, time, input, random
// numbers and logging, plus the host's part the engine plays: the step loop (PlayerLoop), the contacts,
// the animation and particle clocks, an input device that a program or test sets, and level loading
// from levels registered in code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape, Mouse0 }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
        public static bool lockCursor;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static float value { get { return (float)generator.NextDouble(); } }
    }

    /// <summary>The input device: axes, buttons and keys are held as the program sets them.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysLastStep = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>True in the first step in which the key is held.</summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysLastStep.Contains(key); }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetButton(string buttonName, bool held)
        {
            if (held) buttons.Add(buttonName); else buttons.Remove(buttonName);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key); else keys.Remove(key);
        }

        /// <summary>Lets go of everything.</summary>
        public static void ResetInputAxes()
        {
            axes.Clear();
            buttons.Clear();
            keys.Clear();
        }

        internal static void EndStep() { keysLastStep = new HashSet<KeyCode>(keys); }
    }

    public static class Application
    {
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly Queue<KeyValuePair<int, bool>> pending = new Queue<KeyValuePair<int, bool>>();
        static bool building;

        public static int loadedLevel { get; private set; }

        /// <summary>The code that builds a level's objects, as a scene would hold them.</summary>
        public static void RegisterLevel(int index, Action build) { levels[index] = build; }

        /// <summary>Destroys every object and builds the level.</summary>
        public static void LoadLevel(int index) { Request(index, false); }

        /// <summary>Builds the level beside the objects already there.</summary>
        public static void LoadLevelAdditive(int index) { Request(index, true); }

        /// <summary>A load asked for while a level is built or a step runs happens after it.</summary>
        static void Request(int index, bool additive)
        {
            pending.Enqueue(new KeyValuePair<int, bool>(index, additive));
            if (!building && !PlayerLoop.running)
                RunPending();
        }

        internal static void RunPending()
        {
            while (pending.Count > 0)
            {
                KeyValuePair<int, bool> load = pending.Dequeue();
                building = true;
                try
                {
                    if (!load.Value)
                    {
                        foreach (GameObject go in GameObject.all.ToArray())
                            go.DestroyNow();
                        PlayerLoop.pendingDestroys.Clear();
                        loadedLevel = load.Key;
                    }
                    levels[load.Key]();
                }
                finally
                {
                    building = false;
                }
            }
        }
    }

    /// <summary>The engine's frame, one fixed step of 0.02 s at a time.</summary>
    public static class PlayerLoop
    {
        internal static bool running;
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        static Dictionary<Tuple<Collider, Collider>, bool> contacts = new Dictionary<Tuple<Collider, Collider>, bool>();

        /// <summary>
        /// Start (once, for behaviours not yet started), FixedUpdate, the contacts, the animation, sound and
        /// particle clocks, Update and OnGUI, for enabled behaviours; then the destroys and the level loads
        /// that are due.
        /// </summary>
        public static void Step()
        {
            running = true;
            try
            {
                bool starting = true;
                while (starting)
                {
                    starting = false;
                    foreach (Behaviour b in Behaviours<Behaviour>())
                        if (!b.started)
                        {
                            b.started = true;
                            b.StartNow();
                            starting = true;
                        }
                }
                Send("FixedUpdate");
                Contacts();
                foreach (Animation a in Behaviours<Animation>())
                    a.Advance(Time.deltaTime);
                foreach (AudioSource a in Behaviours<AudioSource>())
                    a.Advance(Time.deltaTime);
                foreach (ParticleSystem p in Components<ParticleSystem>())
                    p.Advance(Time.deltaTime);
                Send("Update");
                Send("OnGUI");
                Time.time += Time.deltaTime;
            }
            finally
            {
                running = false;
            }
            foreach (Object o in pendingDestroys.ToArray())
                o.DestroyNow();
            pendingDestroys.Clear();
            Input.EndStep();
            Application.RunPending();
        }

        /// <summary>The enabled behaviours of that type, object by object.</summary>
        internal static IEnumerable<T> Behaviours<T>() where T : Behaviour
        {
            foreach (T b in Components<T>())
                if (b.enabled)
                    yield return b;
        }

        /// <summary>The components of that type, object by object.</summary>
        internal static IEnumerable<T> Components<T>() where T : Component
        {
            foreach (GameObject go in GameObject.all.ToArray())
                foreach (T c in go.Components<T>())
                    if (!go.destroyed)
                        yield return c;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours<MonoBehaviour>())
                if (mb.started && !mb.destroyed)
                    mb.Message(message, null);
        }

        /// <summary>
        /// Overlapping boxes that don't share a Rigidbody touch: as triggers where either is one, else as a
        /// collision where one has a non-kinematic Rigidbody. Enter on the first step, Stay after, Exit once apart.
        /// </summary>
        static void Contacts()
        {
            List<Collider> cols = new List<Collider>(Physics.Enabled());
            Vector3[] min = new Vector3[cols.Count], max = new Vector3[cols.Count];
            Rigidbody[] bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                cols[i].Bounds(out min[i], out max[i]);
                bodies[i] = cols[i].attachedRigidbody;
            }
            Dictionary<Tuple<Collider, Collider>, bool> now = new Dictionary<Tuple<Collider, Collider>, bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (bodies[i] != null && bodies[i] == bodies[j])
                        continue;
                    if (min[i].x >= max[j].x || min[j].x >= max[i].x || min[i].y >= max[j].y || min[j].y >= max[i].y
                        || min[i].z >= max[j].z || min[j].z >= max[i].z)
                        continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && !Moving(bodies[i]) && !Moving(bodies[j]))
                        continue;
                    Tuple<Collider, Collider> pair = Tuple.Create(cols[i], cols[j]);
                    now[pair] = trigger;
                    Touch(pair, trigger, contacts.ContainsKey(pair) ? "Stay" : "Enter");
                }
            foreach (KeyValuePair<Tuple<Collider, Collider>, bool> old in contacts)
                if (!now.ContainsKey(old.Key))
                    Touch(old.Key, old.Value, "Exit");
            contacts = now;
        }

        static bool Moving(Rigidbody body) { return body != null && !body.isKinematic; }

        static void Touch(Tuple<Collider, Collider> pair, bool trigger, string phase)
        {
            Collider a = pair.Item1, b = pair.Item2;
            if (!a.gameObject.destroyed)
                a.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? b : (object)new Collision { gameObject = b.gameObject });
            if (!b.gameObject.destroyed)
                b.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? a : (object)new Collision { gameObject = a.gameObject });
        }
    }
}
