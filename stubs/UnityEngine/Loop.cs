// Engine stand-in (not Unity): the frame loop (messages, coroutines, invokes, clips, destroys) and its feed for the player and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float waitUntil;
        internal int waitFrame;
        internal bool done;
    }

    /// <summary>Stand-in only: drives frames for the player stand-in and tests, and feeds input.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        class InvokeEntry { public MonoBehaviour owner; public string name; public float time, rate; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        class Play { public Behaviour owner; public AnimationClip clip; public float time; public int fired; }
        static readonly List<Play> plays = new List<Play>();
        static string nextTextField;
        internal static readonly List<string> guiLabels = new List<string>();
        static float s_fixedAcc;

        public static bool QuitRequested { get; set; }
        public static GameObject[] Roots { get { return RootList().ToArray(); } }
        /// <summary>The texts of the IMGUI labels drawn in the last frame.</summary>
        public static string[] GuiLabels { get { return guiLabels.ToArray(); } }

        public static void SetDataPath(string path) { Application.s_dataPath = path; }
        public static void SetPersistentDataPath(string path) { Application.s_persistentDataPath = path; PlayerPrefs.Unload(); }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void SetNextTextField(string text) { nextTextField = text; }

        internal static string TakeTextField(string text)
        {
            if (nextTextField == null) return text;
            var t = nextTextField;
            nextTextField = null;
            return t;
        }

        public static void Reset()
        {
            foreach (var r in objects.Where(o => o.transform._parent == null).ToArray()) DestroyNow(r);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); invokes.Clear(); plays.Clear();
            nextTextField = null;
            s_fixedAcc = 0;
            Event.s_current = null;
            QuitRequested = false;
            Time.ResetAll();
            Input.ResetAll();
            Resources.cache.Clear();
        }

        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            var list = behaviours.ToArray();
            foreach (var b in list)
                if (!b.started && b.awoken && Live(b) && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            s_fixedAcc += Math.Min(deltaTime, Time.maximumDeltaTime);
            for (; s_fixedAcc >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; s_fixedAcc -= Time.fixedDeltaTime)
                foreach (var b in list) if (b.started && Live(b) && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            foreach (var b in list) if (b.started && Live(b) && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunPlays(deltaTime);
            RunCoroutines(false);
            foreach (var b in list) if (b.started && Live(b) && b.isActiveAndEnabled) Call(b, "LateUpdate");
            Event.s_current = Input.CurrentEvent();
            guiLabels.Clear();
            // Unity calls OnGUI several times per frame, once for Layout, once per input event and
            // once for Repaint, each with its own Event.current. Here it runs once per frame, with
            // the single event set just above.
            foreach (var b in behaviours.ToArray()) if (Live(b) && b.isActiveAndEnabled && b.awoken) Call(b, "OnGUI");
            RunCoroutines(true);
            ProcessDestroys();
        }

        internal static List<GameObject> RootList() { return objects.Where(o => !o.destroyed && !o.asset && o.transform._parent == null).ToList(); }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            var live = objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();
            if (type.IsAssignableFrom(typeof(GameObject))) return live.Cast<Object>();
            return live.SelectMany(o => o.comps).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();
        }

        static bool Live(Component c) { return !c.destroyed && c.go != null && !c.go.destroyed; }

        internal static void Register(Component c) { var b = c as MonoBehaviour; if (b != null) behaviours.Add(b); }

        // ---- activation and messages
        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) { if (!go.activeInHierarchy) return; Awaken(c); }
            foreach (var ch in go.transform.children.ToArray())
                if (ch.go.active && go.activeInHierarchy) Activate(ch.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
                var b = c as MonoBehaviour;
                if (b != null) StopCoroutines(b, x => true);
            }
            foreach (var ch in go.transform.children.ToArray()) if (ch.go.active) Deactivate(ch.go);
        }

        internal static void Awaken(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            var b = c as Behaviour;
            if (b != null && b.enabled && !c.enabledCalled && !c.destroyed && c.go.activeInHierarchy) { c.enabledCalled = true; Call(c, "OnEnable"); Started(b); }
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (on && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); Started(b); }
            else if (!on && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] r;
            if (byName.TryGetValue(name, out r)) return r;
            var l = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && !l.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
            l.Sort((a, b) => a.GetParameters().Length - b.GetParameters().Length);
            return byName[name] = l.ToArray();
        }

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            var ms = Methods(type, name);
            if (arg != null)
            {
                var one = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                    ?? ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsPrimitive && arg.GetType().IsPrimitive);
                if (one != null) return one;
            }
            return ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault(m => arg == null && !m.GetParameters()[0].ParameterType.IsValueType);
        }

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                var e = r as IEnumerator;
                var b = c as MonoBehaviour;
                if (e != null && b != null) StartCoroutine(b, e, null);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
            return null;
        }

        static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            var ms = Methods(c.GetType(), name);
            if (ms.Length > 0 && ms[0].GetParameters().Length == 0) Invoke(c, ms[0], null);
        }

        internal static bool SendTo(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (var c in go.comps.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                var m = FindMethod(c.GetType(), name, arg);
                if (m == null) continue;
                any = true;
                Invoke(c, m, arg);
            }
            return any;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.done) return;
                if (co.stack.Count == 0) { co.done = true; return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                var w = y as WaitForSeconds;
                if (w != null) co.waitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var y = co.wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.waitFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.waitUntil;
            if (y is WWW) return ((WWW)y).isDone;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is Coroutine) return ((Coroutine)y).done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Live(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner && which(co)) co.done = true;
        }

        // ---- invokes
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name)); }
        internal static bool IsInvoking(MonoBehaviour owner, string name) { return invokes.Any(i => i.owner == (object)owner && (name == null || i.name == name)); }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (!Live(i.owner)) { invokes.Remove(i); continue; }
                if (Time.time < i.time) continue;
                if (i.rate < 0) invokes.Remove(i); else i.time += Math.Max(i.rate, 0.001f);
                var m = FindMethod(i.owner.GetType(), i.name, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Invoke(i.owner, m, null);
            }
        }

        // ---- clips: an Animator starts its clip as it is enabled with its object active, an Animation
        // on Play; the clip's events go to the object as the play reaches their times.
        static void Started(Behaviour b) { var a = b as Animator; if (a != null) PlayClip(a, a.clip); }

        internal static void PlayClip(Behaviour owner, AnimationClip clip)
        {
            StopClip(owner, null);
            if (clip != null && clip.events.Length > 0) plays.Add(new Play { owner = owner, clip = clip });
        }

        internal static void StopClip(Behaviour owner, AnimationClip clip) { plays.RemoveAll(p => p.owner == (object)owner && (clip == null || p.clip == clip)); }

        static void RunPlays(float deltaTime)
        {
            foreach (var p in plays.ToArray())
            {
                if (!plays.Contains(p) || !Live(p.owner) || !p.owner.isActiveAndEnabled) { plays.Remove(p); continue; }
                p.time += deltaTime;
                while (plays.Contains(p) && p.fired < p.clip.events.Length && p.clip.events[p.fired].time <= p.time)
                    p.owner.gameObject.SendMessage(p.clip.events[p.fired++].functionName, SendMessageOptions.DontRequireReceiver);
                if (p.fired == p.clip.events.Length) plays.Remove(p);
            }
        }

        // ---- destruction
        internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        static void ProcessDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject) DestroyGameObject((GameObject)o);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component)
            {
                var c = (Component)o;
                if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                Kill(c);
            }
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject g)
        {
            if (g.activeInHierarchy) Deactivate(g);
            var tree = g.Tree(true).ToList();
            foreach (var x in tree) foreach (var c in x.comps.ToArray()) if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
            foreach (var x in tree)
            {
                foreach (var c in x.comps.ToArray()) Kill(c);
                x.destroyed = true;
                objects.Remove(x);
            }
            if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            var b = c as MonoBehaviour;
            if (b != null) { behaviours.Remove(b); StopCoroutines(b, x => true); CancelInvoke(b, null); }
            if (!(c is Transform)) c.go.comps.Remove(c);
        }
    }
}
