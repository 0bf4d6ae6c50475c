// Stand-in for the Unity engine's scene objects: GameObject, its components, transforms, behaviours
// with coroutines, and the asset types. Audio and particles only record what they are told.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            // Only a GameObject is accepted, and only its own components are copied, each
            // shallowly, so the copied transform keeps the source's parent; Unity also clones
            // child objects and, with no parent given, puts the clone at the root.
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.activeSelf = source.activeSelf;
            clone.components.Clear();
            foreach (Component component in source.components)
                clone.Attach(component.Copy());
            clone.transform = clone.GetComponent<RectTransform>();
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // The object goes at once and a Component argument fails the cast, where Unity
            // destroys after the current frame and also accepts a single component.
            Engine.Remove((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        /// <summary>
        /// The components of type T on active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        public bool activeSelf = true;
        public RectTransform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Turning an object on wakes its behaviours at once, as the engine does.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            // Turning an object off calls no OnDisable, and turning it on wakes its behaviours
            // even under an inactive parent, where Unity calls OnDisable and wakes only objects
            // active in the hierarchy.
            if (value)
                foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                    Engine.Enable(behaviour);
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Transform parent;
        Vector3 euler;

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = new Vector3(0, 0, ((euler.z % 360) + 360) % 360) }; }
        }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            euler += new Vector3(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// Turns the position about point by angle degrees, on the z axis (the game is flat).
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float radians = angle * Math.Sign(axis.z) * Mathf.Deg2Rad;
            Vector3 offset = position - point;
            position = point + new Vector3(offset.x * Mathf.Cos(radians) - offset.y * Mathf.Sin(radians), offset.x * Mathf.Sin(radians) + offset.y * Mathf.Cos(radians), offset.z);
            euler.z += angle * Math.Sign(axis.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine steps it on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Starts the IEnumerator method of that name, on this class or a base class.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object waitFor;
        float until;

        internal bool Ready()
        {
            if (waitFor is WaitForSeconds)
                return Time.time >= until;
            if (waitFor is Coroutine coroutine)
                return coroutine.done;
            if (waitFor is AsyncOperation operation)
                return operation.isDone;
            return true;
        }

        /// <summary>
        /// Moves the routine to its next yield; an exception is logged and ends it.
        /// </summary>
        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
                waitFor = done ? null : routine.Current;
                if (waitFor is WaitForSeconds wait)
                    until = Time.time + wait.seconds;
            }
            catch (Exception e)
            {
                done = true;
                Debug.Log(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying;
        public string lastOneShot;

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastOneShot = clip.name + " at " + volumeScale.ToString("0.##");
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }
}
