// Stand-in for the Unity engine (UnityEngine): plain objects and components, no physics, rendering or audio.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        public static void DestroyImmediate(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
            if (obj is GameObject gameObject)
                foreach (var child in gameObject.GetComponentsInChildren<Component>()) child.destroyed = child.gameObject.destroyed = true;
        }

        /// <summary>
        /// Copies the whole hierarchy and starts its components, as a spawn in the scene does.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = Copy(original);
            // Start runs on every copied component at once here, whereas Unity calls Awake and
            // OnEnable during Instantiate and calls Start only later, before the first frame
            // update.
            foreach (var component in copy.GetComponentsInChildren<Component>()) component.Start();
            return copy;
        }

        /// <summary>
        /// Components are copied, ScriptableObjects and objects outside the hierarchy are shared,
        /// and references inside the hierarchy point at the copies.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = CopyTree(original, copies);
            foreach (var target in copies.Values)
                for (var type = target.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(target);
                        if (value is Object obj && copies.TryGetValue(obj, out var mapped)) field.SetValue(target, mapped);
                        if (!(value is Array array)) continue;
                        array = (Array)array.Clone();
                        for (var i = 0; i < array.Length; i++)
                            if (array.GetValue(i) is Object element && copies.TryGetValue(element, out var mappedElement)) array.SetValue(mappedElement, i);
                        field.SetValue(target, array);
                    }
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copies[original] = copy;
            copy.components = original.components.Select(c => (Component)(copies[c] = (Component)c.MemberwiseClone())).ToList();
            copy.children = original.children.Select(c => CopyTree(c, copies)).ToList();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// The object itself first, then its children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Adds a child object, as a prefab's hierarchy holds it.
        /// </summary>
        internal GameObject AddChild(string childName)
        {
            var child = new GameObject(childName);
            children.Add(child);
            return child;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public new string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Called once a copy is spawned by Instantiate.
        /// </summary>
        internal virtual void Start()
        {
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The stand-in model has no animation layers.
        /// </summary>
        public int GetLayerIndex(string layerName) => -1;

        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        /// <summary>
        /// Does nothing with its arguments here, whereas Unity's Animator moves the named float
        /// parameter toward the value over the damp time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
        }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// A curve without keys evaluates to zero.
        /// </summary>
        public float Evaluate(float time) => 0f;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            var key = path.ToLowerInvariant();
            if (!loaded.TryGetValue(key, out var asset)) loaded[key] = asset = Create(key, path.Substring(path.LastIndexOf('/') + 1));
            return asset as T;
        }

        private static Object Create(string path, string name)
        {
            if (path.StartsWith("prefabs/characterbodies/")) return RoR2.Prefabs.Body(name);
            if (path.StartsWith("prefabs/charactermasters/")) return RoR2.Prefabs.Master(name);
            if (path.StartsWith("prefabs/projectiles/")) return RoR2.Prefabs.Projectile(name);
            if (path.StartsWith("prefabs/effects/") || path.StartsWith("prefabs/crosshair/")) return new GameObject(name);
            if (path.StartsWith("textures/"))
            {
                // Every texture path yields a 128 by 128 sprite here, whatever the file, whereas
                // Unity loads the stored texture at its own size.
                var texture = new Texture2D(128, 128, TextureFormat.RGBAFloat, false);
                return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            return null;
        }
    }

    public enum TextureFormat
    {
        RGBAFloat
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the size from the PNG header; the pixels are not decoded.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is accepted here, while Unity's LoadImage also reads JPG.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot argument is dropped here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 1E-05f ? this / magnitude : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// The rotation that turns +z onto the forward direction.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            forward = forward.normalized;
            // Builds the shortest turn from +z, so unlike Unity's LookRotation it does not keep
            // the result upright against the up vector. A zero direction also gives a quarter turn
            // about y here instead of identity.
            var axis = Vector3.Cross(Vector3.forward, forward);
            if (axis.magnitude < 1E-05f) axis = Vector3.up;
            var half = Math.Acos(Math.Max(-1f, Math.Min(1f, forward.z))) / 2;
            axis = axis.normalized * (float)Math.Sin(half);
            return new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(half));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp01(float value) => Math.Max(0f, Math.Min(1f, value));
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Both stay 0.02 unless a caller sets them, whereas in Unity deltaTime is measured for
        /// each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
    }

    // The stand-in is the host, so it is always the server.
    public static class NetworkServer
    {
        public static bool active => true;
    }
}
