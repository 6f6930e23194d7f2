// A stand-in for Unity's engine: objects, components, messages and the frame loop, in their
// plainest working form. No rendering, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = original.CopyInto(null, copies);
        foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
        {
            ((Component)pair.Value).CopyFields((Component)pair.Key, copies);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(true);
        foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
        {
            behaviour.Send("Awake");
        }
        return copy;
    }

    public static void Destroy(Object obj, float t = 0) => PlayerLoop.doomed.Add((obj, Time.time + t));

    // host: the components of a type on active objects
    public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

    internal static void DestroyNow(Object obj)
    {
        obj.destroyed = true;
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
        }
        else if (obj is GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            GameObject.all.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
        }
    }
}

public class GameObject : Object
{
    // Every object is in the one scene until destroyed; a prefab is one kept inactive.
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();

    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        all.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only the flag changes here; Unity also sends OnEnable or OnDisable, and Awake on first
    /// activation.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // host: a script dropped on the object, its events made as Unity's serializer makes them
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType == typeof(UnityEvent)))
        {
            field.SetValue(component, field.GetValue(component) ?? new UnityEvent());
        }
        components.Add(component);
        (component as MonoBehaviour)?.Send("Awake");
        return component;
    }

    /// <summary>
    /// Any string works as a tag here, and an undefined tag just gives null, unlike Unity, which
    /// throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

    // host
    public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    internal void Send(string message, object argument)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            behaviour.Send(message, argument);
        }
    }

    // New objects with new, empty components; CopyFields fills them once every copy exists.
    internal GameObject CopyInto(Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = activeSelf };
        copy.transform.SetParent(parent);
        copies[this] = copy;
        copies[transform] = copy.transform;
        foreach (Component component in components.Where(c => c != transform))
        {
            var created = (Component)Activator.CreateInstance(component.GetType());
            created.gameObject = copy;
            copy.components.Add(created);
            copies[component] = created;
        }
        transform.children.ForEach(c => c.gameObject.CopyInto(copy.transform, copies));
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public bool CompareTag(string tag) => gameObject.tag == tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>()
    {
        T found = GetComponent<T>();
        foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf && found == null))
        {
            found = child.GetComponentInChildren<T>();
        }
        return found;
    }

    public T GetComponentInParent<T>()
    {
        T found = GetComponent<T>();
        return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
    }

    // Copies what Unity serializes: values, strings, references (to their copies when they lie
    // in the copied objects) and UnityEvents (each copy its own). Other classes keep what the
    // constructor made.
    internal void CopyFields(Component source, Dictionary<Object, Object> copies)
    {
        for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
        {
            // Private fields are copied here too, whereas Unity gives unserialized fields their
            // initial values in the copy.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                object value = field.GetValue(source);
                if (value is UnityEvent unityEvent)
                {
                    field.SetValue(this, unityEvent.Copy());
                }
                else if (value is Object reference)
                {
                    field.SetValue(this, copies.GetValueOrDefault(reference, reference));
                }
                else if (value is Object[] references)
                {
                    var copied = (Object[])references.Clone();
                    for (int i = 0; i < copied.Length; i++)
                    {
                        copied[i] = copies.GetValueOrDefault(copied[i], copied[i]);
                    }
                    field.SetValue(this, copied);
                }
                else if (value is string || field.FieldType.IsValueType)
                {
                    field.SetValue(this, value);
                }
            }
        }
    }
}

public class Behaviour : Component
{
    /// <summary>
    /// A plain field here: changing it sends no OnEnable or OnDisable, as Unity does.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public static void print(object message) => Console.Error.WriteLine(message);

    public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));

    /// <summary>
    /// Nothing comes back here, unlike Unity's Coroutine handle, so a routine cannot be passed to
    /// StopCoroutine.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, body = routine });

    // A message reaches a method of its name at any access level. As in Unity, an error in one
    // script is logged and the frame goes on.
    internal void Send(string message, params object[] arguments)
    {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    internal List<Transform> children = new();

    public Transform parent { get; private set; }

    public Vector3 position
    {
        // The parent's scale is left out here, unlike Unity, where a scaled parent also scales the
        // child's offset.
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;

    // host: the object keeps its place in the world
    public void SetParent(Transform parent)
    {
        (Vector3 worldPosition, Quaternion worldRotation) = (position, rotation);
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
        (position, rotation) = (worldPosition, worldRotation);
    }

    /// <summary>
    /// Only a direct child's name matches here; Unity also accepts a path such as "a/b".
    /// </summary>
    public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
}

// host: one frame of Unity's player loop at a time
public static class PlayerLoop
{
    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public int frame;
        public float until;
    }

    internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new();
    internal static readonly List<(Object target, float time)> doomed = new();
    static readonly List<Routine> _routines = new();
    static int _frame;

    public static void Frame(float deltaTime)
    {
        _frame++;
        Time.deltaTime = deltaTime * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started && b.enabled))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        Physics.Step();
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Send("Update");
            }
        }
        foreach (var call in invokes.ToArray().Where(c => Time.time >= c.time))
        {
            invokes.Remove(call);
            if (!call.owner.destroyed)
            {
                call.owner.Send(call.method);
            }
        }
        _routines.Where(r => r.frame < _frame && Time.time >= r.until).ToList().ForEach(Resume);
        Object.FindObjectsOfType<NavMeshAgent>().Where(a => a.enabled).ToList().ForEach(a => a.Walk());
        foreach (var doom in doomed.ToArray().Where(d => Time.time >= d.time))
        {
            doomed.Remove(doom);
            Object.DestroyNow(doom.target);
        }
        SceneManager.LoadRequested();
        Input.Clear();
    }

    // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
    internal static void Resume(Routine routine)
    {
        _routines.Remove(routine);
        try
        {
            if (routine.owner.destroyed || !routine.body.MoveNext())
            {
                return;
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            return;
        }
        routine.frame = _frame;
        routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        _routines.Add(routine);
    }
}
