// Stands in for the Unity engine (UnityEngine.dll): its frame, time, input and the few services the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // The engine's player loop, which the start runs one frame at a time.
    public static class Engine
    {
        public const float frameTime = 0.02f;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Start once before a script's first Update, then Update, on each active object; then the 2D triggers.
        // Objects made during a frame join the next one; destroyed ones are skipped.
        public static void Frame()
        {
            GameObject[] objects = GameObject.live.ToArray();
            foreach (bool update in new[] { false, true })
            {
                foreach (GameObject gameObject in objects)
                {
                    foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (!gameObject.activeSelf || script.destroyed)
                        {
                            continue;
                        }
                        if (!script.started)
                        {
                            script.started = true;
                            script.Call("Start");
                        }
                        if (update)
                        {
                            script.Call("Update");
                        }
                    }
                }
            }

            Collider2D[] colliders = objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                for (int j = i + 1; j < colliders.Length; ++j)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a == null || b == null || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                    a.gameObject.SendMessage("OnTriggerStay2D", b);
                    b.gameObject.SendMessage("OnTriggerStay2D", a);
                }
            }
            touching = now;
            AudioSource.Mix();
            Time.time += Time.deltaTime;
        }
    }

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float time { get; internal set; }
        /// <summary>
        /// Here it is always 0.02 s times timeScale, whereas Unity's deltaTime is the measured
        /// length of the last frame, scaled the same way.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public enum KeyCode
    {
        None, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, F1, F2, F3, F4
    }

    public static class Input
    {
        private static KeyCode held = KeyCode.None;
        private static bool down;

        // Set by the start before each frame: the key held in it, and whether it goes down in it.
        public static void Hold(KeyCode key, bool goesDown)
        {
            held = key;
            down = goesDown && key != KeyCode.None;
        }

        public static bool anyKeyDown => down;

        public static bool GetKeyDown(KeyCode key)
        {
            return down && held == key;
        }

        /// <summary>
        /// Here the value jumps straight to 1, -1 or 0, and any name but "Horizontal" reads the
        /// vertical arrows. In Unity, keyboard axes ease toward their value, and an axis that is
        /// not set up throws.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            (KeyCode plus, KeyCode minus) = axisName == "Horizontal" ? (KeyCode.RightArrow, KeyCode.LeftArrow) : (KeyCode.UpArrow, KeyCode.DownArrow);
            return held == plus ? 1.0f : held == minus ? -1.0f : 0.0f;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool hasQuit { get; private set; }

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Acos(float f)
        {
            return MathF.Acos(f);
        }
    }
}
