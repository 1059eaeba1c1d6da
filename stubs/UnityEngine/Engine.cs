// Stand-in for the Unity player loop: the host (the example or a test) registers scenes and prefabs
// and pumps frames with Frame(dt). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> behaviours = new List<Component>();
        static readonly List<Component> awaitingStart = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(ReferenceEqualityComparer.Instance);
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, bool>> levelsToLoad = new List<KeyValuePair<string, bool>>();
        static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static List<Component> building;
        static bool buildingAsset;
        static bool inFrame, inEndOfFrame;

        /// <summary>Frames run so far.</summary>
        internal static int frameCount { get; private set; }

        /// <summary>The names of the scenes loaded so far, in order.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();

        /// <summary>Registers the builder of a scene, called by Application.LoadLevel*.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Registers a prefab under its Resources path. It stays an asset until instantiated.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> build)
        {
            bool outerAsset = buildingAsset;
            buildingAsset = true;
            try { return prefabs[path] = build(); }
            finally { buildingAsset = outerAsset; }
        }

        internal static GameObject Prefab(string path) { return prefabs.TryGetValue(path, out var go) ? go : null; }

        /// <summary>Builds objects as a scene load does: Awake and OnEnable run once all are made and wired.</summary>
        public static void Build(Action build)
        {
            var outer = building;
            building = new List<Component>();
            var made = building;
            try { build(); }
            finally { building = outer; }
            WakeUp(made);
        }

        /// <summary>Holds the left mouse button (a touch) down for the next frame.</summary>
        public static void Tap() { Input.tapPending = true; }

        /// <summary>Runs one frame of dt seconds of game time (scaled by Time.timeScale).</summary>
        public static void Frame(float dt = 1f / 30f)
        {
            frameCount++;
            inFrame = true;
            Input.mouseDown = Input.tapPending;
            Input.tapPending = false;
            Time.realDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            try
            {
                // A frame runs Start, Update, due coroutines, async loads, Start again,
                // end-of-frame coroutines, destroys and level loads; LateUpdate, FixedUpdate and
                // OnGUI are never called, unlike Unity's player loop.
                RunStarts();
                foreach (var b in behaviours.ToList())
                    if (Runs(b)) Call(b, "Update", null, false);
                foreach (var co in coroutines.ToList())
                    if (!co.finished && co.endOfFrame < 0 && (co.resumeTime >= 0 ? Time.time + 1e-4f >= co.resumeTime : frameCount >= co.resumeFrame))
                        Step(co);
                foreach (var op in asyncLoads.ToList()) Progress(op);
                RunStarts();
                inEndOfFrame = true;
                foreach (var co in coroutines.ToList())
                    if (!co.finished && co.endOfFrame >= 0 && co.endOfFrame <= frameCount)
                        Step(co);
                inEndOfFrame = false;
                while (toDestroy.Count > 0)
                {
                    var o = toDestroy[0];
                    toDestroy.RemoveAt(0);
                    DestroyNow(o);
                }
                foreach (var load in levelsToLoad.ToList())
                {
                    levelsToLoad.Remove(load);
                    LoadLevel(load.Key, load.Value);
                }
            }
            finally
            {
                inFrame = inEndOfFrame = false;
                Input.mouseDown = false;
            }
        }

        /// <summary>Runs frames until seconds of game time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0; n--) Frame(dt);
        }

        /// <summary>Ends the program's run: every live behaviour gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (var c in LiveComponents().OfType<MonoBehaviour>().ToList()) Call(c, "OnApplicationQuit", null, false);
        }

        /// <summary>Forgets every object, scene, prefab, saved pref and clock, for a fresh test.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Concat(prefabs.Values.SelectMany(Subtree)).ToList())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); awaitingStart.Clear(); awoken.Clear(); coroutines.Clear();
            toDestroy.Clear(); levelsToLoad.Clear(); asyncLoads.Clear(); scenes.Clear(); prefabs.Clear();
            LoadedScenes.Clear();
            building = null;
            frameCount = 0;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.mouseDown = Input.tapPending = false;
            PlayerPrefs.values.Clear();
            AudioSource.played.Clear();
            iPhoneUtils.played.Clear();
            Store.Requests.Clear();
            Store.AnswerPaidForTest(false);
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            go.isAsset = buildingAsset;
            if (!buildingAsset) objects.Add(go);
        }

        /// <summary>The scene's objects: destroying one takes it out of the list.</summary>
        internal static IEnumerable<GameObject> LiveObjects() { return objects; }

        internal static IEnumerable<Component> LiveComponents() { return objects.SelectMany(g => g.components); }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static bool Matches(GameObject go, string path)
        {
            var parts = path.Trim('/').Split('/');
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != parts[i]) return false;
            return !path.StartsWith("/") || t == null;
        }

        internal static void Added(Component c)
        {
            if (c.isAsset) return;
            if (c is Behaviour) { behaviours.Add(c); awaitingStart.Add(c); }
            if (building != null) building.Add(c);
            else WakeUp(new List<Component> { c });
        }

        static bool Runs(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static void WakeUp(List<Component> made)
        {
            foreach (var c in made)
                if (!c.destroyed && c.gameObject.activeInHierarchy && awoken.Add(c))
                {
                    Call(c, "Awake", null, false);
                    if (Runs(c)) Call(c, "OnEnable", null, false);
                }
        }

        static void RunStarts()
        {
            foreach (var c in awaitingStart.ToList())
                if (awoken.Contains(c) && Runs(c) && awaitingStart.Remove(c))
                    Call(c, "Start", null, false);
        }

        internal static void ActivationChanged(List<GameObject> tree, List<bool> before)
        {
            if (tree[0].isAsset) return;
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (var c in tree[i].components.OfType<Behaviour>().ToList())
                {
                    if (building != null && building.Contains(c)) continue;
                    if (now && awoken.Add(c)) Call(c, "Awake", null, false);
                    if (!c.enabled || c.destroyed || !awoken.Contains(c)) continue;
                    if (now) Call(c, "OnEnable", null, false);
                    else { StopCoroutines(c as MonoBehaviour, null); Call(c, "OnDisable", null, false); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.isAsset || !b.gameObject.activeInHierarchy || !awoken.Contains(b)) return;
            Call(b, b.enabled ? "OnEnable" : "OnDisable", null, false);
        }

        // ---- messages ----

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>The most derived method of that name with at most one parameter, of any access.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = found;
        }

        /// <summary>Calls a message on a component by name; a coroutine it returns is started.</summary>
        internal static bool Call(Component c, string name, object arg, bool withArg)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            var parameters = m.GetParameters();
            if (withArg && arg != null && parameters.Length == 1 && !parameters[0].ParameterType.IsInstanceOfType(arg))
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": it does not take a " + arg.GetType().Name);
                return true;
            }
            var args = parameters.Length == 0 ? null : new[] { withArg ? arg : null };
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            return true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            if (owner.isAsset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch { Finish(co); throw; }
            if (!more) { Finish(co); return; }
            co.resumeTime = -1;
            co.endOfFrame = -1;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.resumeTime = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: co.endOfFrame = inFrame && !inEndOfFrame ? frameCount : frameCount + 1; break;
                // Any other yielded value resumes the routine on the next frame, and that includes
                // a Coroutine returned by StartCoroutine; Unity instead waits for that coroutine
                // to finish.
                default: co.resumeFrame = frameCount + 1; break;
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines.ToList())
                if (co.owner == (object)owner && (name == null || co.methodName == name)) Finish(co);
        }

        // ---- destroying ----

        internal static void DestroyLater(Object o)
        {
            if (!ReferenceEquals(o, null) && !toDestroy.Any(x => ReferenceEquals(x, o))) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                var tree = Subtree(go).ToList();
                foreach (var g in tree)
                    foreach (var c in g.components.ToList()) RemoveComponent(c);
                go.transform.parentValue?.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    objects.Remove(g);
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (o is Component c)
            {
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c is Behaviour b && !c.isAsset && b.enabled && c.gameObject.activeInHierarchy && awoken.Contains(c))
            {
                StopCoroutines(c as MonoBehaviour, null);
                Call(c, "OnDisable", null, false);
            }
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            behaviours.Remove(c);
            awaitingStart.Remove(c);
            awoken.Remove(c);
        }

        // ---- scenes ----

        internal static void QueueLevel(string name, bool additive) { levelsToLoad.Add(new KeyValuePair<string, bool>(name, additive)); }

        internal static AsyncOperation QueueAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name };
            asyncLoads.Add(op);
            return op;
        }

        static void Progress(AsyncOperation op)
        {
            // Progress follows a fixed schedule of 0.3 a frame, capped at 0.9, and the next frame
            // loads the whole scene at once, unlike Unity, where progress follows the real
            // loading.
            if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
            asyncLoads.Remove(op);
            LoadLevel(op.sceneName, false);
            op.progress = 1f;
            op.isDone = true;
        }

        static void LoadLevel(string name, bool additive)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
                foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                    DestroyNow(go);
            LoadedScenes.Add(name);
            Build(build);
        }

        // ---- instantiating ----

        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            var outer = building;
            building = made;
            bool outerAsset = buildingAsset;
            buildingAsset = false;
            GameObject copy;
            try { copy = CopyTree(source, null, map); }
            finally { building = outer; buildingAsset = outerAsset; }
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (outer != null) outer.AddRange(made);
            else WakeUp(made);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parentValue = parent;
            parent?.children.Add(go.transform);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                map[c] = copy;
                Added(copy);
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) l.Add(Remap(item, map));
                    return l;
                default: return value;
            }
        }
    }
}
