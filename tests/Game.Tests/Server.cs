using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameHall;

namespace Game.Tests
{
    /// The game-server stand-in, started once on free loopback ports; the client is pointed at it
    /// as the shipped config points it at the usual ports.
    static class Server
    {
        static Process process;
        static string args;
        static readonly List<Action> stops = new List<Action>();
        static readonly List<string> log = new List<string>();

        /// wall: the tiles that each mahjong deal takes first (the stand-in's start argument), if any.
        public static void Start(string wall = "")
        {
            App.Start();
            if (process != null) return;
            int login = FreePort(), support = FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe");
            string config = Path.Combine(Env.Root, "data/streamingassets/WindowsEncryption/config");
            File.Delete(Path.Combine(Path.GetTempPath(), "gameserver-accounts-" + login + ".json"));
            args = "\"" + exe + "\" " + login + " " + support + " \"" + config + "\" " + wall;
            Launch();
            AssetsManager.Instance.SvrConfig[100100003].url = login.ToString();
            AssetsManager.Instance.SvrConfig[100100005].url = support.ToString();
            AssetsManager.Instance.SvrConfig[100100006].url = "1";
            AssetsManager.Instance.SvrConfig[100100007].url = "http://127.0.0.1:" + support + "/img_res";
            Entry.instance.ConfigInit();
            GameFacade.Instance.SendNotification("login");
        }

        /// Stops the stand-in, runs down while it is stopped, and starts it again on the same ports
        /// (it reads the accounts that it kept).
        public static void Restart(Action down)
        {
            process.Kill();
            process.WaitForExit();
            down();
            Launch();
        }

        static void Launch()
        {
            Process p = process = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true });
            Own(p, () => { process = null; Session.Reset(); });
            string line;
            while ((line = p.StandardOutput.ReadLine()) != null && !line.Contains("login server on")) { }
            new System.Threading.Thread(() => { string l; while ((l = p.StandardOutput.ReadLine()) != null) lock (log) log.Add(l); }) { IsBackground = true }.Start();
        }

        /// Waits, without running the program's frames, until the stand-in logs a line with the text;
        /// fails after the given seconds.
        public static void AwaitLog(string text, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                lock (log)
                    if (log.Exists(l => l.Contains(text))) return;
                if (DateTime.Now > end) throw new Xunit.Sdk.XunitException("the server did not log " + text);
                System.Threading.Thread.Sleep(100);
            }
        }

        /// Types a line on the stand-in's stdin, as its operators type their commands.
        public static void Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        /// Kills a started stand-in once the test class is done (Stands); forget resets what knew it.
        public static void Own(Process started, Action forget)
        {
            stops.Add(() => { try { started.Kill(); started.WaitForExit(); } catch { } forget(); });
        }

        public static void Stop()
        {
            foreach (Action stop in stops) stop();
            stops.Clear();
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    /// The fixture of every test class: stops the stand-ins that the class started.
    public sealed class Stands : IDisposable
    {
        public void Dispose()
        {
            Server.Stop();
        }
    }
}
