// Engine stand-in (UnityEngine.Host): the host-facing side of the engine stand-in, not a Unity API.
// The host registers scene builders and prefabs, wires buttons, runs frames and plays input as a player does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static TextWriter Out = Console.Out;
        public static List<string> Errors = new List<string>();
        public static Dictionary<string, string> HostRedirects = new Dictionary<string, string>();

        static readonly Dictionary<GameObject, (Action click, Action down, Action up)> wiring =
            new Dictionary<GameObject, (Action, Action, Action)>(ReferenceEqualityComparer.Instance);
        static GameObject downTarget, upTarget;

        // ---- scenes, prefabs, wiring ----
        public static void RegisterScene(string name, Action build) => Engine.scenes.Add((name, build));

        public static GameObject Asset(Func<GameObject> build)
        {
            Engine.assetDepth++;
            try { return build(); }
            finally { Engine.assetDepth--; }
        }

        public static void Wire(GameObject go, Action onClick, Action onDown = null, Action onUp = null) =>
            wiring[go] = (onClick, onDown, onUp);

        // A clone of a wired object is wired too; handlers whose target (or captured variables) point
        // inside the original are pointed at the clone's objects.
        internal static void CopyWiring(Dictionary<object, object> map)
        {
            foreach (var pair in map.ToArray())
                if (pair.Key is GameObject from && wiring.TryGetValue(from, out var w))
                    wiring[(GameObject)pair.Value] = (Remap(w.click, map), Remap(w.down, map), Remap(w.up, map));
        }

        static Action Remap(Action a, Dictionary<object, object> map)
        {
            if (a == null || a.Target == null) return a;
            object target = a.Target;
            if (target is Object o) target = map.TryGetValue(o, out object m) ? m : o;
            else
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(target) is Object fo && map.TryGetValue(fo, out object fm)) f.SetValue(copy, fm);
                target = copy;
            }
            return (Action)Delegate.CreateDelegate(typeof(Action), target, a.Method);
        }

        // ---- running ----
        public static void Reset(string persistentDataPath, string streamingAssetsPath)
        {
            Engine.Clear();
            PlayerPrefs.Flush(); // saved on quitting, as Unity does
            Input.Clear();
            foreach (GameObject go in wiring.Keys.ToArray()) if (go.destroyed) wiring.Remove(go);
            downTarget = upTarget = null;
            Screen.width = 1024;
            Screen.height = 768;
            AudioListener.pause = false;
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
            Errors.Clear();
        }

        public static void Start()
        {
            Engine.LoadScene(0);
            Step();
        }

        public static void Step()
        {
            Engine.Frame();
            if (Input.buttonDown)
            {
                Input.buttonDown = false;
                Input.touchList = Input.touchList.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
            }
            if (Input.buttonUp)
            {
                Input.buttonUp = false;
                Input.touchList = new Touch[0];
            }
            // A key given to Key counts as down only for the one Step that follows, so
            // Input.GetAxis sees it for a single frame, whereas Unity's axis follows keys while
            // they are held and eases in and out.
            Input.keysDown.Clear();
        }

        public static void Wait(float seconds)
        {
            // Wait turns seconds into frames at a fixed 60 per second, so 0.5 seconds gives 30
            // Steps, whereas in Unity the number of frames in a span of time follows the real
            // frame rate.
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames; i++) Step();
        }

        // Called by the frame loop before Update: what Unity's event system does for wired objects.
        internal static void RunInputHandlers()
        {
            GameObject down = downTarget, up = upTarget;
            downTarget = upTarget = null;
            if (down != null && wiring.TryGetValue(down, out var d)) Call(d.down);
            if (up != null && wiring.TryGetValue(up, out var u) && !up.destroyed)
            {
                Call(u.up);
                if (up.activeInHierarchy) Call(u.click);
            }
        }

        static void Call(Action a)
        {
            try { a?.Invoke(); }
            catch (Exception e) { Engine.LogException(e); }
        }

        // ---- input ----
        static void TouchAt(Vector2 p, TouchPhase phase, Vector2 delta)
        {
            Input.mouse = new Vector3(p.x, p.y, 0f);
            Input.touchList = new[] { new Touch { position = p, deltaPosition = delta, phase = phase } };
            if (phase == TouchPhase.Began) Input.buttonDown = true;
            if (phase == TouchPhase.Ended) Input.buttonUp = true;
        }

        static bool Touchable(string name, string command, out GameObject go, out Vector2 point)
        {
            go = Find(name);
            point = default;
            if (go == null || !go.activeInHierarchy || !ScreenPoint(go, out point) || !OnScreen(point) || !TakesTouch(go))
            {
                Out.WriteLine(command + ": " + name + " is not on screen");
                return false;
            }
            return true;
        }

        public static void Tap(string name)
        {
            if (!Touchable(name, "tap", out GameObject go, out Vector2 p)) return;
            TouchAt(p, TouchPhase.Began, Vector2.zero);
            downTarget = go;
            Step();
            TouchAt(p, TouchPhase.Ended, Vector2.zero);
            upTarget = go;
            Step();
        }

        public static void Press(string name)
        {
            if (!Touchable(name, "press", out GameObject go, out Vector2 p)) return;
            TouchAt(p, TouchPhase.Began, Vector2.zero);
            downTarget = go;
            Step();
        }

        public static void Release(string name)
        {
            GameObject go = Find(name);
            Vector2 p = go != null && ScreenPoint(go, out Vector2 sp) ? sp : (Vector2)Input.mouse;
            TouchAt(p, TouchPhase.Ended, Vector2.zero);
            upTarget = go;
            Step();
        }

        public static void Swipe(float dx)
        {
            const int moves = 6;
            var p = new Vector2((Screen.width - dx) / 2f, Screen.height / 2f); // centred on the screen
            TouchAt(p, TouchPhase.Began, Vector2.zero);
            Step();
            for (int i = 0; i < moves; i++)
            {
                p.x += dx / moves;
                TouchAt(p, TouchPhase.Moved, new Vector2(dx / moves, 0f));
                Step();
            }
            TouchAt(p, TouchPhase.Ended, Vector2.zero);
            Step();
        }

        public static void Key(string key)
        {
            Input.keysDown.Add(key.ToLowerInvariant());
            Step();
        }

        public static void Tilt(float x) => Input.accel = new Vector3(x, Input.accel.y, Input.accel.z);

        // A Slider's value, an object's active box ("Object.active"), or an inspector field (or property) given as "Object.Component.field".
        public static void Set(string name, string value)
        {
            Slider slider = Find(name)?.GetComponent<Slider>();
            if (slider != null) { slider.value = float.Parse(value, CultureInfo.InvariantCulture); return; }
            string[] parts = name.Split('.');
            if (parts.Length == 2 && parts[1] == "active" && Find(parts[0]) is GameObject obj) { obj.SetActive(bool.Parse(value)); return; }
            if (parts.Length >= 3)
            {
                GameObject go = Find(string.Join(".", parts.Take(parts.Length - 2)));
                Component c = go?.GetComponent(parts[parts.Length - 2]);
                string member = parts[parts.Length - 1];
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = c?.GetType().GetField(member, flags);
                PropertyInfo pr = f == null ? c?.GetType().GetProperty(member, flags) : null;
                Type type = f?.FieldType ?? pr?.PropertyType;
                if (type != null)
                {
                    object v = type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    if (f != null) f.SetValue(c, v); else pr.SetValue(c, v);
                    return;
                }
            }
            Out.WriteLine("set: no slider or field " + name);
        }

        // ---- looking ----
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in Engine.Live())
                if (go.name == name)
                {
                    if (go.activeInHierarchy) return go;
                    inactive ??= go;
                }
            return inactive;
        }

        static bool ScreenPoint(GameObject go, out Vector2 point)
        {
            point = default;
            // The RectTransform position is taken directly as a screen point, which in Unity holds
            // only for a canvas in Screen Space Overlay mode; a camera-space or world-space canvas
            // would need a camera projection.
            if (go.transform is RectTransform) { point = go.transform.position; return true; }
            Camera cam = Camera.main;
            if (cam == null) return false;
            point = cam.WorldToScreenPoint(go.transform.position);
            return true;
        }

        // A button whose own image is switched off takes no touch, as in Unity.
        static bool TakesTouch(GameObject go) => go.GetComponents<UnityEngine.UI.Graphic>().All(g => g.enabled || g is UnityEngine.UI.Text);

        static bool OnScreen(Vector2 p) => p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;

        public static string Show()
        {
            var lines = new List<(float y, float x, string line)>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy || !ScreenPoint(go, out Vector2 p) || !OnScreen(p)) continue;
                Vector3 s = go.transform.lossyScale;
                if (s.x == 0f || s.y == 0f) continue;
                foreach (Text t in go.GetComponents<Text>())
                    if (t.enabled && !string.IsNullOrEmpty(t.text))
                        lines.Add((p.y, p.x, "\"" + t.text.Replace("\r", "").Replace("\n", " ") + "\""));
                Slider slider = go.GetComponent<Slider>();
                if ((wiring.ContainsKey(go) || slider != null) && TakesTouch(go))
                    lines.Add((p.y, p.x, "[" + go.name + "]" + (slider != null ? " " + slider.value.ToString("0.###", CultureInfo.InvariantCulture) : "")));
            }
            var sb = new StringBuilder("scene " + Application.loadedLevelName);
            foreach (var l in lines.OrderBy(l => -Math.Round(l.y)).ThenBy(l => Math.Round(l.x)))
                sb.Append('\n').Append(l.line);
            return sb.ToString();
        }
    }
}
