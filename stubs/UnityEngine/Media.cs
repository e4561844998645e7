// Engine stand-in (UnityEngine): audio, animation, animator, renderers, materials, textures, camera, particles.
// Nothing is heard or drawn: these keep the state the scripts set and read (playing or not, clip times, bools,
// materials, textures, culling mask).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // ---- audio ----
    public sealed class AudioClip : Object
    {
        [SerializeField] float clipLength;
        public float length => clipLength;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, clipLength = (float)lengthSamples / frequency };
    }

    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        [NonSerialized] bool playing, paused;

        public bool isPlaying => playing && !paused && !AudioListener.pause;
        public void Play() { playing = true; paused = false; time = 0f; }
        public void Stop() { playing = false; paused = false; time = 0f; }
        public void Pause() => paused = true;
        /// <summary>
        /// The body is empty, so nothing plays and neither isPlaying nor time changes. Unity plays
        /// the clip on this source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }

        void Awake() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
        // A clip that doesn't loop ends after its length.
        void Update()
        {
            if (!isPlaying || clip == null || clip.length <= 0f) return;
            time += Time.unscaledDeltaTime * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    // ---- legacy animation ----
    public enum WrapMode { Default = 0, Loop = 2, ClampForever = 8 }
    public enum AnimationBlendMode { Blend }
    public enum PlayMode { StopSameLayer }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public float speed = 1f, weight = 1f, time;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public bool enabled;
        public int layer;
        public float length => clip != null ? clip.length : 0f;
        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        [SerializeField] List<string> clipNames = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states != null) return states;
                states = new Dictionary<string, AnimationState>();
                for (int i = 0; i < clips.Count; i++)
                    states[clipNames[i]] = new AnimationState { clip = clips[i], wrapMode = clips[i].wrapMode };
                return states;
            }
        }

        public AnimationState this[string name] => States.TryGetValue(name, out AnimationState s) ? s : null;
        public void AddClip(AnimationClip c, string newName)
        {
            clips.Add(c);
            clipNames.Add(newName);
            States[newName] = new AnimationState { clip = c, wrapMode = c.wrapMode };
            if (clip == null) clip = c;
        }
        public bool isPlaying => States.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;

        public bool Play() => clip != null && Play(clipNames[clips.IndexOf(clip)]);
        public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            foreach (AnimationState o in States.Values) if (o != s && o.layer == s.layer) o.enabled = false;
            if (!s.enabled) s.time = s.speed < 0 && s.time <= 0f ? s.length : s.time;
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// The switch is instant and fadeLength is ignored. Unity blends the named clip in and
        /// fades the others on its layer out over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(name, mode);

        void Awake() { if (playAutomatically && clip != null) Play(); }

        // Clip times run by speed in scaled time; a clip that neither loops nor clamps stops at its end.
        void Update()
        {
            foreach (AnimationState s in States.Values)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (s.time <= s.length && s.time >= 0f) continue;
                if (mode == WrapMode.Loop) s.time = s.length > 0f ? ((s.time % s.length) + s.length) % s.length : 0f;
                else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
                else { s.enabled = false; s.time = 0f; }
            }
        }
    }

    // ---- animator ----
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, (Vector3 pos, float weight)> ik = new Dictionary<AvatarIKGoal, (Vector3, float)>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        /// <summary>
        /// The body is empty, so nothing changes. Unity switches the animator into playback mode
        /// for its recorded frames.
        /// </summary>
        public void StartPlayback() { }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ik[goal] = (goalPosition, GetIKPositionWeight(goal));
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ik.TryGetValue(goal, out var v) ? v.pos : Vector3.zero;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ik[goal] = (GetIKPosition(goal), value);
        public float GetIKPositionWeight(AvatarIKGoal goal) => ik.TryGetValue(goal, out var v) ? v.weight : 0f;
    }

    // ---- rendering ----
    public sealed class Shader : Object
    {
        /// <summary>
        /// This always returns a new Shader carrying the given name. Unity returns null when no
        /// shader by that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        [SerializeField] Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            textures = new Dictionary<string, Texture>(source.textures);
        }
        public void SetTexture(string propertyName, Texture texture)
        {
            if (propertyName == "_MainTex") mainTexture = texture;
            else textures[propertyName] = texture;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;

        // Like Unity, reading .material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        [SerializeField] internal int w = 2, h = 2;
        public virtual int width => w;
        public virtual int height => h;
    }

    public sealed class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { w = width; h = height; }
        public bool LoadImage(byte[] data)
        {
            if (!WWW.ImageSize(data, out int iw, out int ih)) return false;
            w = iw; h = ih;
            return true;
        }
    }

    public sealed class RenderTexture : Texture
    {
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "" };
    }

    public static class Graphics
    {
        /// <summary>
        /// The body is empty, so dest keeps whatever it held. Unity renders source into dest
        /// through the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    // Screen mapping: the camera looks along its forward; a world point maps to the screen centre plus its
    // offset from the camera, at Screen.height / (2 * orthographicSize) pixels per unit.
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        float PixelsPerUnit => Screen.height / (2f * orthographicSize);
        /// <summary>
        /// The mapping is always orthographic. A Unity camera is perspective by default, and there
        /// points farther away crowd toward the screen centre instead of keeping a fixed
        /// pixels-per-unit scale.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var local = new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit, (s.y - Screen.height / 2f) / PixelsPerUnit, s.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class ParticleSystem : Component { }
}
