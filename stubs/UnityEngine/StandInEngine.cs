// The engine's stand-in: its own scene runner, not an engine API. A program registers scenes by name
// and index, loads one and runs frames; the scripts' lifecycle methods are called as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandInEngine
    {
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static object pendingLevel;
        static bool building;
        static int frame;

        public static string SceneName { get; private set; }
        public static int SceneIndex { get; private set; }
        /// <summary>What OnGUI drew in the last frame, one line a call.</summary>
        public static readonly List<string> Drawn = new List<string>();
        internal static float GameTime { get; private set; }

        public static void AddScene(string name, int index, Action build) => scenes[name] = (index, build);

        /// <summary>Every object of the loaded scene, active or not (prefabs left out).</summary>
        public static IReadOnlyList<GameObject> SceneObjects => objects;

        /// <summary>Takes a GameObject and its children out of the scene, as a prefab is kept.</summary>
        public static void KeepOutOfScene(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) KeepOutOfScene(child.gameObject);
        }

        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var scene)) throw new ArgumentException("no scene named " + name);
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            Drawn.Clear();
            SceneName = name;
            SceneIndex = scene.index;
            building = true;
            try { scene.build(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList()) Activate(g);
        }

        internal static void LoadLater(object level) => pendingLevel = level;

        public static void Frame()
        {
            frame++;
            Input.BeginFrame();
            Drawn.Clear();
            List<Behaviour> fresh;
            while ((fresh = Running().Where(b => !b.started).ToList()).Count > 0)
                foreach (Behaviour b in fresh) { b.started = true; Invoke(b, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once a frame here; Unity runs it once for each fixed
                // step that fits into the elapsed time, which may be none or several.
                Call("FixedUpdate");
                Resume(w => w is WaitForFixedUpdate);
            }
            Call("Update");
            Resume(w => !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
            Call("LateUpdate");
            Event.current.type = EventType.Repaint;
            // OnGUI gets one Repaint call a frame here; Unity calls it several times a frame, with
            // Layout and input events as well.
            Call("OnGUI");
            Resume(w => w is WaitForEndOfFrame);
            GameTime += Time.deltaTime;
            foreach (var d in doomed.Where(d => d.at <= GameTime).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.target);
            }
            Input.EndFrame();
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                Load(level as string ?? scenes.First(s => s.Value.index == (int)level).Key);
            }
        }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g && g.activeInHierarchy);

        static IEnumerable<Behaviour> Running() => Active().ToList()
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awake);

        static void Call(string method)
        {
            foreach (Behaviour b in Running().Where(b => b.started).ToList())
                if (b && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, method);
        }

        /// <summary>Awake, then OnEnable, for each component that has newly become active.</summary>
        internal static void Activate(GameObject g)
        {
            if (building || !objects.Contains(g) || !g.activeInHierarchy) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => !b.awake).ToList())
            {
                b.awake = true;
                Invoke(b, "Awake");
                if (b.enabled) Invoke(b, "OnEnable");
            }
            foreach (Transform child in g.transform.children.ToList()) Activate(child.gameObject);
        }

        /// <summary>
        /// Calls a method with no arguments by name, public or not; a returned routine runs as a coroutine. An
        /// error is printed as one line and the frame goes on, as the engine logs it.
        /// </summary>
        internal static void Invoke(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = null;
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                // A routine is started for whatever method returned it; Unity accepts this for
                // Start but not for Update.
                if (m.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            routines.Remove(co);
            if (!co.routine.MoveNext()) return;
            co.waitingFor = co.routine.Current;
            co.frame = frame;
            routines.Add(co);
        }

        static void Resume(Func<object, bool> waitingFor)
        {
            foreach (Coroutine co in routines.Where(c => waitingFor(c.waitingFor)).ToList())
            {
                if (!co.owner) { routines.Remove(co); continue; }
                // A coroutine of an inactive object waits and carries on once the object is active
                // again; Unity stops such coroutines for good.
                if (!co.owner.gameObject.activeInHierarchy || (co.waitingFor == null && co.frame == frame)) continue;
                Step(co);
            }
        }

        internal static void QueueDestroy(Object target, float seconds) => doomed.Add((target, GameTime + seconds));

        internal static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (target is Component c)
            {
                // No OnDisable is sent before OnDestroy, where Unity sends one to an enabled
                // component of an active object.
                if (c is Behaviour b && b.awake) Invoke(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        /// <summary>Copies a GameObject with its components and children; references to its own parts point at the copy's parts.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try { copy = CloneTree(source, null, map); }
            finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                        else if (v is Object[] array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                        {
                            var mappedArray = (Object[])array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] != null && map.TryGetValue(array[i], out Object m)) mappedArray[i] = m;
                            f.SetValue(c, mappedArray);
                        }
                    }
            Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = g;
            if (source.transform is RectTransform rect) g.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
            map[source.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            g.SetActive(source.activeSelf);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // Every field is copied as it stands, so the clone shares with the original any
                // list, and any array not of engine objects; Unity copies only serialized fields
                // and gives the clone its own collections.
                var copy = (Component)c.ShallowCopy();
                copy.gameObject = g;
                if (copy is Behaviour b) b.awake = b.started = false;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }
    }
}
