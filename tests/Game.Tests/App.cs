using System;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    /// Starts the program once, as the player does (the start object with Main), and drives it with
    /// the player's commands: find, click (missing, as the player's, an object whose colliders are all
    /// off), type, frames.
    static class App
    {
        static bool started;

        /// Whether the first start showed the login view with its name and password inputs.
        public static bool StartedToLogin { get; private set; }

        public static void Start()
        {
            Env.Init();
            if (started) return;
            started = true;
            new GameObject("Main").AddComponent<Main>();
            Assert(() => Find("Main/login/Panel_win/btn_login") != null, "the login view loads");
            StartedToLogin = Find("Main/login/Panel_win/input_name") != null && Find("Main/login/Panel_win/input_pwd") != null;
        }

        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (root.name != names[0] || !root.activeInHierarchy) continue;
                GameObject found = Descend(root.transform, names, 1);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Descend(Transform t, string[] names, int i)
        {
            if (i == names.Length) return t.gameObject;
            for (int c = 0; c < t.childCount; c++)
            {
                Transform child = t.GetChild(c);
                if (child.name != names[i] || !child.gameObject.activeInHierarchy) continue;
                GameObject found = Descend(child, names, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        public static void Click(string path)
        {
            GameObject go = Get(path);
            if (Clickable(path))
            {
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            Env.Frames(2);
        }

        /// Whether the object is active and, as NGUI's camera needs, not with all its colliders off.
        public static bool Clickable(string path)
        {
            GameObject go = Find(path);
            return go != null && (go.GetComponents<Collider>().Length == 0 || Array.Exists(go.GetComponents<Collider>(), c => c.enabled));
        }

        public static void Type(string path, string text)
        {
            GameObject go = Get(path);
            UICamera.selectedObject = go;
            go.GetComponent<UIInput>().value = text;
            UICamera.selectedObject = null;
        }

        public static string Label(string path)
        {
            return Get(path).GetComponent<UILabel>().text;
        }

        static GameObject Get(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new InvalidOperationException("no active object at " + path);
            return go;
        }

        /// Runs frames (with the time that sockets need) until the condition holds; fails after 30 s.
        public static void Assert(Func<bool> condition, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("timed out waiting until " + what);
                EngineLoop.Frame(1f / 30f);
                Thread.Sleep(5);
            }
        }
    }
}
