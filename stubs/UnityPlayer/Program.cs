// Player stand-in (not Unity's player): sets Application.dataPath to the repo's data/ folder, creates the
// start object "Main" with the project's Main component, runs frames about 30 times a second, and runs the
// commands typed on stdin between frames: tree [PATH], click PATH, press PATH, release PATH, type PATH TEXT,
// key NAME, gui TEXT, labels (the IMGUI labels of the last frame), wait SECONDS, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    /// <summary>
    /// Runs a fixed-step loop in which each pass advances the engine one frame, then runs queued
    /// stdin lines until the queue is empty, a wait is pending or quit is seen, then sleeps to the
    /// next tick. Stdin is read on its own thread into a blocking queue, so an idle console never
    /// stalls frames. Commands find objects by name path under EngineLoop.Roots and act on them
    /// through SendMessage, UIInput or EngineLoop's input hooks, printing one result line each. The
    /// process ends when the game requests quit, on the quit command, or once stdin has closed and
    /// every line has run.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Serves both as the delta given to every frame and as the pacing step, so game time
        /// advances by exactly 1/30 s per frame whatever the real time taken.
        /// </summary>
        const double FrameTime = 1.0 / 30;

        public static int Main(string[] args)
        {
            // UTF8Encoding(false) writes no byte order mark, so the first output line starts with
            // plain text.
            Console.OutputEncoding = new UTF8Encoding(false);
            EngineLoop.SetDataPath(FindData());

            var main = new GameObject("Main");
            main.AddComponent<global::Main>();

            // ReadLine blocks, so it runs on a background thread; CompleteAdding at end of input
            // lets the loop tell a closed stdin from one that is merely idle.
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true, Name = "stdin" };
            reader.Start();

            var clock = Stopwatch.StartNew();
            double next = 0, waitUntil = 0;
            bool running = true;
            while (running)
            {
                // Every pass runs exactly one frame before any command, so a command always sees
                // at least one frame run since the previous batch.
                EngineLoop.Frame((float)FrameTime);
                if (EngineLoop.QuitRequested) break;

                string command;
                // A pending wait leaves queued commands untouched while frames keep running; for
                // example, "wait 2" at 5.0 s holds the next command until the clock reaches 7.0 s,
                // about 60 frames later.
                while (running && clock.Elapsed.TotalSeconds >= waitUntil)
                {
                    if (!lines.TryTake(out command))
                    {
                        // IsCompleted is true only after CompleteAdding and once the queue is
                        // empty, so every typed line has run before the loop stops.
                        if (lines.IsCompleted) running = false;
                        break;
                    }
                    running = Run(command.Trim(), clock, ref waitUntil);
                }

                // If a frame overran its tick (sleep not positive), next is reset to now instead
                // of staying behind, so the loop does not run a burst of frames to catch up; for
                // example, with next 1.0 and the clock at 1.2, next becomes 1.2 and the following
                // tick is at 1.2333.
                next += FrameTime;
                double sleep = next - clock.Elapsed.TotalSeconds;
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
                else next = clock.Elapsed.TotalSeconds;
            }
            Console.Out.Flush();
            // Exit ends the process with code 0 even while the stdin thread is still blocked in
            // ReadLine.
            Environment.Exit(0);
            return 0;
        }

        /// <summary>
        /// Walks up from the executable's folder, then from the working directory, and takes the
        /// first data folder that holds streamingassets; if none is found, data under the working
        /// directory is used.
        /// </summary>
        static string FindData()
        {
            foreach (var start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "data", "streamingassets")))
                        return Path.Combine(dir.FullName, "data");
            return Path.GetFullPath("data");
        }

        /// <summary>
        /// Returns false only for quit, which stops the loop; every other outcome, including bad
        /// input, prints a line and keeps running.
        /// </summary>
        static bool Run(string line, Stopwatch clock, ref double waitUntil)
        {
            if (line.Length == 0) return true;
            string rest;
            string name = Word(line, out rest);
            switch (name)
            {
                case "quit":
                    Console.WriteLine("quit");
                    return false;
                case "wait":
                    double seconds;
                    // Invariant culture makes "0.5" parse the same on every locale; a negative
                    // number puts waitUntil in the past, so it does not delay anything.
                    if (!double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("wait: not a number of seconds: " + rest);
                        return true;
                    }
                    waitUntil = clock.Elapsed.TotalSeconds + seconds;
                    Console.WriteLine("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    return true;
                case "tree":
                    Tree(rest);
                    return true;
                case "click":
                case "press":
                case "release":
                {
                    var go = Find(Word(rest, out rest));
                    if (go == null) return true;
                    // NGUI's camera hits only enabled colliders: a click or press on an object whose colliders
                    // are all off (a disabled button) reaches nothing; a release still ends the press.
                    var colliders = go.GetComponents<Collider>();
                    // An object with no colliders counts as hit, so plain objects can still be
                    // clicked; with colliders, one enabled collider is enough.
                    bool hit = colliders.Length == 0 || Array.Exists(colliders, c => c.enabled);
                    if (!hit && name != "release")
                    {
                        Console.WriteLine(name + ": " + PathOf(go) + " is disabled (its collider is off)");
                        return true;
                    }
                    // click sends OnPress true, OnPress false and then OnClick; press sends only
                    // OnPress true; release sends OnPress false, plus OnClick if the object is
                    // hit.
                    if (name != "release") go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    if (name != "press") go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    if (name != "press" && hit) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    // Removing the trailing e gives click→clicked, press→pressed and
                    // release→released.
                    Console.WriteLine(name.TrimEnd('e') + "ed " + PathOf(go));
                    return true;
                }
                case "type":
                {
                    var go = Find(Word(rest, out rest));
                    if (go == null) return true;
                    var inputs = go.GetComponents<UIInput>();
                    if (inputs.Length == 0)
                    {
                        Console.WriteLine("type: no UIInput on " + PathOf(go));
                        return true;
                    }
                    UICamera.selectedObject = go;
                    // Only the first UIInput on the object receives the text, and rest is the raw
                    // remainder of the line, so it keeps its inner spaces.
                    inputs[0].value = rest;
                    UICamera.selectedObject = null;
                    Console.WriteLine("typed into " + PathOf(go) + ": " + rest);
                    return true;
                }
                case "key":
                    KeyCode key;
                    // The name is matched without regard to case, and Enum.Parse also accepts a
                    // numeric value; an empty or unknown name throws ArgumentException, which is
                    // reported here.
                    try { key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true); }
                    catch (ArgumentException)
                    {
                        Console.WriteLine("key: no key named " + rest);
                        return true;
                    }
                    EngineLoop.PressKey(key);
                    Console.WriteLine("pressed " + key);
                    return true;
                case "gui":
                    EngineLoop.SetNextTextField(rest);
                    Console.WriteLine("next text field: " + rest);
                    return true;
                case "labels":
                    foreach (string label in EngineLoop.GuiLabels) Console.WriteLine("label: " + label);
                    return true;
                default:
                    Console.WriteLine("unknown command: " + name + " (tree [PATH], click PATH, press PATH, release PATH, type PATH TEXT, key NAME, gui TEXT, labels, wait SECONDS, quit)");
                    return true;
            }
        }

        /// <summary>
        /// The first word of line (a "quoted" word may hold spaces); rest gets what follows it.
        /// </summary>
        static string Word(string line, out string rest)
        {
            line = line.TrimStart();
            int end;
            string word;
            if (line.StartsWith("\""))
            {
                end = line.IndexOf('"', 1);
                if (end < 0) end = line.Length;
                // A quote that is never closed takes the rest of the line as the word; for
                // example, the line "a b c with no closing quote gives the word a b c and an empty
                // rest.
                word = line.Substring(1, Math.Max(0, end - 1));
                end = Math.Min(line.Length, end + 1);
            }
            else
            {
                end = line.IndexOf(' ');
                if (end < 0) end = line.Length;
                word = line.Substring(0, end);
            }
            // One separator character after the word is skipped; for example, the line "Main/x" hi
            // gives the word Main/x and the rest hi.
            rest = end < line.Length ? line.Substring(end + 1) : string.Empty;
            return word;
        }

        /// <summary>
        /// An active object by its path of names from a root, e.g. Main/login/Panel_win/btn_login.
        /// Only existing objects are looked at: nothing is created on the way.
        /// </summary>
        static GameObject Find(string path)
        {
            // Empty segments are dropped, so Main//login/ finds the same object as Main/login; an
            // empty path matches nothing.
            string[] names = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            GameObject found = null;
            if (names.Length > 0)
                foreach (var root in EngineLoop.Roots)
                    if (root.name == names[0] && root.activeInHierarchy && (found = Descend(root.transform, names, 1)) != null) break;
            // The miss is reported here, so callers only need to check for null and return.
            if (found == null) Console.WriteLine("no active object at " + path);
            return found;
        }

        /// <summary>
        /// Depth-first with backtracking: if a child matches names[i] but its subtree lacks the
        /// rest of the path, the search goes on to later siblings with the same name.
        /// </summary>
        static GameObject Descend(Transform t, string[] names, int i)
        {
            if (i == names.Length) return t.gameObject;
            for (int c = 0; c < t.childCount; c++)
            {
                var child = t.GetChild(c);
                if (child.name != names[i] || !child.gameObject.activeInHierarchy) continue;
                var found = Descend(child, names, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Builds the full chain of names up to the root, including inactive ancestors, in the same
        /// form that Find accepts.
        /// </summary>
        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        static void Tree(string path)
        {
            // With no path, every active root is printed; otherwise only the first word is used as
            // the path and anything after it is ignored.
            if (path.Trim().Length == 0)
            {
                foreach (var root in EngineLoop.Roots)
                    if (root.activeInHierarchy) Print(root.transform, 0);
                return;
            }
            var go = Find(Word(path, out path));
            if (go != null) Print(go.transform, 0);
        }

        static void Print(Transform t, int depth)
        {
            var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
            // Each UILabel and UIInput on the object is added as label="…" or input="…", with the
            // text as is, so quotes or line breaks inside it are printed raw.
            foreach (var label in t.gameObject.GetComponents<UILabel>()) line.Append(" label=\"").Append(label.text).Append('"');
            foreach (var input in t.gameObject.GetComponents<UIInput>()) line.Append(" input=\"").Append(input.value).Append('"');
            Console.WriteLine(line.ToString());
            for (int c = 0; c < t.childCount; c++)
            {
                var child = t.GetChild(c);
                // activeSelf is enough here because every printed parent is already active in the
                // hierarchy, so a child that is activeSelf is active in the hierarchy too.
                if (child.gameObject.activeSelf) Print(child, depth + 1);
            }
        }
    }
}
