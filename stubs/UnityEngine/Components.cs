// Engine stand-in (not Unity): built-in components (renderers, camera, animation, audio, particles, light, colliders) that render and play nothing; an animation or animator sends its clip's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Settings of built-in components live as plain properties. Cameras enter a static list as
    /// they are built and drop out once destroyed, and Camera.main and Camera.current search that
    /// list. An Animation keeps named states, makes one for any unknown name on a placeholder
    /// object, and its Play(string) hands that state's clip to EngineLoop.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class Renderer : Component
    {
        Material shared;
        Material instance;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Visibility here is only enabled plus active in hierarchy; in Unity, isVisible is true
        /// only while some camera renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
        public Material material
        {
            get
            {
                if (instance == null && shared != null) { instance = new Material(shared); instance.name = shared.name + " (Instance)"; }
                else if (instance == null) instance = shared = new Material(Shader.Find("Standard"));
                return instance;
            }
            set { shared = instance = value; }
        }
        /// <summary>
        /// Only the first material is kept and returned, unlike Unity, where a renderer holds all
        /// of its materials.
        /// </summary>
        public Material[] sharedMaterials { get { return shared == null ? new Material[0] : new[] { shared }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m;
        public Mesh sharedMesh { get { return m; } set { m = value; } }
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public bool isPaused { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; isPaused = false; if (withChildren) foreach (var p in Children()) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.Stop(false); }
        public void Pause() { Pause(true); }
        /// <summary>
        /// withChildren is ignored and only this system pauses, unlike Unity, which pauses the
        /// children as well.
        /// </summary>
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// IsAlive only mirrors Play and Stop here; in Unity it stays true until emitted particles
        /// have died out.
        /// </summary>
        public bool IsAlive() { return playing; }
        public bool IsAlive(bool withChildren) { return playing; }
        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public int cullingMask { get; set; } = -1;
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();
        public Camera() { s_all.Add(this); }
        static IEnumerable<Camera> Live { get { s_all.RemoveAll(c => c.destroyed); return s_all.Where(c => c.isActiveAndEnabled); } }
        public static Camera main { get { return Live.FirstOrDefault(c => c.tag == "MainCamera"); } }
        /// <summary>
        /// Gives the first active, enabled camera, unlike Unity, where current is the camera now
        /// rendering.
        /// </summary>
        public static Camera current { get { return Live.FirstOrDefault(); } }

        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
        /// <summary>
        /// The setter ignores its value, unlike Unity, where setting aspect overrides the ratio
        /// until ResetAspect.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool useOcclusionCulling { get; set; } = true;
        public bool hdr { get; set; }
        public void Render() { }
        public void ResetAspect() { }

        // Screen space maps onto world space by the camera's position only.
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + new Vector3(p.x - pixelWidth / 2f, p.y - pixelHeight / 2f, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { var d = p - transform.position; return new Vector3(d.x + pixelWidth / 2f, d.y + pixelHeight / 2f, d.z); }
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get; set; } = 1f;
        public float length { get { return clip != null ? clip.length : 0f; } }
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        /// <summary>
        /// Always false, even after Play(string), unlike Unity.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }

        AnimationState State(string name)
        {
            var s = states.FirstOrDefault(x => x.name == name);
            if (s == null && gameObject != null && gameObject.placeholder) { AddClip(new AnimationClip { name = name }, name); s = states.Last(); }
            return s;
        }
        public AnimationState this[string name] { get { return State(name); } }
        public AnimationClip GetClip(string name) { var s = State(name); return s == null ? null : s.clip; }
        public int GetClipCount() { return states.Count; }
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
        }
        /// <summary>
        /// Plays nothing and reports success, unlike Unity, which plays the default clip.
        /// </summary>
        public bool Play() { return true; }
        // A clip's events are sent to the object as its play reaches their times.
        public bool Play(string animation) { var s = State(animation); EngineLoop.PlayClip(this, s == null ? null : s.clip); return true; }
        public void Stop() { EngineLoop.StopClip(this, null); }
        public void Stop(string name) { var c = GetClip(name); if (c != null) EngineLoop.StopClip(this, c); }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
    }

    public struct AnimatorStateInfo
    {
        public float length, normalizedTime;
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: the clip of its default state (a placeholder's), played as it starts.</summary>
        internal AnimationClip clip;
        /// <summary>
        /// Every layer reports a finished state (normalizedTime 1, length 0), unlike Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = 1f }; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Play(int stateNameHash) { }
        public void Play(int stateNameHash, int layer) { }
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Play(ulong delay) { }
        public void Stop() { }
        public void Pause() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }
}
