// Stand-in for the Unity engine, not the engine: scripts, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeAt;
        internal int frame;
        internal bool done;

        // Runs the routine to its next yield; a finished or stopped routine is dropped.
        internal void Advance()
        {
            if (done || owner == null || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
            }
            var wait = done ? null : routine.Current as WaitForSeconds;
            wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
            frame = Time.frameCount;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            // Unity also starts a one-parameter method through StartCoroutine(string, object);
            // here any method with parameters is refused and logged.
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this && c.routine == routine)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this)
                    c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new KeyValuePair<Action, float>(() => { if (this != null) Call(methodName); }, Time.time + time));
        }
    }
}
