// Engine stand-in (not Unity): built-in components (renderers, camera, animation, audio, particles, light, colliders) that render and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }

    public class Renderer : Component
    {
        Material shared;
        Material instance;
        public bool enabled { get; set; } = true;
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
        public Material[] sharedMaterials { get { return shared == null ? new Material[0] : new[] { shared }; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
    }
    public class LineRenderer : Renderer { public void SetPosition(int index, Vector3 position) { } public void SetVertexCount(int count) { } }
    public class TrailRenderer : Renderer { public float time { get; set; } }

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
        public float duration { get; set; } = 5f;
        public float time { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public int particleCount { get { return 0; } }
        public int maxParticles { get; set; } = 1000;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; isPaused = false; if (withChildren) foreach (var p in Children()) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.Stop(false); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Emit(int count) { }
        public bool IsAlive() { return playing; }
        public bool IsAlive(bool withChildren) { return playing; }
        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
    }
    public class ParticleSystemRenderer : Renderer { }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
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
        public static Camera current { get { return Live.FirstOrDefault(); } }
        public static Camera[] allCameras { get { return Live.ToArray(); } }
        public static int allCamerasCount { get { return Live.Count(); } }

        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool useOcclusionCulling { get; set; } = true;
        public bool hdr { get; set; }
        public void Render() { }
        public void ResetAspect() { }

        // Screen space maps onto world space by the camera's position only.
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + new Vector3(p.x - pixelWidth / 2f, p.y - pixelHeight / 2f, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { var d = p - transform.position; return new Vector3(d.x + pixelWidth / 2f, d.y + pixelHeight / 2f, d.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Math.Max(1, pixelWidth), p.y / Math.Max(1, pixelHeight), p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
        public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(ViewportToScreenPoint(p)); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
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
        public AnimationBlendMode blendMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimatorCullingMode cullingType { get; set; }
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
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }
        public bool Play() { return true; }
        public bool Play(PlayMode mode) { return true; }
        public bool Play(string animation) { return true; }
        public bool Play(string animation, PlayMode mode) { return true; }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { }
        public AnimationState PlayQueued(string animation) { return State(animation); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return State(animation); }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Stop() { }
        public void Stop(string name) { }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get { return new AnimationClip[0]; } } }
    public struct AnimatorStateInfo
    {
        public int fullPathHash, shortNameHash, nameHash, tagHash;
        public float normalizedTime, length, speed;
        public bool loop;
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash; }
        public bool IsTag(string tag) { return false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public bool isInitialized { get { return true; } }
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Play(int stateNameHash) { }
        public void Play(int stateNameHash, int layer) { }
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
        public void CrossFade(string stateName, float transitionDuration) { }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = 1f, speed = 1f }; }
        public void Rebind() { }
        public void Update(float deltaTime) { }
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
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Play(ulong delay) { }
        public void PlayDelayed(float delay) { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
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
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }
    public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }
    public class Rigidbody : Component { public bool isKinematic { get; set; } public bool useGravity { get; set; } = true; }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
