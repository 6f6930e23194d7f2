// A stand-in for Unity's engine: navigation, animation, sound, materials, events, UI and scenes.
// Nothing is drawn or heard; each keeps the state that a player would see or hear.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // host: the last trigger set, what the player would see play
        public string lastTrigger;

        /// <summary>
        /// Only the name is kept here; Unity sets a trigger parameter that the controller's
        /// transitions consume.
        /// </summary>
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var shot = new GameObject("One shot audio");
            shot.transform.position = position;
            shot.AddComponent<AudioSource>().Play();
            Object.Destroy(shot, clip.length);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new();
        readonly Dictionary<string, Texture> _textures = new();

        // host: a material asset of that name
        public Material(string name) => this.name = name;

        public Material(Material source) : this(source.name)
        {
            _floats = new(source._floats);
            _textures = new(source._textures);
        }

        public void SetFloat(string name, float value) => _floats[name] = value;

        public float GetFloat(string name) => _floats.GetValueOrDefault(name);

        public void SetTexture(string name, Texture value) => _textures[name] = value;

        public Texture GetTexture(string name) => _textures.GetValueOrDefault(name);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, float> floats = new();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        Material[] _materials = new Material[0];
        bool _instanced;
        Dictionary<string, float> _block = new();

        // The first get gives this renderer its own copies of the materials it was set.
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _materials = Array.ConvertAll(_materials, m => new Material(m) { name = m.name + " (Instance)" });
                    _instanced = true;
                }
                return (Material[])_materials.Clone();
            }
            set => (_materials, _instanced) = (value, false);
        }

        public Material material => materials[0];

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.floats = new(_block);

        public void SetPropertyBlock(MaterialPropertyBlock properties) => _block = new(properties.floats);
    }
}

namespace UnityEngine.AI
{
    // Walks straight at its own height toward the destination, facing its way, and stops within
    // stoppingDistance.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;

        Vector3 _destination;
        bool _hasPath;

        public float remainingDistance => _hasPath ? Way().magnitude : 0;

        public bool SetDestination(Vector3 target)
        {
            (_destination, _hasPath) = (target, true);
            return true;
        }

        public void ResetPath() => _hasPath = false;

        Vector3 Way() => new(_destination.x - transform.position.x, 0, _destination.z - transform.position.z);

        internal void Walk()
        {
            float step = Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
            if (step > 0)
            {
                transform.rotation = Quaternion.LookRotation(Way());
                transform.position += Way().normalized * step;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        /// <summary>
        /// Gives false for any name not set before; Unity's mixer returns true for an exposed
        /// parameter and reads its current value.
        /// </summary>
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke() => Array.ForEach(_listeners.ToArray(), call => call());

        internal UnityEvent Copy()
        {
            var copy = new UnityEvent();
            copy._listeners.AddRange(_listeners);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        /// <summary>
        /// Listeners get no argument here, unlike Unity, whose slider event passes the new value.
        /// </summary>
        public UnityEvent onValueChanged = new();

        float _value;

        // Kept within range; a change tells the listeners.
        public float value
        {
            get => _value;
            set
            {
                float old = _value;
                _value = Mathf.Clamp(value, minValue, maxValue);
                if (_value != old)
                {
                    onValueChanged.Invoke();
                }
            }
        }
    }

    public class Button : Behaviour
    {
        // host
        public UnityEvent onClick = new();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // host: what builds each scene, by name
        public static readonly Dictionary<string, Action> builders = new();

        static string _active, _requested;

        public static void LoadScene(string sceneName) => _requested = sceneName;

        public static Scene GetActiveScene() => new() { name = _active };

        // At the end of the frame every object goes and the requested scene is built.
        internal static void LoadRequested()
        {
            if (_requested != null)
            {
                Array.ForEach(GameObject.all.ToArray(), Object.DestroyNow);
                (_active, _requested) = (_requested, null);
                builders[_active]();
            }
        }
    }
}
