// Plays the game from commands on standard input, one a line ('#' starts a comment). See README.md.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
    public static void Main ()
    {
        // Invariant culture for this thread and new threads, so float.Parse reads "tilt 0.5" and
        // the state line writes 0.000 with a dot, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = null;
        string line;

        while ((line = Console.ReadLine ()) != null) {
            // Only the text before the first '#' is used, split on any whitespace with empties
            // dropped: "  key left 3 # hold" gives key, left, 3, and a blank or comment-only line
            // gives none and is skipped.
            var words = line.Split ('#') [0].Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;

            Console.WriteLine ("> " + string.Join (" ", words));
            try {
                Run (ref scene, words);
            } catch (FormatException) {
                Console.WriteLine ("unknown command: " + string.Join (" ", words));
            }
        }
    }

    static void Run (ref Scene scene, string[] words)
    {
        // Set false only by touch, click and call when their name matches nothing, which adds the
        // unknown-name line after the command.
        var known = true;

        if (words [0] == "pref" && words.Length == 3)
            PlayerPrefs.SetInt (words [1], int.Parse (words [2]));
        else if (words [0] == "start" && words.Length == 1) {
            // Each start builds a fresh scene and passes it back through ref, so later lines act
            // on the newest one.
            scene = Scene.Build ();
            scene.Start ();
        } else if (scene == null)
            Console.WriteLine ("no game yet: start it first");
        else if (words [0] == "frames" && words.Length == 2)
            scene.Frames (int.Parse (words [1]));
        else if (words [0] == "key" && words.Length == 3 && (words [1] == "left" || words [1] == "right"))
            scene.Key (words [1] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow, int.Parse (words [2]));
        else if (words [0] == "tilt" && words.Length == 3)
            scene.Tilt (float.Parse (words [1]), int.Parse (words [2]));
        else if (words [0] == "touch" && words.Length == 3)
            known = scene.Touch (words [1], int.Parse (words [2]));
        else if (words [0] == "click" && words.Length == 2)
            known = scene.Click (words [1]);
        else if (words [0] == "hit" && words.Length == 2)
            scene.Hit (words [1]);
        else if (words [0] == "call" && words.Length == 2) {
            // As the zombie scripts call the car's EnableLeftKick and the others.
            var method = typeof(CarControleScript).GetMethod (words [1], Type.EmptyTypes);
            // GetMethod with Type.EmptyTypes finds only a public method of that exact name that
            // takes no arguments; for any other name it gives null and nothing is called.
            if (method != null)
                method.Invoke (scene.car, null);
            known = method != null;
        } else if (words [0] == "kills" && words.Length == 2)
            // As the zombie scripts count the kills.
            scene.car.totalKillCount = int.Parse (words [1]);
        else if (words [0] == "leave" && words.Length == 1)
            Engine.Send ("OnApplicationPause");
        else if (words [0] == "state" && words.Length == 1)
            Console.WriteLine (scene.State ());
        else
            Console.WriteLine ("unknown command: " + string.Join (" ", words));

        // words[1] exists here, since each command that can clear known takes two words.
        if (!known)
            Console.WriteLine ("unknown name: no shown object or method " + words [1]);
    }
}
