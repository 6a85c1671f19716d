// A stand-in for the Unity engine, the host that loads the scripts in src/: only the members that they,
// the example scene and the tests call, written from those callers.
global using Vector3 = System.Numerics.Vector3;
global using Vector4 = System.Numerics.Vector4;
using System.Collections;
using System.Numerics;
using System.Reflection;

namespace UnityEngine;

public static class VectorNames {
    extension(Vector3) {
        public static Vector3 zero => Vector3.Zero;
        public static Vector3 up => Vector3.UnitY;
        public static Vector3 down => -Vector3.UnitY;
        public static Vector3 left => -Vector3.UnitX;
        public static Vector3 right => Vector3.UnitX;
        public static Vector3 forward => Vector3.UnitZ;
    }
    extension(Vector4) {
        public static Vector4 one => Vector4.One;
    }
}

public class GameObject {
    internal List<Component> components = [];
    public Transform transform = new();
    public GameObject() => Player.Scene.Add(this);
    public T AddComponent<T>() where T : Component, new() {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Transform {
    Quaternion rotation = Quaternion.Identity;
    public Transform parent;
    public Vector3 localPosition, localScale = Vector3.One;
    public int childCount => Player.Scene.Count(gameObject => gameObject.transform.parent == this);
    public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.CreateFromAxisAngle(axis, angle * MathF.PI / 180);
    internal Transform Copy() {
        var copy = (Transform)MemberwiseClone();
        copy.parent = null;
        return copy;
    }
}

public class Component {
    internal bool started;
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal virtual Component CopyTo(GameObject owner) {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        copy.started = false;
        return copy;
    }
}

public class MonoBehaviour : Component {
    public void StartCoroutine(IEnumerator routine) {
        var running = new Routine(gameObject, routine);
        if (running.Step()) {
            Player.routines.Add(running);
        }
    }
    /// <summary>
    /// Only this object and its components are copied in this stub, not objects parented to it,
    /// while Unity clones the whole child hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original) {
        var copy = new GameObject { transform = original.transform.Copy() };
        copy.components = original.components.ConvertAll(component => component.CopyTo(copy));
        return copy;
    }
    /// <summary>
    /// Removal is immediate here and leaves objects parented to the target in the scene, while
    /// Unity destroys the object after the current Update loop, together with its children.
    /// </summary>
    public static void Destroy(GameObject target) => Player.Scene.Remove(target);
}

public class Renderer : Component {
    public Material material = new();
    internal override Component CopyTo(GameObject owner) {
        var copy = (Renderer)base.CopyTo(owner);
        copy.material = material.Copy();
        return copy;
    }
}

public class Material {
    Dictionary<string, object> values = [];
    public void SetFloat(string name, float value) => values[name] = value;
    public void SetVector(string name, Vector4 value) => values[name] = value;
    public float GetFloat(string name) => (float)values[name];
    public Vector4 GetVector(string name) => (Vector4)values[name];
    internal Material Copy() => new() { values = new(values) };
}

public static class Time {
    public static float deltaTime;
    public static float timeScale = 1;
}

public static class Mathf {
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application {
    /// <summary>
    /// Quitting here only empties the scene, so the next Player.Frame returns false and the host's
    /// loop ends; Unity ends the application instead.
    /// </summary>
    public static void Quit() => Player.Scene.Clear();
}

public class WaitForSeconds(float seconds) {
    internal readonly float seconds = seconds;
}

public class WaitForFixedUpdate;

class Routine(GameObject owner, IEnumerator routine) {
    internal readonly GameObject owner = owner;
    internal float wait;
    readonly Stack<IEnumerator> stack = new([routine]);
    // Runs to the next yield; false once the routine has ended.
    internal bool Step() {
        while (stack.TryPeek(out var top)) {
            if (!top.MoveNext()) {
                stack.Pop();
            }
            else if (top.Current is IEnumerator nested) {
                stack.Push(nested);
            }
            else {
                // Every yielded value except a WaitForSeconds, WaitForFixedUpdate included,
                // resumes on the next frame in this stub, while Unity resumes after
                // WaitForFixedUpdate once the next physics step has run.
                wait = top.Current is WaitForSeconds delay ? delay.seconds : 0;
                return true;
            }
        }
        return false;
    }
}

public static class Player {
    public static readonly List<GameObject> Scene = [];
    internal static readonly List<Routine> routines = [];
    public static bool Frame(float seconds) {
        Time.deltaTime = seconds * Time.timeScale;
        foreach (var routine in routines.ToList()) {
            if (!Scene.Contains(routine.owner) || (routine.wait -= Time.deltaTime) <= 0 && !routine.Step()) {
                routines.Remove(routine);
            }
        }
        foreach (var component in Scene.ToList().SelectMany(gameObject => gameObject.components)) {
            if (!component.started) {
                component.started = true;
                Call(component, "Start");
            }
            Call(component, "Update");
        }
        return Scene.Count > 0;
    }
    /// <summary>
    /// Only non-public Start and Update methods are found, so a public one would never run here,
    /// while Unity calls them whatever their access.
    /// </summary>
    static void Call(Component component, string name) => component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
}
