// Stand-in for Unity (UnityEngine): the part of Unity's API that the game calls, with no renderer.
// Objects, components and the frame loop behave as Unity's do where the game relies on it: a
// destroyed Object compares equal to null, Start runs before a behaviour's first Update on the
// frame after it was made, Instantiate clones a hierarchy and points inner references at the
// clone, GameObject.Find finds active objects by name. The static class Host is the player's
// side: it runs frames, feeds input and records what the game asked of the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static DeviceOrientation Orientation = DeviceOrientation.Portrait;
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool Quit;
        public static List<string> OpenedUrls = new List<string>();
        public static List<string> Log = new List<string>();
        public static int ScreenWidth = 480, ScreenHeight = 800;

        /// <summary>Empties the scene, the prefabs, the input and the records.</summary>
        public static void Reset()
        {
            scene.Clear(); prefabs.Clear(); held.Clear(); down.Clear(); up.Clear();
            pressNext.Clear(); releaseNext.Clear(); axes.Clear();
            Quit = false; OpenedUrls.Clear(); Log.Clear();
            Random.InitState(1);
            EventSystems.EventSystem.current = null;
            PlayerPrefs.values.Clear();
        }
        public static void Press(KeyCode k) { pressNext.Add(k); }
        public static void Release(KeyCode k) { releaseNext.Add(k); }
        public static void SetAxis(string name, float v) { axes[name] = v; }

        /// <summary>Registers a prefab for Resources.Load; it leaves the scene.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            foreach (GameObject g in prefab.transform.Tree()) scene.Remove(g);
            prefabs[path] = prefab;
        }

        /// <summary>One frame: input edges, Start of new behaviours, Update of all.</summary>
        public static void Frame()
        {
            down.Clear(); up.Clear();
            foreach (KeyCode k in pressNext) { if (held.Add(k)) down.Add(k); }
            foreach (KeyCode k in releaseNext) { if (held.Remove(k)) up.Add(k); }
            pressNext.Clear(); releaseNext.Clear();
            List<MonoBehaviour> live = scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (b.Runs && !b.started) { b.started = true; b.Call("Start"); }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.Runs && b.started) b.Call("Update");
            }
            Time.frameCount++;
        }
    }

    public partial class Object
    {
        internal bool destroyed;
        public string name { get; set; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Takes effect at once, unlike Unity, which destroys after the current Update loop; the
        /// object compares equal to null within the same frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                foreach (GameObject c in g.transform.Tree())
                {
                    c.destroyed = true; Host.scene.Remove(c);
                    foreach (Component k in c.components) k.destroyed = true;
                }
                g.transform.SetParent(null);
            }
            else if (o is Component k)
            {
                k.destroyed = true; k.gameObject.components.Remove(k);
            }
        }

        /// <summary>The components of type T on active objects, in the scene's order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        /// <summary>Clones a GameObject with its children and components;
        /// references among the cloned parts are pointed at the clone's own parts.</summary>
        public static Object Instantiate(Object original)
        {
            // Only GameObjects are cloned: a component passed in fails this cast, where Unity
            // clones its GameObject and returns the copy's component.
            GameObject src = (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in src.transform.Tree())
            {
                var c = new GameObject(g.name, false) { activeSelf = g.activeSelf };
                map[g] = c;
                foreach (Component k in g.components)
                {
                    Component n = (Component)k.MemberwiseClone();
                    n.gameObject = c;
                    if (n is MonoBehaviour m) m.started = false;
                    c.components.Add(n);
                    map[k] = n;
                }
                c.transform = (Transform)map[g.transform];
                c.transform.children = new List<Transform>();
            }
            foreach (object o in map.Values.ToList())
            {
                if (o is Component k) Remap(k, map);
            }
            foreach (GameObject g in src.transform.Tree())
            {
                Transform t = ((GameObject)map[g]).transform;
                foreach (Transform ch in g.transform.children) t.children.Add((Transform)map[ch]);
                t.parentT = g == src ? null : (Transform)map[g.transform.parentT];
            }
            GameObject root = (GameObject)map[src];
            root.name = src.name + "(Clone)";
            foreach (GameObject g in root.transform.Tree()) Host.scene.Add(g);
            // Awake is called on every cloned behaviour, even on inactive objects, which Unity
            // leaves unawakened until they are activated.
            foreach (GameObject g in root.transform.Tree())
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) m.Awaken();
            return root;
        }

        static void Remap(object o, Dictionary<object, object> map)
        {
            for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "<gameObject>k__BackingField") continue;
                    object v = f.GetValue(o);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out object n)) f.SetValue(o, n);
                    else if (v is Events.UnityEvent ev) f.SetValue(o, ev.CloneFor(map));
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array c = (Array)a.Clone();
                        for (int i = 0; i < c.Length; i++)
                        {
                            object e = c.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object ne)) c.SetValue(ne, i);
                        }
                        f.SetValue(o, c);
                    }
                }
            }
        }
    }

    public partial class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public GameObject(string name, params Type[] types) : this(name, false)
        {
            Host.scene.Add(this);
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool _) { this.name = name; }
        public bool activeInHierarchy
        {
            get { return activeSelf && (ReferenceEquals(transform.parentT, null) || transform.parentT.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool b) { activeSelf = b; }
        public static GameObject Find(string name)
        {
            return Host.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) m.Awaken();
            return c;
        }
    }

    public partial class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
    }

    public partial class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A script. Awake runs when it is added; Start and Update are called by the frame loop
    /// (Host.Frame) while it is enabled, its object active and not destroyed.</summary>
    public partial class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool Runs { get { return !destroyed && enabled && !ReferenceEquals(gameObject, null) && !gameObject.destroyed && gameObject.activeInHierarchy; } }
        internal void Awaken() { Call("Awake"); }
        /// <summary>
        /// Unity runs a Start that returns IEnumerator as a coroutine; here it is invoked and the
        /// iterator is dropped, so none of its body runs.
        /// </summary>
        internal void Call(string method)
        {
            MethodInfo m = null;
            for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                try { m.Invoke(this, null); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Only the parent's position is added: parent rotation and scale are ignored, unlike
        /// Unity.
        /// </summary>
        public Vector3 position
        {
            get { return ReferenceEquals(parentT, null) ? localPosition : parentT.position + localPosition; }
            set { localPosition = ReferenceEquals(parentT, null) ? value : value - parentT.position; }
        }
        public Transform parent { get { return parentT; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is ignored: localPosition is kept, so the world position shifts by
        /// the new parent's position, while Unity with true keeps the world position.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
            parentT = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
        }
        /// <summary>
        /// Matches a direct child's name only; Unity also accepts a path such as a/b.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        internal IEnumerable<GameObject> Tree()
        {
            yield return gameObject;
            foreach (Transform c in children.ToList()) foreach (GameObject g in c.Tree()) yield return g;
        }
    }

    public partial class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public partial struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    }

    public partial struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public partial struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        /// <summary>
        /// Unity prints each value with three decimals, as RGBA(1.000, 0.000, 0.000, 1.000); this
        /// prints default float text such as RGBA(1, 0, 0, 1).
        /// </summary>
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public partial class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A pixel array, rows from the bottom up as in Unity.</summary>
    public partial class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        /// <summary>
        /// Does nothing; pixels set here are read directly, where Unity uploads them to the GPU.
        /// </summary>
        public void Apply() { }
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = img.Width; height = img.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[(height - 1 - y) * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            // Always true here; Unity returns false when the data can't be decoded.
            return true;
        }
        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    data[i] = B(c.r); data[i + 1] = B(c.g); data[i + 2] = B(c.b); data[i + 3] = B(c.a);
                }
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
        static byte B(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255); }
    }

    public partial class Sprite : Object { }
    public partial class Font : Object { }
    public partial class Canvas : Behaviour { }
    public partial class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }
    public partial class AudioClip : Object { }
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        /// <summary>
        /// Play and PlayOneShot make no sound and change nothing.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip c) { }
    }

    /// <summary>Loads from Host.ResourcesRoot by path without extension: text files as TextAsset,
    /// images as Texture2D; prefabs are those the player registered.</summary>
    public static partial class Resources
    {
        static readonly string[] images = { ".png", ".gif", ".jpg", ".bmp" };
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (Host.prefabs.TryGetValue(path, out GameObject p)) return p;
            string dir = Path.Combine(Host.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (images.Contains(ext))
            {
                if (!type.IsAssignableFrom(typeof(Texture2D))) return null;
                var t = new Texture2D(1, 1) { name = Path.GetFileName(path) };
                t.LoadImage(File.ReadAllBytes(file));
                return t;
            }
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
        }
    }

    public static partial class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Host.Reset clears them, and Save does nothing; Unity's
        /// PlayerPrefs persist between runs.
        /// </summary>
        internal static Dictionary<string, string> values = new Dictionary<string, string>();
        public static void SetString(string k, string v) { values[k] = v; }
        public static string GetString(string k) { return values.TryGetValue(k, out string v) ? v : ""; }
        public static bool HasKey(string k) { return values.ContainsKey(k); }
        public static void Save() { }
    }

    public static partial class Time
    {
        /// <summary>
        /// Fixed at 0.025 seconds every frame, where Unity gives the real time since the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 0.025f; } }
        public static int frameCount { get; internal set; }
    }

    public static partial class Mathf
    {
        public static int Abs(int v) { return Math.Abs(v); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    }

    public static partial class Random
    {
        static System.Random r = new System.Random(1);
        public static void InitState(int seed) { r = new System.Random(seed); }
        /// <summary>
        /// Never returns max, which Unity's float Range can return.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)r.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : r.Next(min, max); }
    }

    public static partial class Debug
    {
        /// <summary>
        /// Recorded in Host.Log instead of Unity's console.
        /// </summary>
        public static void Log(object m) { Host.Log.Add(m?.ToString()); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public static partial class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static string persistentDataPath { get { return Host.PersistentDataPath; } }
        /// <summary>
        /// Only sets Host.Quit, where Unity shuts the player down.
        /// </summary>
        public static void Quit() { Host.Quit = true; }
        /// <summary>
        /// Records the URL rather than opening it.
        /// </summary>
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
    }

    public static partial class Screen
    {
        public static int width { get { return Host.ScreenWidth; } }
        public static int height { get { return Host.ScreenHeight; } }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static partial class Input
    {
        public static bool GetKeyDown(KeyCode k) { return Host.down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return Host.up.Contains(k); }
        public static bool GetKey(KeyCode k) { return Host.held.Contains(k); }
        public static float GetAxis(string name) { return Host.axes.TryGetValue(name, out float v) ? v : 0; }
        public static DeviceOrientation deviceOrientation { get { return Host.Orientation; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Asterisk = 42,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9
    }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
