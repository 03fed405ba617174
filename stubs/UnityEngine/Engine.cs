/*
 * Stand-in for Unity's player loop: keeps the scene's objects, wakes them (Awake, OnEnable), and
 * runs one frame of 0.02 s at a time: Start, FixedUpdate, one physics step, Update, coroutines,
 * LateUpdate, the end of the frame, then the objects destroyed in it go. Messages are found by
 * name, as Unity does, and only enabled behaviours on active objects get them. The start drives it;
 * the game's scripts never call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double until, bool endOfFrame)> waiting = new();

        internal static List<GameObject> Active() => objects.Where(go => go.activeInHierarchy).ToList();

        /// <summary>
        /// Takes an object and its children out of the scene, to be instantiated as a prefab.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var go in Hierarchy(prefab)) objects.Remove(go);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject root) =>
            root.own.children.SelectMany(child => Hierarchy(child.gameObject)).Prepend(root);

        public static void RunFrame()
        {
            Time.elapsed += Time.deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine) Advance(behaviour, routine);
            }
            Broadcast("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Broadcast("Update");
            Resume(false);
            Broadcast("LateUpdate");
            Resume(true);
            foreach (var go in destroyQueue.ToList())
            {
                go.own.parent?.children.Remove(go.own);
                foreach (var part in Hierarchy(go).ToList()) Remove(part);
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// The scene goes as a whole, with its coroutines.
        /// </summary>
        internal static void Unload()
        {
            foreach (var go in objects.ToList()) Remove(go);
            waiting.Clear();
            destroyQueue.Clear();
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void WakeScene()
        {
            foreach (var root in objects.Where(go => go.transform.parent == null).ToList()) Wake(root);
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled) Call(behaviour, "OnEnable");
            }
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        static List<MonoBehaviour> Behaviours() =>
            Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Broadcast(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.enabled && behaviour.gameObject && behaviour.gameObject.activeInHierarchy) Call(behaviour, message);
            }
        }

        /// <summary>
        /// Calls the method of that name, private or public, on each behaviour of the object, as
        /// the engine sends physics messages; tells whether any had one.
        /// </summary>
        public static bool Send(GameObject go, string message, object value = null)
        {
            var receivers = go.components.OfType<MonoBehaviour>().Where(b => b.GetType().GetMethod(message, AnyMethod) != null).ToList();
            foreach (var behaviour in receivers) Call(behaviour, message, value);
            return receivers.Count > 0;
        }

        /// <summary>
        /// An exception in a script is logged and the game goes on, as in the engine.
        /// </summary>
        static object Call(MonoBehaviour behaviour, string message, object value = null)
        {
            var method = behaviour.GetType().GetMethod(message, AnyMethod);
            try
            {
                return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield, and books its return: null for the next frame,
        /// WaitForSeconds on scene time, WaitForEndOfFrame for the end of this frame.
        /// </summary>
        internal static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
                return;
            }
            double delay = routine.Current switch { WaitForSeconds wait => wait.seconds, WaitForEndOfFrame => 0, _ => 0.001 };
            waiting.Add((owner, routine, Time.elapsed + delay, routine.Current is WaitForEndOfFrame));
        }

        internal static void Stop(MonoBehaviour owner) => waiting.RemoveAll(entry => entry.owner == owner);

        static void Resume(bool endOfFrame)
        {
            foreach (var entry in waiting.ToList())
            {
                if (entry.endOfFrame != endOfFrame || Time.elapsed < entry.until - 1e-6) continue;
                waiting.Remove(entry);
                if (entry.owner) Advance(entry.owner, entry.routine);
            }
        }
    }

    public static class Time
    {
        internal static double elapsed;

        public static float timeScale = 1;

        public static float deltaTime => 0.02f * timeScale;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
