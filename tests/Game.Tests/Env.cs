/*
 * Sets up a shared test environment. The static constructor runs once, on the first use of Env. It
 * points EngineLoop at the repository's data folder and at a new temporary folder for persisted
 * data. Frames then advances the loop at a fixed step.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// Points the engine stand-in at the shipped data and at a fresh folder for PlayerPrefs.
    static class Env
    {
        public static readonly string Root = FindRoot();

        static Env()
        {
            EngineLoop.SetDataPath(Path.Combine(Root, "data"));
            // The "N" format gives 32 hex digits with no hyphens, so each run starts with an empty
            // prefs folder.
            string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(prefs);
            EngineLoop.SetPersistentDataPath(prefs);
        }

        /// <summary>
        /// The body is empty; calling it makes the static constructor run before the test proceeds.
        /// </summary>
        public static void Init() { }

        public static void Frames(int count)
        {
            // Each frame is 1/30 s, so Frames(30) advances one second of game time.
            for (int i = 0; i < count; i++) EngineLoop.Frame(1f / 30f);
        }

        static string FindRoot()
        {
            foreach (AssemblyMetadataAttribute a in typeof(Env).Assembly.GetCustomAttributes(typeof(AssemblyMetadataAttribute), false))
                if (a.Key == "RepoRoot") return a.Value;
            return null;
        }
    }
}
