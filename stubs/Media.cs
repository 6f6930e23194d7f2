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

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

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
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        // host: a material asset of that name
        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.GetValueOrDefault(name);
        }

        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            return _textures.GetValueOrDefault(name);
        }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.GetValueOrDefault(name);
        }

        internal void CopyFrom(MaterialPropertyBlock source)
        {
            _floats.Clear();
            foreach (KeyValuePair<string, float> property in source._floats)
            {
                _floats[property.Key] = property.Value;
            }
        }
    }

    public class Renderer : Component
    {
        Material[] _materials = new Material[0];
        bool _instanced;
        readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();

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
            set
            {
                _materials = value;
                _instanced = false;
            }
        }

        public Material material => materials[0];

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.CopyFrom(_block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block.CopyFrom(properties);
        }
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

        public float remainingDistance => _hasPath ? Flat(_destination - transform.position).magnitude : 0;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
        }

        internal void Walk()
        {
            Vector3 way = Flat(_destination - transform.position);
            float step = Math.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
            if (_hasPath && step > 0)
            {
                transform.position += way.normalized * step;
                transform.rotation = Quaternion.LookRotation(way);
            }
        }

        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0, v.z);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return _values.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }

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
        public UnityEvent onValueChanged = new UnityEvent();

        float _value;

        public float value
        {
            get => _value;
            set
            {
                float kept = Mathf.Clamp(value, minValue, maxValue);
                if (kept != _value)
                {
                    _value = kept;
                    onValueChanged.Invoke();
                }
            }
        }
    }

    public class Button : Behaviour
    {
        // host
        public UnityEvent onClick = new UnityEvent();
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
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        static string _active, _requested;

        public static void LoadScene(string sceneName)
        {
            _requested = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = _active };
        }

        // At the end of the frame every object goes and the requested scene is built.
        internal static void LoadRequested()
        {
            if (_requested == null)
            {
                return;
            }
            foreach (GameObject gameObject in GameObject.all.ToArray())
            {
                Object.DestroyNow(gameObject);
            }
            _active = _requested;
            _requested = null;
            builders[_active]();
        }
    }
}
