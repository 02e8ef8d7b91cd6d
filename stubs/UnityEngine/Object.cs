// Stand-in for the Unity engine, which is not rebuilt here: the scene objects and components that
// the game's scripts, the example and the tests call, written from those callers.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
    public string name;

    public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
    {
        var copy = ((GameObject)original).Clone (null);
        copy.transform.position = position;
        copy.transform.eulerAngles = rotation.eulerAngles;
        return copy;
    }

    public static void Destroy (Object obj)
    {
        // Removes the object and its children from the scene at once, unlike Unity, which destroys
        // at the end of the frame; a Component passed here fails the cast, where Unity would
        // remove just that component.
        var gameObject = (GameObject)obj;
        gameObject.transform.parent = null;
        GameObject.scene.Remove (gameObject);
        foreach (var child in gameObject.transform.children.ToArray ())
            Destroy (child.gameObject);
    }
}

public class GameObject : Object {
    internal static List<GameObject> scene = new List<GameObject> ();
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component> ();
    bool active = true;

    public GameObject (string name)
    {
        this.name = name;
        transform = AddComponent<Transform> ();
        scene.Add (this);
    }

    public GameObject gameObject { get { return this; } }

    public bool activeSelf { get { return active; } }

    public bool activeInHierarchy {
        get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive (bool value)
    {
        active = value;
    }

    public T AddComponent<T> () where T : Component, new ()
    {
        // No Awake or OnEnable runs here, unlike Unity, which calls Awake at once on a behaviour
        // added to an active object; in this stub Engine.StartScene sends Awake later.
        var component = new T ();
        component.gameObject = this;
        components.Add (component);
        return component;
    }

    public T GetComponent<T> () where T : Component
    {
        return components.Find (c => c is T) as T;
    }

    public Component GetComponent (string type)
    {
        return components.Find (c => c.GetType ().Name == type);
    }

    public static GameObject Find (string name)
    {
        return scene.Find (o => o.name == name && o.activeInHierarchy);
    }

    internal GameObject Clone (Transform parent)
    {
        // The copy keeps the original's name, unlike Unity, which adds "(Clone)" to the name of an
        // instantiated object.
        var copy = new GameObject (name) { tag = tag, active = active };
        copy.transform.parent = parent;
        copy.transform.localPosition = transform.localPosition;
        copy.transform.eulerAngles = transform.eulerAngles;
        foreach (var component in components)
            if (!(component is Transform))
                copy.components.Add (component.CloneTo (copy));
        foreach (var child in transform.children)
            child.gameObject.Clone (copy.transform);
        return copy;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform { get { return gameObject.transform; } }

    public string tag {
        get { return gameObject.tag; }
        set { gameObject.tag = value; }
    }

    public AudioSource audio { get { return GetComponent<AudioSource> (); } }

    public T GetComponent<T> () where T : Component
    {
        return gameObject.GetComponent<T> ();
    }

    internal Component CloneTo (GameObject owner)
    {
        // A shallow copy: fields that point at objects in the original's hierarchy still point at
        // the originals, unlike Unity, which points them at the matching clones.
        var copy = (Component)MemberwiseClone ();
        copy.gameObject = owner;
        return copy;
    }
}

// No rotation or scale maths: position is the parents' positions plus localPosition.
public class Transform : Component {
    public Vector3 localPosition;
    public Vector3 eulerAngles;
    Transform parentTransform;
    internal List<Transform> children = new List<Transform> ();

    public Transform parent {
        get { return parentTransform; }
        set {
            var keep = position;
            if (parentTransform != null)
                parentTransform.children.Remove (this);
            parentTransform = value;
            if (value != null)
                value.children.Add (this);
            position = keep;
        }
    }

    public Vector3 position {
        get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
        set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    public int childCount { get { return children.Count; } }

    public Transform GetChild (int index)
    {
        return children [index];
    }

    public void Rotate (float x, float y, float z)
    {
        eulerAngles = eulerAngles + new Vector3 (x, y, z);
    }

    public void Translate (float x, float y, float z)
    {
        localPosition = localPosition + new Vector3 (x, y, z);
    }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    public void StartCoroutine (System.Collections.IEnumerator routine)
    {
        Engine.StartCoroutine (routine);
    }
}

public class Collider : Component {
}

public class BoxCollider : Collider {
    public Vector3 size = new Vector3 (1, 1, 1);

    // The distance along the ray to where it enters the box, which stands around the position.
    internal bool Hit (Ray ray, out float distance)
    {
        var origin = new[] { ray.origin.x, ray.origin.y, ray.origin.z };
        var direction = new[] { ray.direction.x, ray.direction.y, ray.direction.z };
        var centre = transform.position;
        var middle = new[] { centre.x, centre.y, centre.z };
        var half = new[] { size.x / 2, size.y / 2, size.z / 2 };
        float near = 0, far = float.MaxValue;
        for (int axis = 0; axis < 3; axis++) {
            float low = middle [axis] - half [axis] - origin [axis], high = middle [axis] + half [axis] - origin [axis];
            if (direction [axis] == 0) {
                if (low > 0 || high < 0)
                    far = -1;
                continue;
            }
            near = Math.Max (near, Math.Min (low / direction [axis], high / direction [axis]));
            far = Math.Min (far, Math.Max (low / direction [axis], high / direction [axis]));
        }
        distance = near;
        return near <= far;
    }
}

public class Camera : Behaviour {
    public static Camera main {
        get {
            foreach (var o in GameObject.scene) {
                var camera = o.GetComponent<Camera> ();
                if (camera != null && camera.enabled && o.tag == "MainCamera" && o.activeInHierarchy)
                    return camera;
            }
            return null;
        }
    }

    // No projection: a screen point is an offset in x and y from the camera, which looks along z.
    public Ray ScreenPointToRay (Vector3 position)
    {
        return new Ray (transform.position + new Vector3 (position.x, position.y, 0), new Vector3 (0, 0, 1));
    }
}

public class Animator : Behaviour {
    Dictionary<string, bool> bools = new Dictionary<string, bool> ();

    public void SetBool (string name, bool value)
    {
        bools [name] = value;
    }

    public bool GetBool (string name)
    {
        bool value;
        return bools.TryGetValue (name, out value) && value;
    }
}

public class GUIText : Behaviour {
    public string text = string.Empty;
}

public class AudioClip : Object {
    public AudioClip (string name)
    {
        this.name = name;
    }
}

public class AudioSource : Behaviour {
    public void PlayOneShot (AudioClip clip)
    {
        // Writes the clip's name to standard output instead of playing sound.
        if (!AudioListener.pause)
            Console.WriteLine ("sound " + clip.name);
    }
}

public class Material : Object {
    Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();

    public void SetVector (string name, Vector4 value)
    {
        vectors [name] = value;
    }

    public Vector4 GetVector (string name)
    {
        Vector4 value;
        vectors.TryGetValue (name, out value);
        return value;
    }
}

}
