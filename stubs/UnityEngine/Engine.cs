// Stand-in for the Unity engine's own part: it runs frames, the back key, triggers and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The live objects of the scene, in the order they were made.
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static KeyCode[] released = new KeyCode[0];

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        static readonly List<Routine> routines = new List<Routine>();

        // One frame of dt seconds with these keys released: Start once before the first Update,
        // then Update on each script of each active object, then the coroutines move on.
        public static void Frame(float dt, params KeyCode[] keys)
        {
            Time.deltaTime = dt;
            released = keys;
            foreach (MonoBehaviour script in Scripts(objects.ToArray()))
            {
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
                Call(script, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                routine.wait -= dt;
                if (!routine.owner.gameObject.activeInHierarchy || (routine.wait <= 0 && !Step(routine)))
                {
                    routines.Remove(routine);
                }
            }
            released = new KeyCode[0];
        }

        // The collider enters the trigger object: its scripts get OnTriggerEnter if it is active.
        public static void Trigger(Collider col, GameObject target)
        {
            foreach (MonoBehaviour script in Scripts(target))
            {
                Call(script, "OnTriggerEnter", col);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            routine.wait = routine.steps.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        static IEnumerable<MonoBehaviour> Scripts(params GameObject[] gos) =>
            gos.SelectMany(go => go.components.OfType<MonoBehaviour>().Where(s => s.gameObject.activeInHierarchy));

        static void Call(MonoBehaviour script, string method, params object[] args) =>
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }
}
