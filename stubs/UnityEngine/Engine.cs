// Stand-in for the Unity engine: the frame loop, contacts, physics queries, input and scenes that
// the host (the example program or a test) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        const double FrameTime = .02;
        // The host's builders, by build index.
        public static Action[] scenes;
        public static int scene;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static int pending = -1;
        static double time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Load(int index)
        {
            foreach (var old in objects) old.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            pending = -1;
            scene = index;
            scenes[index]();
        }

        /// <summary>
        /// Each step runs exactly one FixedUpdate and one Update per behaviour, at a fixed .02 s.
        /// Unity may run several FixedUpdates, or none, between two Updates.
        /// </summary>
        public static void Step()
        {
            foreach (var behaviour in Live<MonoBehaviour>())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (var behaviour in Live<MonoBehaviour>()) Send(behaviour, "FixedUpdate");
            Contacts();
            foreach (var behaviour in Live<MonoBehaviour>()) Send(behaviour, "Update");
            var due = coroutines.FindAll(c => c.due <= time + 1e-6);
            coroutines.RemoveAll(c => c.due <= time + 1e-6);
            foreach (var (owner, routine, _) in due)
                if (!owner.Gone) Run(owner, routine);
            time += FrameTime;
            Input.pressed.Clear();
            if (pending >= 0) Load(pending);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : FrameTime / 2)));
        }

        static bool On(Component component) => !component.Gone && component.gameObject.activeSelf && !(component is Behaviour b && !b.enabled);

        internal static List<T> Live<T>() where T : Component => objects.SelectMany(o => o.components.OfType<T>()).Where(On).ToList();

        static void Send(Component component, string message, params object[] args)
        {
            if (On(component)) component.GetType().GetMethod(message, Flags)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Each pair of overlapping boxes: trigger enter, stay and exit, or a collision's first frame.
        static void Contacts()
        {
            // Unlike Unity, contacts here need no Rigidbody2D, and boxes whose edges merely touch
            // count as overlapping. Solid boxes are never pushed apart, and a collision gets only
            // OnCollisionEnter2D, with no Stay or Exit.
            var boxes = Live<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.gameObject == b.gameObject || !On(a) || !On(b) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first) Both(a, b, "OnTriggerEnter2D", false);
                        Both(a, b, "OnTriggerStay2D", false);
                    }
                    else if (first) Both(a, b, "OnCollisionEnter2D", true);
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger)) Both(a, b, "OnTriggerExit2D", false);
            touching = now;
        }

        static void Both(BoxCollider2D a, BoxCollider2D b, string message, bool collision)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Send(behaviour, message, collision ? new Collision2D(other) : (object)other);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            var (ca, ha) = a.Box();
            var (cb, hb) = b.Box();
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.Live<BoxCollider2D>().FirstOrDefault(box =>
            {
                var (center, half) = box.Box();
                float dx = Math.Max(Math.Abs(point.x - center.x) - half.x, 0), dy = Math.Max(Math.Abs(point.y - center.y) - half.y, 0);
                return (layerMask & 1 << box.gameObject.layer) != 0 && dx * dx + dy * dy <= radius * radius;
            });
    }

    public enum KeyCode { Q, Joystick1Button7 }

    public static class Input
    {
        // Set by the host: axes held by name, and buttons or keys pressed for one frame.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> pressed = new HashSet<string>();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// Unity's float Range can return max, but this one stays below it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        // Unity's console log: standard error here, apart from the host's view.
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the frame.
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
