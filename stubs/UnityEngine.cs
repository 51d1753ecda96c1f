// Stand-in for the Unity engine (namespace UnityEngine): not Unity's code. It holds only the members that the
// game's scripts call, and Engine, through which a host (example/) keeps the scene and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Copies the whole hierarchy as a new root. Public fields are copied as Unity serializes them: arrays,
        /// lists and structs are copied, and references into the copied hierarchy point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here. Unity applies it to the copy.
            var map = new Dictionary<object, object>();
            GameObject clone = CopyTree(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
                    }
                }
            }
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.go = copy;
                copy.components.Add(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum)
            {
                // value is a box of its own here, so its fields can be set in place.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(value, CopyValue(field.GetValue(value), map));
                }
            }
            return value;
        }

        /// <summary>
        /// Removes a GameObject and its children from the scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A GameObject is removed at once here, whereas Unity destroys it at the end of the
            // frame. A component or asset passed in is left as it is, though Unity would destroy
            // it.
            if (obj is GameObject gameObject)
            {
                (gameObject.transform.parent?.children ?? Engine.roots).Remove(gameObject.transform);
                MarkDestroyed(gameObject.transform);
            }
        }

        static void MarkDestroyed(Transform transform)
        {
            transform.gameObject.destroyed = true;
            transform.children.ForEach(MarkDestroyed);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform.go = this;
            transform.parent = null;
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { go = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(gameObject => gameObject.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(gameObject => gameObject.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            // The local position is kept here, so the world position can jump. Unity's parent
            // setter keeps the world position instead.
            set
            {
                (parentTransform?.children ?? Engine.roots).Remove(this);
                parentTransform = value;
                (value?.children ?? Engine.roots).Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Run(routine, false);
        }

        public void StopAllCoroutines()
        {
            foreach (Routine routine in Engine.routines.Where(routine => routine.owner == this && !routine.isInvoke))
            {
                routine.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Run(InvokeLater(methodName, time), true);
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }

        void Run(IEnumerator body, bool isInvoke)
        {
            var routine = new Routine { owner = this, body = body, isInvoke = isInvoke };
            Engine.routines.Add(routine);
            routine.Step();
        }
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool isInvoke, done;
        internal double due;
        internal int frame;

        internal void Step()
        {
            bool more = false;
            // Only destruction ends a routine here. Unity also stops a behaviour's coroutines when
            // its GameObject is deactivated.
            if (!done && !owner.gameObject.destroyed)
            {
                Engine.Call(() => more = body.MoveNext());
            }
            done = !more;
            frame = Engine.frame;
            due = Engine.time + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    /// <summary>
    /// The host's side of the engine: the scene's roots, the frame loop, and Unity's console for exceptions.
    /// </summary>
    public static class Engine
    {
        public static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static double time;
        internal static int frame;

        /// <summary>
        /// Empties the scene for a new start, with the player's prefs read from prefsFile.
        /// </summary>
        public static void Reset(string prefsFile)
        {
            roots.Clear();
            routines.Clear();
            time = 0;
            frame = 0;
            Input.mousePosition = Vector3.zero;
            Input.released = false;
            PlayerPrefs.Load(prefsFile);
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        /// <summary>
        /// The GameObjects active in the hierarchy, depth first.
        /// </summary>
        public static IEnumerable<GameObject> Active(Transform parent = null)
        {
            foreach (Transform transform in (parent?.children ?? roots).ToArray())
            {
                if (transform.gameObject.activeSelf)
                {
                    yield return transform.gameObject;
                    foreach (GameObject child in Active(transform))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// One frame: Start for behaviours not yet started, then Update, then the coroutines and Invokes that are due.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = Active().SelectMany(gameObject => gameObject.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.gameObject.activeInHierarchy))
            {
                Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.done && routine.frame < frame && routine.due <= time)
                {
                    routine.Step();
                }
            }
            routines.RemoveAll(routine => routine.done);
        }

        /// <summary>
        /// Calls a behaviour's method by name, whatever its access, as Unity calls Start, Update and Invoke.
        /// </summary>
        public static void Send(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                Call(() => method.Invoke(target, null));
            }
        }

        /// <summary>
        /// Runs a script's code; an exception is printed as Unity's console would, and the game goes on.
        /// </summary>
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Exception cause = exception is TargetInvocationException ? exception.InnerException : exception;
                Debug.Log(cause.GetType().Name + ": " + cause.Message + "\n" + cause.StackTrace?.Split('\n')[0].Trim());
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host: where the pointer is, in screen units.
        /// </summary>
        public static Vector3 mousePosition;

        /// <summary>
        /// Set by the host for the one frame after the touch is released.
        /// </summary>
        public static bool released;

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Keeps strings, ints and floats apart, and writes them all to the file after each change.
    /// A line of the file is "TYPE KEY VALUE", with TYPE string, int or float.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static void Load(string file)
        {
            path = file;
            values.Clear();
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] parts = line.Split(' ', 3);
                if (parts.Length == 3)
                {
                    values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2])
                        : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : "";
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) && value is float number ? number : 0;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => (pair.Value is int ? "int " : pair.Value is float ? "float " : "string ")
                + pair.Key + " " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return Dot(a - b, a - b) < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public override bool Equals(object other)
        {
            return other is Vector3 vector && this == vector;
        }

        public override int GetHashCode()
        {
            return (x, y, z).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            // All components are zero here, whereas Unity's identity has w equal to 1.
            get { return new Quaternion(); }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal;
            distance = -Vector3.Dot(inNormal, inPoint);
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = along == 0 ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
            return enter > 0;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z, one screen unit to one world unit.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main
        {
            get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[2];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The speaker: a clip played is printed by name.
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[sound] " + clip?.name);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
