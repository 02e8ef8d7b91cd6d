// Stand-in for the Unity engine, which is not rebuilt here: the engine's side of the game loop,
// which the example calls. It starts a scene's behaviours and runs frames of 1/60 s.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
    class Routine {
        public IEnumerator body;
        public float due;
        public int frame;
    }

    static List<Routine> routines = new List<Routine> ();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();
    public static int frameCount;

    // Empties the scene and sets time back, before a new scene is built.
    public static void NewScene ()
    {
        GameObject.scene.Clear ();
        routines.Clear ();
        started.Clear ();
        frameCount = 0;
        Time.time = 0;
        Time.timeScale = 1;
        AudioListener.pause = false;
        RenderSettings.fogDensity = 0;
    }

    // Awake for every behaviour of the scene, then Start.
    public static void StartScene ()
    {
        Send ("Awake");
        StartNew ();
    }

    public static void Frame ()
    {
        StartNew ();
        Send ("Update");
        foreach (var routine in routines.ToArray ())
            if (routine.frame < frameCount && Time.time >= routine.due)
                Step (routine);
        Time.time += Time.deltaTime;
        frameCount++;
    }

    // Calls the method of that name, with no arguments, on every enabled behaviour of an active
    // object, as the engine sends its messages.
    public static void Send (string message)
    {
        foreach (var behaviour in Behaviours ())
            Call (behaviour, message);
    }

    internal static void StartCoroutine (IEnumerator body)
    {
        Step (new Routine { body = body });
    }

    static void StartNew ()
    {
        foreach (var behaviour in Behaviours ())
            if (behaviour.enabled && started.Add (behaviour))
                Call (behaviour, "Start");
    }

    static List<MonoBehaviour> Behaviours ()
    {
        return GameObject.scene.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
    }

    static void Call (MonoBehaviour behaviour, string message)
    {
        var method = behaviour.GetType ().GetMethod (message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
        if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && method != null)
            method.Invoke (behaviour, null);
    }

    // Runs a coroutine to its next yield; a WaitForSeconds holds it for that much scaled time, and
    // any yield for at least one frame.
    static void Step (Routine routine)
    {
        routines.Remove (routine);
        if (!routine.body.MoveNext ())
            return;
        var wait = routine.body.Current as WaitForSeconds;
        routine.due = Time.time + (wait == null ? 0 : wait.seconds);
        routine.frame = frameCount;
        routines.Add (routine);
    }
}

}
