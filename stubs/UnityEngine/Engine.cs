// Stand-in for the Unity engine's services (not Unity itself): log, time, input, files, screen,
// camera, sound, animation, textures and assets, only as far as src/ calls them. Nothing is drawn or
// played: a texture's pixels stay blank and a sound only counts as playing for its clip's length.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Host.Logs.Add(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Logs.Add("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Host.Logs.Add("Exception: " + exception);
            Host.Exceptions.Add(exception);
            Console.Error.WriteLine(exception);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> Pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        static readonly bool[] MousePending = new bool[3], MouseDown = new bool[3], MouseHeld = new bool[3], MouseUp = new bool[3];

        /// <summary>host: where the pointer stands, in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>host: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) { Pending.Add(key); }

        /// <summary>host: the button goes down in the next frame and up in the one after.</summary>
        public static void PressMouseButton(int button) { MousePending[button] = true; }

        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        /// <summary>
        /// This parses a KeyCode name with case ignored and gives false for any name it cannot
        /// parse; Unity takes its own key names such as "up" and throws ArgumentException for an
        /// unknown one.
        /// </summary>
        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode key) && Down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return MouseDown[button]; }
        public static bool GetMouseButton(int button) { return MouseHeld[button]; }
        public static bool GetMouseButtonUp(int button) { return MouseUp[button]; }

        internal static void BeginFrame()
        {
            Down.Clear();
            Down.UnionWith(Pending);
            Pending.Clear();
            for (int b = 0; b < 3; b++)
            {
                MouseUp[b] = MouseHeld[b];
                MouseHeld[b] = MouseDown[b] = MousePending[b];
                MousePending[b] = false;
            }
        }

        internal static void EndFrame() { Down.Clear(); }

        internal static void Clear()
        {
            Pending.Clear();
            Down.Clear();
            Array.Clear(MousePending);
            Array.Clear(MouseDown);
            Array.Clear(MouseHeld);
            Array.Clear(MouseUp);
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        /// <summary>host: can be pointed at any folder.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static bool IsQuit { get; internal set; }

        public static void Quit() { IsQuit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 unless the host sets them; in Unity they report the real window size
        /// and have no public setter.
        /// </summary>
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 600;
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.Assets.TryGetValue(path, out Object asset) ? asset : null; }
    }

    public enum CursorMode { Auto }
    public enum CursorLockMode { None, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
        public static Texture2D Current { get; private set; }

        /// <summary>
        /// Only the texture is kept and hotspot and mode are ignored, whereas Unity uses them to
        /// place and draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { Current = texture; }
    }

    /// <summary>Screen and world points are the same here: nothing is projected.</summary>
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                // Gives the Camera on whatever object FindGameObjectWithTag returns, enabled or
                // not; Unity's Camera.main gives the first enabled camera with that tag.
                GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
                return cam == null ? null : cam.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public void Render() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
        /// <summary>host: seconds the clip plays for.</summary>
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float Played;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Played = 0;
        }

        public void Stop() { isPlaying = false; }

        void Update()
        {
            Played += Time.deltaTime;
            if (isPlaying && clip != null && Played >= clip.length)
            {
                isPlaying = false;
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> Integers = new Dictionary<string, int>();

        /// <summary>host: the state that Play last started.</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName) { CurrentState = stateName; }
        /// <summary>
        /// layer and normalizedTime are ignored here; in Unity they choose the layer and the point
        /// in the state where play starts.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void SetInteger(string name, int value) { Integers[name] = value; }
        public int GetInteger(string name) { return Integers.TryGetValue(name, out int value) ? value : 0; }
    }

    public class SpriteRenderer : Behaviour
    {
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // pivot is dropped here, while Unity's Sprite.Create keeps it as the sprite's pivot.
            return new Sprite { rect = rect, texture = texture };
        }
    }

    public enum TextureFormat { RGB24, ARGB32 }
    public enum RenderTextureFormat { ARGB32 }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Nothing renders here, so the pixels read stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A real PNG file of the texture's size, 8-bit RGBA, every pixel blank.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            MemoryStream header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            WriteChunk(png, "IHDR", header.ToArray());
            MemoryStream data = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                // Each row is a filter byte, then four bytes a pixel.
                zlib.Write(new byte[(width * 4 + 1) * height]);
            }
            WriteChunk(png, "IDAT", data.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream s, long value)
        {
            s.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        static void WriteChunk(Stream s, string type, byte[] content)
        {
            byte[] typed = new byte[4 + content.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            content.CopyTo(typed, 4);
            WriteInt(s, content.Length);
            s.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(s, ~crc);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> Floats = new Dictionary<string, float>();

        public float GetFloat(string name) { return Floats.TryGetValue(name, out float value) ? value : 0; }
        public void SetFloat(string name, float value) { Floats[name] = value; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class ScriptableObject : Object { }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }
}
