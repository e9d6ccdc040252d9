// Stand-in for the game engine (UnityEngine): the player loop in simulated time, scenes, coroutines,
// destroys and copies. The start and the tests drive it; there is no window and no wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Simulation
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        internal static int frame;
        static float fixedTime;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes an object the start made out of the scene: a prefab for a script's field.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>The objects at the top of the scene, kept ones included.</summary>
        public static GameObject[] Roots() { return Live().Where(g => g.transform.parent == null).ToArray(); }

        /// <summary>What the last GUI pass drew; a texture has no text.</summary>
        public static (Rect rect, Color color, string text)[] Drawn() { return GUI.drawn.ToArray(); }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.prefab).ToList(); }

        /// <summary>Destroys every object, kept ones too, and sets time, input and PlayerPrefs back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); destroys.Clear(); coroutines.Clear();
            pendingScene = null; frame = 0; fixedTime = 0;
            Time.time = Time.timeSinceLevelLoad = 0;
            Application.targetFrameRate = -1;
            Screen.width = 720; Screen.height = 1280;
            Input.Clear(); Input.held = false;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Loads a scene at once: what SceneManager.LoadScene does at the end of a frame.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed || g.prefab);
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in Live()) AwakeAll(go);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Mouse button 0 goes down at a screen point for the next frame.</summary>
        public static void Press(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.down = Input.held = true; }

        /// <summary>Mouse button 0 goes up at a screen point for the next frame.</summary>
        public static void Release(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.up = true; Input.held = false; }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 0.0001f;
            while (Time.time < end) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Each frame lasts exactly 1/targetFrameRate seconds, or 1/60 with no target, whereas
            // Unity's frame time follows the real clock.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += dt;
            Time.timeSinceLevelLoad += dt;
            Time.deltaTime = dt;

            foreach (Component c in Running())
            {
                if (c.started || !Eligible(c, false)) continue;
                c.started = true;
                Message(c, "Start");
            }
            while (fixedTime + 0.02f <= Time.time + 0.0001f)
            {
                fixedTime += 0.02f;
                Time.deltaTime = 0.02f;
                foreach (Component c in Running()) if (Eligible(c, true)) Message(c, "FixedUpdate");
            }
            Time.deltaTime = dt;
            // No LateUpdate is sent in this loop, nor OnEnable or OnDisable anywhere, though Unity
            // sends each of these.
            foreach (Component c in Running()) if (Eligible(c, true)) Message(c, "Update");

            Resume(c => c.wait is WaitForSeconds ? Time.time >= c.until - 0.0001f : !(c.wait is WaitForEndOfFrame) && !(c.wait is Coroutine));
            GUI.drawn.Clear();
            foreach (Component c in Running()) if (Eligible(c, true)) Message(c, "OnGUI");
            Resume(c => c.wait is WaitForEndOfFrame);

            foreach (var d in destroys.Where(d => d.due <= Time.time + 0.0001f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null) LoadScene(pendingScene);
            Input.Clear();
        }

        static List<Component> Running()
        {
            return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
        }

        static bool Eligible(Component c, bool needStarted)
        {
            return !c.destroyed && c.awoken && (!needStarted || c.started) && c.gameObject.activeInHierarchy
                && !c.gameObject.destroyed && (!(c is Behaviour b) || b.enabled);
        }

        internal static void AwakeAll(GameObject go)
        {
            if (building || go.prefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (c.awoken) continue;
                c.awoken = true;
                Message(c, "Awake");
            }
            foreach (Transform child in go.transform.children.ToList()) AwakeAll(child.gameObject);
        }

        static void Message(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name, 0);
            if (m != null && Call(c, m, null) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Coroutines: a routine runs to its first yield at once, then resumes from the loop.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

        static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (Coroutine waiting in coroutines.Where(c => c.wait == co).ToList()) Step(waiting);
                return;
            }
            co.wait = co.routine.Current;
            co.since = frame;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
            if (co.wait is Coroutine inner && inner.done) Step(co);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if ((co.since < frame || co.wait is WaitForEndOfFrame) && ready(co)) Step(co);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c.awoken) Message(c, "OnDestroy");
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
        }

        // Instantiate: the object with its children and the components' field values; references
        // inside the copied tree point at the copy.
        internal static Object Copy(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(source, null, map);
            // Every instance field from the component's own type up to Component is copied,
            // private ones included, and a list or other reference that is not an engine object is
            // shared with the original; Unity copies only serialized fields and deep-copies
            // serializable classes and lists.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                        f.SetValue(pair.Value, value);
                    }
            place?.Invoke(clone.transform);
            // The copy is always switched on, even when the original was inactive; Unity keeps the
            // original's active state on the copy.
            clone.active = true;
            AwakeAll(clone);
            return map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c is Transform t)
                {
                    if (t.GetType() != typeof(Transform)) go.AddComponent(t.GetType());
                    go.transform.localPosition = t.localPosition;
                    go.transform.localScale = t.localScale;
                    go.transform.localEulerAngles = t.localEulerAngles;
                    map[t] = go.transform;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            go.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int since;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
