// Engine stand-in (UnityEngine): objects, components, the life cycle, coroutines, Instantiate and scene loading.
// Not Unity: a plain re-creation of the behaviour the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0f);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, isAsset, kept;

        /// <summary>
        /// Any string can be set as a tag here, and CompareTag only compares the strings. Unity
        /// throws when a tag that is not defined in the project's tag list is set or compared.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            isAsset = Engine.assetDepth > 0;
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform r) return r;
                var rt = new RectTransform();
                rt.gameObject = this;
                rt.CopyPose(transform);
                transform.ReplaceWith(rt);
                components[components.IndexOf(transform)] = rt;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b) Engine.RefreshOne(b);
            return c;
        }
        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject go in Engine.Tree(this))
                if (includeInactive || go == this || go.activeInHierarchy)
                {
                    T t = go.GetComponent<T>();
                    if (t != null) return t;
                }
            return default;
        }

        /// <summary>
        /// The options argument is ignored, and nothing is logged when no script has the method.
        /// Unity logs an error under RequireReceiver when a message finds no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Engine.Send(b, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject go in Engine.Live())
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    {
                        Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
                        if (parts.Length == 1) return go;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in Engine.Live())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get => gameObjectRef; internal set => gameObjectRef = value; }
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public bool CompareTag(string t) => gameObjectRef.tag == t;
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledFlag = true;
        [NonSerialized] internal bool awoken, isOn, started;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; if (gameObject != null) Engine.RefreshOne(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal double until;
        internal int lastFrame;
        internal bool done;
    }

    // The engine's state and frame loop; Host drives it.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> toDestroy = new List<(Object, double)>();
        internal static int deferDepth, assetDepth, frame;
        internal static double time, fixedTime, nextFixed, realtime;
        internal static int pendingScene = -1, loadedScene = -1;
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed && !objects[i].isAsset) yield return objects[i];
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 2 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methodCache[(type, name)] = found;
            return found;
        }

        // Calls a message by name; arguments are matched to the method's parameter count.
        internal static bool Send(Behaviour b, string name, object arg = null, bool userMessage = false, object arg2 = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            int n = m.GetParameters().Length;
            object[] args = n == 0 ? null : n == 1 ? new[] { arg } : new[] { arg, arg2 };
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { LogException(ex); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            Host.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + (Environment.GetEnvironmentVariable("GAME_TRACE") != null ? "\n" + e.StackTrace : ""));
            Host.Errors.Add(e.ToString());
        }

        // ---- life cycle ----
        internal static void Refresh(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) RefreshOne(b);
        }

        internal static void RefreshOne(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (b.destroyed || go == null || go.isAsset) return;
            bool active = go.activeInHierarchy;
            if (b.isOn && (!active || !b.enabled)) { b.isOn = false; Send(b, "OnDisable"); }
            if (!active)
            {
                if (b is MonoBehaviour mb) StopCoroutines(mb);
                return;
            }
            if (deferDepth > 0) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (!b.isOn && b.enabled && !b.destroyed && go.activeInHierarchy) { b.isOn = true; Send(b, "OnEnable"); }
        }

        internal static void AwakePass()
        {
            foreach (Behaviour b in behaviours.ToArray()) RefreshOne(b);
        }

        static void StartPass()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.isOn && !b.destroyed) EnsureStarted(b);
        }

        static void EnsureStarted(Behaviour b)
        {
            if (b.started) return;
            b.started = true;
            Send(b, "Start");
        }

        static void RunPhase(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.isOn || b.destroyed) continue;
                if (FindMethod(b.GetType(), name) == null) continue;
                EnsureStarted(b);
                if (b.isOn && !b.destroyed) Send(b, name);
            }
        }

        // Engine-raised messages (OnAnimatorIK, OnRenderImage) go to the scripts on the object of each enabled T.
        static void SendToAll<T>(string message, Func<object> arg, Func<object> arg2 = null) where T : Behaviour
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is T && b.isOn && !b.destroyed)
                    foreach (Component c in b.gameObject.components.ToArray())
                        if (c is MonoBehaviour mb && mb.isOn && FindMethod(mb.GetType(), message) != null)
                            Send(mb, message, arg(), false, arg2?.Invoke());
        }

        internal static void Frame()
        {
            frame++;
            // Each frame advances time by exactly 1/60 s, so deltaTime is always that value times
            // Time.timeScale. In Unity the frame length is measured and varies.
            const double dt = 1.0 / 60.0;
            realtime += dt;
            double scaled = dt * Time.timeScale;
            time += scaled;
            Time.deltaTime = (float)scaled;
            Time.unscaledDeltaTime = (float)dt;

            StartPass();

            while (Time.fixedDeltaTime > 0 && nextFixed <= time + 1e-6)
            {
                fixedTime = nextFixed;
                nextFixed += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunPhase("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = (float)scaled;
            }

            Host.RunInputHandlers();
            RunPhase("Update");
            RunCoroutines();
            SendToAll<Animator>("OnAnimatorIK", () => 0);
            RunPhase("LateUpdate");
            // Nothing is drawn here, so each receiver gets two new, blank textures every frame
            // rather than the camera's rendered image.
            SendToAll<Camera>("OnRenderImage", () => new RenderTexture(Screen.width, Screen.height, 24), () => new RenderTexture(Screen.width, Screen.height, 24));
            EndOfFrame();
        }

        static void DestroyDue()
        {
            foreach (var (obj, due) in toDestroy.ToArray())
                if (due <= time + 1e-6) { toDestroy.Remove((obj, due)); DestroyNow(obj); }
        }

        internal static void EndOfFrame()
        {
            DestroyDue();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            PlayerPrefs.Flush();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " is not registered"); return; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset && !go.kept && go.transform.parent == null) DestroyNow(go);
            toDestroy.RemoveAll(d => d.obj.destroyed);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            loadedScene = index;
            Physics.Clear();
            deferDepth++;
            try { scenes[index].build(); }
            catch (Exception e) { LogException(e); }
            finally { deferDepth--; }
            AwakePass();
            DestroyDue(); // what the new scene's Awake destroyed goes at the end of the loading frame, before any Start
            StartPass(); // a loaded scene has run Start before any input reaches it
        }

        // ---- destruction ----
        internal static void DestroyLater(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            toDestroy.Add((obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                GameObject[] tree = Tree(go).ToArray();
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b && b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                        if (c is MonoBehaviour mb) StopCoroutines(mb);
                    }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy a Transform");
            else if (obj is Component comp)
            {
                if (comp is Behaviour b)
                {
                    if (b.isOn) { b.isOn = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            do
            {
                try
                {
                    if (!c.routine.MoveNext()) { Finish(c); return; }
                }
                catch (Exception e) { Finish(c); LogException(e); return; }
                object w = c.routine.Current;
                if (w is WaitForSeconds ws) c.until = time + ws.seconds;
                if (w is IEnumerator nested) w = StartCoroutine(c.owner, nested);
                c.waitFor = w;
            } while (c.waitFor is Coroutine k && k.done);
        }

        // A coroutine waiting for this one goes on in the same frame.
        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine w in coroutines.ToArray())
                if (!w.done && w.waitFor == c && w.lastFrame != frame) Advance(w);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return time + 1e-6 >= c.until;
                case Coroutine other: return other.done;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.lastFrame == frame || !Ready(c)) continue;
                Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return CloneAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            deferDepth++;
            try
            {
                copy = CloneTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            }
            finally { deferDepth--; }
            Host.CopyWiring(map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = src.transform.position;
            copy.transform.rotation = src.transform.rotation;
            if (parent != null) copy.transform.SetParent(parent, worldStays && !hasPose ? true : false);
            if (hasPose) { copy.transform.position = pos; copy.transform.rotation = rot; }
            if (deferDepth == 0 && !copy.isAsset) Refresh(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, original.GetType(), null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyPose(src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.AttachTo(go.transform);
            }
            return go;
        }

        static readonly HashSet<Type> bookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(object) };

        // Copies the fields Unity would serialize.
        internal static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && !bookkeeping.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object v = CloneValue(f.GetValue(from), map, 0);
                    f.SetValue(to, v == null && f.FieldType == typeof(string) ? "" : v); // a serialized string is never null
                }
        }

        // The fields Unity would serialize: public or [SerializeField]; not static, readonly or [NonSerialized].
        static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
            && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && Serializable(f.FieldType);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or list whose elements are themselves arrays or lists is copied here. Unity
            // does not serialize nested arrays or lists.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // Any struct counts as serializable here. Unity copies a user-defined struct only if
            // it is marked [Serializable].
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out object m) ? m : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) nl.Add(CloneValue(item, map, depth));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType || depth > 8) return v;
            object copy = Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // ---- reset ----
        internal static void Clear()
        {
            // As at quitting: every object in play gets OnDisable and OnDestroy.
            foreach (GameObject go in objects.ToArray())
                if (!go.isAsset && go.transform.parent == null) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.Clear();
            toDestroy.Clear();
            Physics.Clear();
            deferDepth = assetDepth = frame = 0;
            time = fixedTime = nextFixed = realtime = 0;
            pendingScene = loadedScene = -1;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = 0f;
        }
    }
}
