// Stand-in for the game engine (UnityEngine): cameras and the drawn things. Nothing is drawn; each
// holds its values, and GUI keeps what its last pass drew. Cameras map points with plain
// orthographic arithmetic from the Screen size.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The first enabled camera on an active object is taken; Unity instead looks for an
        /// enabled camera tagged MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main
        {
            get { return Simulation.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// The camera's rect and rotation are ignored and the mapping is always orthographic; Unity
        /// honours the viewport rect and perspective cameras.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width * (0.5f + (p.x - c.x) / (2 * HalfWidth)), Screen.height * (0.5f + (p.y - c.y) / (2 * orthographicSize)), p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * HalfWidth, c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + s.z);
        }
    }

    public class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint); }

        /// <summary>The canvas is a screen-space rectangle: its position is in pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera argument is ignored and the result is always true; Unity projects through
            // the camera for camera-space and world-space canvases.
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material { get; set; } = new Material();
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum TextAnchor { MiddleCenter }
    public enum FontStyle { Normal }

    [RequireComponent(typeof(Renderer))]
    public class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        /// <summary>What the last GUI pass drew: a texture with its colour, or a label with its text.</summary>
        internal static readonly List<(Rect rect, Color color, string text)> drawn = new List<(Rect, Color, string)>();
        public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, color, null)); }
        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add((position, color, text)); }
    }

    public class Animator : Behaviour { }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { }

    /// <summary>A copy emits the burst set on its prefab at its start; the loop ages the particles.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
        }

        public int burst;
        public float lifetime = 1f;
        List<Particle> particles = new List<Particle>();

        void Start() { particles = Enumerable.Repeat(new Particle { remainingLifetime = lifetime, startLifetime = lifetime }, burst).ToList(); }

        void Update()
        {
            particles = particles.Select(p => { p.remainingLifetime -= Time.deltaTime; return p; }).Where(p => p.remainingLifetime > 0).ToList();
        }

        public int GetParticles(Particle[] into)
        {
            int n = System.Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size) { particles = from.Take(size).ToList(); }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size into the persistent data folder.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(Screen.width).Concat(BigEndian(Screen.height)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                for (int y = 0; y < Screen.height; y++) z.Write(new byte[Screen.width + 1]);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), png.ToArray());
        }

        static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian(data.Length));
            s.Write(body);
            s.Write(BigEndian((int)~crc));
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
    public class VideoClip : Object { }
}
