// Stand-in for the Unity engine, not Unity's code: the host's side, what the Unity player does
// around the game's scripts. The example and the tests call it to register the scenes of the
// build, hold keys and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(MonoBehaviour owner, IEnumerator steps, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static readonly List<(Object target, double at)> doomed = new List<(Object, double)>();

        public static void AddScene(string name, Action build)
        {
            SceneManager.scenes[name] = build;
        }

        // These keys are held from the next frame on, and pressed (GetKeyDown) in that frame.
        public static void Hold(params KeyCode[] keys)
        {
            Input.held = new HashSet<KeyCode>(keys);
            Input.down = new HashSet<KeyCode>(keys);
        }

        // One frame: physics, Update, coroutines, LateUpdate, then the objects due to go.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Physics2D.Simulate(deltaTime);
            Send("Update");
            foreach (var routine in routines.ToList())
            {
                // A coroutine stops with its object.
                bool alive = routine.owner && routine.owner.gameObject.activeInHierarchy;
                if (alive && Time.now < routine.at - 0.00001)
                    continue;
                routines.Remove(routine);
                if (alive)
                    Advance(routine.owner, routine.steps);
            }
            Send("LateUpdate");
            foreach (var death in doomed.Where(d => d.at <= Time.now).ToList())
            {
                doomed.Remove(death);
                death.target.Kill();
            }
            Input.down.Clear();
        }

        // Runs a coroutine to its next yield; it waits for a WaitForSeconds, else for a frame.
        internal static void Advance(MonoBehaviour owner, IEnumerator steps)
        {
            if (steps.MoveNext())
                routines.Add((owner, steps, Time.now + ((steps.Current as WaitForSeconds)?.seconds ?? 0.001)));
        }

        internal static void Clear()
        {
            GameObject.all.ToList().ForEach(g => g.Kill());
            routines.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                behaviour.Call(message);
        }
    }
}
