// Stand-in for the Unity engine (UnityEngine): time, input, screen, preferences, application, resources,
// log, cameras, immediate-mode GUI, animators, audio, particles, renderers and coroutine waits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode { None, Escape, Space, Return, Mouse0 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
        public static bool GetButton(string buttonName) { return buttonName == "Fire1" && Engine.mouseHeld; }
        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? Engine.mouseHeld : Engine.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? Engine.mouseDown : Engine.keys.Contains(key); }
        public static int touchCount { get { return Engine.touches.Length; } }
        public static Touch GetTouch(int index) { return Engine.touches[index]; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static string Dump() { return string.Join(" ", values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevelAsync(string name) { Engine.RequestLoad(name); }
        /// <summary>
        /// No browser opens: the URL is only reported to the host, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.Report("url: " + url); }
        /// <summary>
        /// The program keeps running and the call is only reported, whereas Unity closes a built
        /// player.
        /// </summary>
        public static void Quit() { Engine.Report("quit"); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab;
            return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report("log: " + message); }
    }

    // Orthographic only: the view is 2 x orthographicSize high and aspect times that wide, centred on the camera.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Vector3 velocity { get; internal set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                               c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1) / 2 * pixelWidth,
                               ((w.y - c.y) / orthographicSize + 1) / 2 * pixelHeight, w.z - c.z);
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUITexture : Behaviour { }

    // What OnGUI drew in the last frame, for the host.
    public class GUIItem
    {
        public string kind, skin, text;
        public Rect rect;
        public override string ToString() { return kind + " " + skin + " " + rect + " \"" + text + "\""; }
    }

    // Immediate-mode GUI: what is drawn is listed for the host; a button is pressed in the frame in which a
    // tap lands inside it (GUI y runs down from the top of the screen).
    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
        static GUISkin current;
        public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

        public static bool Button(Rect position, string text)
        {
            Engine.drawn.Add(new GUIItem { kind = "button", skin = skin.name, rect = position, text = text });
            // This is true in the frame the mouse goes down inside the button, whereas Unity's
            // GUI.Button reports a click when the mouse is released over it.
            return Engine.mouseDown && position.Contains(new Vector2(Engine.mouse.x, Screen.height - Engine.mouse.y));
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.drawn.Add(new GUIItem { kind = "label", skin = skin.name, rect = position, text = text });
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal List<string> triggers = new List<string>();
        List<string[]> clipEvents = new List<string[]>();

        // Host data: when trigger or bool `parameter` is set, `method` is sent to the object after `delay` seconds.
        public void AddClipEvent(string parameter, string method, float delay)
        {
            clipEvents.Add(new[] { parameter, method, delay.ToString(CultureInfo.InvariantCulture) });
        }

        /// <summary>
        /// Every trigger stays in the list and is never reset, unlike Unity, where a trigger clears
        /// once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); Play(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; if (value) Play(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }

        void Play(string parameter)
        {
            if (!enabled) return;
            foreach (string[] e in clipEvents.Where(e => e[0] == parameter))
            {
                string method = e[1];
                Engine.Schedule(this, float.Parse(e[2], CultureInfo.InvariantCulture), () => gameObject.SendMessage(method));
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        float endsAt = -1;
        public bool isPlaying { get { return endsAt >= 0 && (loop || Time.time < endsAt); } }
        public void Play() { endsAt = Time.time + (clip != null ? clip.length : 0); }
        public void Stop() { endsAt = -1; }
    }

    // Particles live in world space and move by their velocity; a burst is emitted on the first frame,
    // spread evenly around the system at startSpeed.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float rotation;
        }

        public float duration = 1;
        public int burst;
        public float startSpeed = 1;
        List<Particle> particles = new List<Particle>();
        bool emitted;

        public int particleCount { get { return particles.Count; } }

        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size) { particles = from.Take(size).ToList(); }

        /// <summary>
        /// Particles here never expire and duration is not read, unlike Unity, where each particle
        /// is removed at the end of its lifetime.
        /// </summary>
        internal void Tick(float dt)
        {
            if (!emitted)
            {
                emitted = true;
                for (int i = 0; i < burst; i++)
                {
                    double a = 2 * Math.PI * i / burst;
                    particles.Add(new Particle { position = transform.position, velocity = new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0) * startSpeed });
                }
            }
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];
                p.position = p.position + p.velocity * dt;
                particles[i] = p;
            }
        }
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
