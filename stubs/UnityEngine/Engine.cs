// Stand-in for the Unity engine, not the engine: the frame loop. Engine has no counterpart in Unity; only
// the start (host/) and the tests call it, to load a scene anew, step the loop and press keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Action, float>> invokes = new List<KeyValuePair<Action, float>>();
        internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        static readonly HashSet<string> keysNext = new HashSet<string>();
        static readonly HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>A new start of the program: every object, timer and key goes, time starts at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                Kill(go.transform);
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            touching.Clear();
            keysDown.Clear();
            keysNext.Clear();
            quit = false;
            Time.timeScale = 1f;
            Time.time = Time.fixedTime = 0f;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            PlayerPrefs.Load();
            Social.Reset();
        }

        /// <summary>The key (a KeyCode name, any case) is down during the next frame.</summary>
        public static void PressKey(string key)
        {
            keysNext.Add(key.ToLowerInvariant());
        }

        /// <summary>Runs frames for that many seconds of frame time (it passes while the game is paused too).</summary>
        public static void Step(float seconds)
        {
            for (float t = 0; t < seconds && !quit; t += FrameTime)
                Frame();
        }

        static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

        public static void Frame()
        {
            Bury();
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();

            Send("Start");
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                float frameDelta = Time.deltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Triggers();
                Time.deltaTime = frameDelta;
            }
            Send("Start");
            Send("Update");
            foreach (var invoke in invokes.FindAll(i => i.Value <= Time.time))
            {
                invokes.Remove(invoke);
                invoke.Key();
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.frame < Time.frameCount && c.wakeAt <= Time.time)
                    c.Advance();
            coroutines.RemoveAll(c => c.done);
            Send("LateUpdate");
            Bury();
        }

        // Destroy takes effect at the end of the frame it was called in, or of the frame its delay runs out in.
        static void Bury()
        {
            foreach (var d in doomed.FindAll(d => d.Value <= Time.time))
            {
                doomed.Remove(d);
                Kill(d.Key);
            }
        }

        // Start goes once to each awake, enabled script before its first update.
        static void Send(string message)
        {
            behaviours.RemoveAll(b => b == null);
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b == null || !b.enabled || !b.gameObject.activeInHierarchy)
                    continue;
                if (message == "Start")
                {
                    if (!b.started)
                    {
                        b.started = true;
                        b.Call("Start");
                    }
                }
                else if (b.started)
                    b.Call(message);
            }
        }

        static void Kill(Object obj)
        {
            var go = obj as GameObject;
            if (go == null || go.destroyed)
                return;
            go.transform.SetParent(null, false);
            Kill(go.transform);
        }

        static void Kill(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components)
                c.destroyed = true;
            objects.Remove(t.gameObject);
            foreach (Transform child in t.children)
                Kill(child);
        }

        // OnTriggerEnter goes to both objects when two enabled colliders on active objects begin to overlap.
        static void Triggers()
        {
            var live = new List<BoxCollider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is BoxCollider && ((BoxCollider)c).enabled)
                            live.Add((BoxCollider)c);
            var now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    var pair = Tuple.Create(live[i], live[j]);
                    if (live[i].Overlaps(live[j]))
                        now.Add(pair);
                }
            }
            var entered = new List<Tuple<BoxCollider, BoxCollider>>(now);
            entered.RemoveAll(touching.Contains);
            touching.Clear();
            touching.UnionWith(now);
            foreach (var pair in entered)
            {
                pair.Item1.gameObject.Broadcast("OnTriggerEnter", pair.Item2);
                pair.Item2.gameObject.Broadcast("OnTriggerEnter", pair.Item1);
            }
        }
    }
}
