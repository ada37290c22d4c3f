// Stand-in for the Unity engine: values, time, input, randomness, sound, physics body and application.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>The point t of the way from a to b, t clamped to [0, 1].</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return new Color { r = 1f, g = 1f, b = 1f, a = 1f }; } }
        public static Color yellow { get { return new Color { r = 1f, g = 0.92f, b = 0.016f, a = 1f }; } }
        public static Color black { get { return new Color { a = 1f }; } }
    }

    public static class Time
    {
        /// <summary>Game time in seconds, advanced by the frame loop.</summary>
        public static float time { get { return (float)Engine.time; } }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        /// <summary>True in the one frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }

        public static bool GetKeyDown(string name)
        {
            return Engine.keysDown.Contains(name);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>Seeds the generator, so that a run repeats.</summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>From min up to max, max left out.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string dataPath;

        /// <summary>At the end of the frame every object not kept is destroyed and the host builds the scene.</summary>
        public static void LoadLevel(string name)
        {
            Engine.sceneToLoad = name;
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Component
    {
        /// <summary>The stand-in's loudspeaker: prints the clip's name unless the volume is 0.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (AudioListener.volume > 0f)
                Console.WriteLine("(sound) " + clip.name);
        }
    }

    /// <summary>A body with no physics simulation: a force only changes its velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool freezeRotation;

        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }
    }
}
