// The player's input as the host feeds it to the engine: clicks, taps, drags, keys, touches, and what the
// screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Player
{
    // Starts the program anew at the main menu.
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("MainScene");
    }

    // NGUI click on the active object of that name, then one frame.
    public static bool Click(string name)
    {
        GameObject target = GameObject.Find(name);
        bool found = target != null;
        if (found) target.SendMessage("OnClick");
        Engine.Frame();
        return found;
    }

    public static void Tap(float x, float y)
    {
        Press(x, y);
        Release();
    }

    public static void Drag(float x1, float y1, float x2, float y2, int steps)
    {
        Press(x1, y1);
        for (int i = 1; i <= steps; i++)
        {
            Engine.mouse = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            Engine.Frame();
        }
        Release();
    }

    static void Press(float x, float y)
    {
        Engine.mouse = new Vector2(x, y);
        Engine.mouseHeld = true;
        Engine.Frame();
    }

    static void Release()
    {
        Engine.mouseHeld = false;
        Engine.Frame();
    }

    public static void Key(KeyCode key)
    {
        Engine.keys.Add(key);
        Engine.Frame();
        Engine.keys.Clear();
    }

    // One finger moving dx pixels across the screen over the given frames.
    public static void Pan(float dx, int steps)
    {
        Vector2 at = new Vector2(Screen.width / 2, Screen.height / 2);
        Touches(steps, i => new[] { Finger(0, at + new Vector2(dx * i / steps, 0), dx / steps, i, steps) });
    }

    // Two fingers moving apart by d pixels (together when negative) over the given frames.
    public static void Pinch(float d, int steps)
    {
        Vector2 at = new Vector2(Screen.width / 2, Screen.height / 2);
        Touches(steps, i => new[]
        {
            Finger(0, at - new Vector2(100 + d / 2 * i / steps, 0), -d / 2 / steps, i, steps),
            Finger(1, at + new Vector2(100 + d / 2 * i / steps, 0), d / 2 / steps, i, steps)
        });
    }

    static Touch Finger(int id, Vector2 position, float dx, int i, int steps)
    {
        TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
        return new Touch { fingerId = id, position = position, deltaPosition = new Vector2(i == 0 || i > steps ? 0 : dx, 0), phase = phase };
    }

    static void Touches(int steps, Func<int, Touch[]> frame)
    {
        for (int i = 0; i <= steps + 1; i++)
        {
            Engine.touches = frame(i);
            Engine.Frame();
        }
        Engine.touches = new Touch[0];
    }

    // The screen point of a world point seen by the named camera (the main camera when none is named).
    public static Vector3 ScreenPoint(Vector3 world, string cameraName = null)
    {
        Camera camera = cameraName == null ? Camera.main : GameObject.Find(cameraName).GetComponent<Camera>();
        return camera.WorldToScreenPoint(world);
    }

    public static string Show()
    {
        List<string> lines = new List<string> { "scene: " + Engine.sceneName + "  time: " + Time.time.ToString("F2") };
        lines.Add("objects: " + string.Join(", ", Engine.Live().Select(g => g.name)));
        foreach (UILabel label in Engine.Live().SelectMany(g => g.GetComponents<UILabel>()))
            lines.Add("label " + label.name + ": \"" + label.text + "\" " + label.color);
        lines.AddRange(Engine.drawn.Select(d => "gui " + d));
        foreach (AudioSource audio in Engine.Live().SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying))
            lines.Add("audio " + audio.name + ": " + (audio.clip != null ? audio.clip.name : "no clip") + " volume " + audio.volume);
        if (Camera.main != null)
            lines.Add("camera: " + Camera.main.transform.position + " size " + Camera.main.orthographicSize.ToString("F2"));
        lines.Add("score: " + GameState.sharedInstance().score);
        lines.Add("prefs: " + PlayerPrefs.Dump());
        return string.Join(Environment.NewLine, lines);
    }
}
