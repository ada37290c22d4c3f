// Stand-in for the Unity engine: its player loop, which the host drives. Not part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double wake;
        }

        /// <summary>Every live GameObject, in the order it was made.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        /// <summary>Builds the named scene; the host sets it.</summary>
        public static Action<string> loadScene;
        public static bool quit;
        internal static double time;
        internal static string sceneToLoad;
        internal static HashSet<string> keysDown = new HashSet<string>();
        private static HashSet<string> keysPressed = new HashSet<string>();
        private static List<Routine> routines = new List<Routine>();

        /// <summary>The key goes down in the next frame.</summary>
        public static void Press(string key)
        {
            keysPressed.Add(key);
        }

        /// <summary>
        /// One frame: Awake for what is new, Start, Update, the coroutines that are due, and at the end
        /// the scene asked for by Application.LoadLevel.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            keysDown = keysPressed;
            keysPressed = new HashSet<string>();
            foreach (MonoBehaviour b in Behaviours())
                Wake(b);
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && !b.destroyed)
                {
                    b.started = true;
                    b.Message("Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy)
                    b.Message("Update");
            // In this stub a coroutine is dropped only when its owner is destroyed, so one whose
            // object is deactivated keeps stepping. Unity stops a GameObject's coroutines when the
            // object is deactivated.
            foreach (Routine r in routines.ToArray())
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (time >= r.wake)
                    Step(r);
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject o in objects.ToArray())
                    if (o.transform.parent == null && !o.kept && !o.destroyed)
                        Object.Destroy(o);
                loadScene(scene);
            }
        }

        internal static void Awake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (Component c in o.components.ToArray())
                if (c is MonoBehaviour b) Wake(b);
            foreach (Transform child in o.transform)
                Awake(child.gameObject);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            b.Message("Awake");
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
                if (o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is MonoBehaviour b) found.Add(b);
            return found;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            if (!r.steps.MoveNext())
                routines.Remove(r);
            else
                r.wake = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }
}
