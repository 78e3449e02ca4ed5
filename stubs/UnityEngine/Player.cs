// A stand-in for the Unity engine: the player, which keeps the scene and runs its frames, and the time,
// log, wait and field attribute that the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float frameTime = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<GameObject> destroyed = new List<GameObject>();
        private static readonly List<(IEnumerator routine, float due)> waiting = new List<(IEnumerator, float)>();
        private const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // an empty scene at time 0
        public static void Clear()
        {
            scene.Clear();
            destroyed.Clear();
            waiting.Clear();
            Time.time = 0;
        }

        // a prefab is kept out of the scene: neither found nor run, only copied
        public static GameObject Prefab(GameObject prefab)
        {
            scene.Remove(prefab);
            return prefab;
        }

        // sets a [SerializeField] field by its name, as a scene does
        public static void Set(object target, string field, object value) => target.GetType().GetField(field, members).SetValue(target, value);

        // one frame: Start once, FixedUpdate and Update on every enabled behaviour, then the coroutines
        // whose wait is over, then what Destroy marked goes
        public static void Frame()
        {
            List<Behaviour> behaviours = scene.SelectMany(o => o.components).OfType<Behaviour>().ToList();
            // FixedUpdate runs once a frame here; Unity runs it by its own fixed step, zero or
            // more times a frame.
            foreach (string method in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (Behaviour behaviour in behaviours)
                {
                    // Start goes to those not started, the others to those started
                    if (!behaviour.gameObject.destroyed && behaviour.enabled && behaviour.started == (method != "Start"))
                    {
                        behaviour.started = true;
                        Call(behaviour, method);
                    }
                }
            }

            List<(IEnumerator routine, float due)> over = waiting.Where(w => w.due <= Time.time).ToList();
            waiting.RemoveAll(over.Contains);
            over.ForEach(w => Resume(w.routine));

            destroyed.ForEach(Remove);
            destroyed.Clear();
            Time.time += frameTime;
        }

        internal static void Call(Behaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, members)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        // runs a coroutine to its next wait
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Destroy(GameObject gameObject) => destroyed.Add(gameObject);

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            scene.Remove(gameObject);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
