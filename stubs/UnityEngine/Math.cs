// Stand-in for the Unity engine, which is not rebuilt here: the vectors, angles and number helpers
// that the game's scripts, the example and the tests call, written from those callers.
namespace UnityEngine {

public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3 (float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator + (Vector3 a, Vector3 b)
    {
        return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator - (Vector3 a, Vector3 b)
    {
        return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
    {
        return new Vector3 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t), Mathf.Lerp (a.z, b.z, t));
    }
}

public struct Vector4 {
    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4 (float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static bool operator == (Vector4 a, Vector4 b)
    {
        // Each component is compared exactly here, unlike Unity, whose Vector4 == counts vectors a
        // tiny distance apart as equal.
        return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
    }

    public static bool operator != (Vector4 a, Vector4 b)
    {
        return !(a == b);
    }

    public override bool Equals (object other)
    {
        return other is Vector4 && this == (Vector4)other;
    }

    public override int GetHashCode ()
    {
        return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode () ^ w.GetHashCode ();
    }
}

// A rotation kept as its angles: nothing here turns a vector.
public struct Quaternion {
    public Vector3 eulerAngles;

    public static Quaternion identity { get { return new Quaternion (); } }

    public static Quaternion Euler (float x, float y, float z)
    {
        return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
    }
}

public static class Mathf {
    public static float Lerp (float a, float b, float t)
    {
        t = t < 0 ? 0 : t > 1 ? 1 : t;
        return a + (b - a) * t;
    }

    public static float SmoothStep (float from, float to, float t)
    {
        t = t < 0 ? 0 : t > 1 ? 1 : t;
        t = t * t * (3 - 2 * t);
        return from + (to - from) * t;
    }
}

public static class Random {
    static System.Random numbers = new System.Random ();

    public static float Range (float min, float max)
    {
        // NextDouble stays below 1, so max itself never comes back here, unlike Unity, whose float
        // Range includes max.
        return min + (float)numbers.NextDouble () * (max - min);
    }

    public static int Range (int min, int max)
    {
        return numbers.Next (min, max);
    }
}

}
