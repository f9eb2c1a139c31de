// Stand-in for the Unity engine: values, sprites, colliders, sound, the camera and UI text.
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 operator /(Vector2 v, float d) => new Vector2(v.x / d, v.y / d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Texture2D : Object
    {
        readonly Color[,] pixels;
        public int width => pixels.GetLength(0);
        public int height => pixels.GetLength(1);
        public Texture2D(int width, int height) => pixels = new Color[width, height];
        public void SetPixel(int x, int y, Color color) => pixels[x, y] = color;
        public Color GetPixel(int x, int y) => pixels[x, y];
        // No GPU to upload to.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // Centre and half extents in the scene.
        internal (Vector2, Vector2) Box()
        {
            var t = transform;
            return (new Vector2(t.position.x + offset.x, t.position.y + offset.y),
                new Vector2(size.x * System.Math.Abs(t.localScale.x) / 2, size.y * System.Math.Abs(t.localScale.y) / 2));
        }
    }

    public class Collision2D
    {
        public readonly Collider2D collider;
        internal Collision2D(Collider2D collider) => this.collider = collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause, since no clip ever plays to its end. Unity clears it
        /// when a clip that doesn't loop finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity picks an enabled camera tagged MainCamera. This stub takes the first active object
        /// with that tag and returns its Camera, even if that is null or disabled.
        /// </summary>
        public static Camera main => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
