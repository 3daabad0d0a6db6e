// Stand-in for the Unity engine, which can't run here: the host's side of it, which the start
// (example/) drives. It keeps the scene's objects and runs frames: the physics step, Start, Update,
// then the coroutines that are due, on game time.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where print goes; the screen is the host's.</summary>
        public static TextWriter log = TextWriter.Null;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

        /// <summary>Empties the scene, for a new one to be built.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            Time.time = 0;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            var shown = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var body in shown.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
                body.Step(Time.deltaTime);
            var behaviours = shown.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours)
                behaviour.Call("Update");
            var due = routines.Where(r => r.at <= Time.time).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var (routine, _) in due)
                Run(routine);
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (var go in objects.ToList())
                go.SendMessage("OnApplicationPause", paused);
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds holds it that long.</summary>
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? Time.deltaTime / 2)));
        }
    }
}
