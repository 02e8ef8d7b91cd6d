// Stand-in for the Unity engine, which is not rebuilt here: input, physics, stored settings, time
// and the device calls that the game's scripts, the example and the tests make, written from those
// callers. Input is state that the host sets; a sound or a vibration prints one line.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public enum TouchPhase { Began, Moved, Stationary, Ended }

public enum KeyCode { LeftArrow, RightArrow }

public struct Touch {
    public Vector3 position;
    public TouchPhase phase;
}

public static class Input {
    public static Touch[] touches = new Touch [0];
    public static Vector3 mousePosition;
    public static Vector3 acceleration;
    public static bool mouseDown;
    public static bool mouseHeld;
    public static List<KeyCode> keys = new List<KeyCode> ();

    public static int touchCount { get { return touches.Length; } }

    public static bool GetMouseButtonDown (int button)
    {
        return button == 0 && mouseDown;
    }

    public static bool GetMouseButton (int button)
    {
        return button == 0 && mouseHeld;
    }

    public static bool GetKey (KeyCode key)
    {
        return keys.Contains (key);
    }
}

public struct Ray {
    public Vector3 origin;
    public Vector3 direction;

    public Ray (Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction;
    }
}

public struct RaycastHit {
    public Transform transform;
}

public static class Physics {
    // The nearest box collider of an active object that the ray meets within maxDistance.
    public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit ();
        float nearest = maxDistance, distance;
        foreach (var o in GameObject.scene) {
            var box = o.GetComponent<BoxCollider> ();
            if (box != null && o.activeInHierarchy && box.Hit (ray, out distance) && distance <= nearest) {
                nearest = distance;
                hitInfo.transform = o.transform;
            }
        }
        return hitInfo.transform != null;
    }
}

public static class PlayerPrefs {
    static Dictionary<string, int> ints = new Dictionary<string, int> ();

    public static int GetInt (string key)
    {
        int value;
        ints.TryGetValue (key, out value);
        return value;
    }

    public static void SetInt (string key, int value)
    {
        ints [key] = value;
    }

    public static void DeleteAll ()
    {
        ints.Clear ();
    }
}

public static class Time {
    public static float timeScale = 1;

    // Scaled time since the scene started.
    public static float time { get; internal set; }

    public static float deltaTime { get { return timeScale / 60; } }

    public static float smoothDeltaTime { get { return deltaTime; } }
}

public class WaitForSeconds {
    internal float seconds;

    public WaitForSeconds (float seconds)
    {
        this.seconds = seconds;
    }
}

public static class RenderSettings {
    public static float fogDensity;
}

public static class AudioListener {
    public static bool pause;
}

public static class Handheld {
    public static void Vibrate ()
    {
        Console.WriteLine ("vibrate");
    }
}

public static class Screen {
    public static int sleepTimeout;
}

public static class SleepTimeout {
    public const int NeverSleep = -1;
}

public static class Application {
    public static int targetFrameRate;
}

public class AddComponentMenu : Attribute {
    public AddComponentMenu (string menuName)
    {
    }
}

}
