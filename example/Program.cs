// Starts the game at MainScene and reads the player's commands from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Help = "commands: frames N | click NAME | tap X Y | drag X1 Y1 X2 Y2 [N] | key NAME | pan DX [N] | pinch D [N] | load SCENE | show";

    public static void Main()
    {
        // Every engine report is printed; a report of exactly "quit" ends the process with exit
        // code 0.
        Engine.OnReport = line => { Console.WriteLine(line); if (line == "quit") Environment.Exit(0); };
        Player.Start();
        Console.WriteLine(Help);
        string line;
        // ReadLine returns null at end of input, so closing standard input ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "tap  3 4" still gives three words.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                Run(w);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A missing argument (IndexOutOfRangeException), a bad number (FormatException) or
                // an unknown key name (ArgumentException) prints "?" and the help, and reading
                // goes on.
                Console.WriteLine("? " + Help);
            }
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "frames": Engine.Frames(int.Parse(w[1])); break;
            case "click": if (!Player.Click(w[1])) Console.WriteLine("no active object named " + w[1]); break;
            case "tap": Player.Tap(F(w[1]), F(w[2])); break;
            case "drag": Player.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? int.Parse(w[5]) : 10); break;
            // Enum.Parse is case-sensitive here: "key Space" works, "key space" does not.
            case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
            case "pan": Player.Pan(F(w[1]), w.Length > 2 ? int.Parse(w[2]) : 10); break;
            case "pinch": Player.Pinch(F(w[1]), w.Length > 2 ? int.Parse(w[2]) : 10); break;
            case "load": Engine.LoadScene(w[1]); break;
            case "show": Console.WriteLine(Player.Show()); break;
            default: Console.WriteLine(Help); break;
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same under any locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
