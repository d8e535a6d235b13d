using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameHall;
using PeldaVio.GameHall;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests : IClassFixture<Stands>
    {
        /// The lobby's sound button sends "open set voice"; the music toggle is saved under the
        /// mediator's key and the exit button closes the panel.
        [Fact]
        public void VoiceSettingsAreSaved()
        {
            App.Start();
            GameFacade.Instance.SendNotification("open set voice");
            App.Assert(() => App.Find("Main/setvoice/music_btn") != null, "the voice panel shows");
            App.Click("Main/setvoice/music_btn");
            bool on = App.Find("Main/setvoice/music_btn").GetComponent<UIToggle>().value;
            Assert.Equal(on ? 1f : 0f, PlayerPrefs.GetFloat(SetVoiceMediator.NAME + "bg", -1));
            App.Click("Main/setvoice/btn_exit");
            App.Assert(() => App.Find("Main/setvoice") == null, "the voice panel closes");
        }

        /// The lobby's change-account button sends "open setting", which shows the login view.
        [Fact]
        public void OpenSettingShowsTheLogin()
        {
            App.Start();
            GameFacade.Instance.SendNotification("LoginMediatorhide");
            App.Assert(() => App.Find("Main/login/Panel_win") == null, "the login view hides");
            GameFacade.Instance.SendNotification("open setting");
            App.Assert(() => App.Find("Main/login/Panel_win/btn_login") != null, "the login view shows again");
        }

        /// The Windows frame shows at start; a size in its list resizes the screen and is kept.
        [Fact]
        public void WindowFramePicksAScreenSize()
        {
            App.Start();
            string list = "Main/Windows(Clone)/RightTop/ScreenSize/List/";
            App.Click(list + "2/Button");
            Assert.Equal("select-2", PlayerPrefs.GetString("defaultSelect"));
            Assert.Equal(1152, Screen.width);
            App.Click(list + "1/Button");
            Assert.Equal(960, Screen.width);
        }

        /// The window frame's close button ends the program.
        [Fact]
        public void WindowFrameCloseEndsTheProgram()
        {
            App.Start();
            App.Click("Main/Windows(Clone)/RightTop/Btn_close");
            try
            {
                Assert.True(EngineLoop.QuitRequested);
            }
            finally
            {
                EngineLoop.QuitRequested = false;
            }
        }

        /// A support request that gets no answer raises "oper network delay": an alert offers to
        /// log in again or retry, and retry closes it.
        [Fact]
        public void NetworkDelayAsksToRetry()
        {
            App.Start();
            ClientMessageEvent.addMessage("On_SupportConnectTimeOut^2^01^5^no answer");
            App.Assert(() => App.Find("Main/alert/type0/btn_right") != null, "the delay alert shows");
            Assert.Equal("重试", App.Label("Main/alert/type0/btn_right/Sprite"));
            App.Click("Main/alert/type0/btn_right");
            App.Assert(() => App.Find("Main/alert/type0") == null, "the alert closes");
        }

        /// Escape with no view left open asks whether to leave; yes sends "exit application", which quits.
        [Fact]
        public void EscapeThenYesExits()
        {
            App.Start();
            InputMng.instance.Start();
            App.Assert(() =>
            {
                if (App.Find("Main/alert/type0/btn_right") != null) return true;
                EngineLoop.PressKey(KeyCode.Escape);
                return false;
            }, "Escape closes what is open, then asks whether to leave");
            App.Click("Main/alert/type0/btn_right");
            try
            {
                App.Assert(() => EngineLoop.QuitRequested, "the program quits");
            }
            finally
            {
                EngineLoop.QuitRequested = false;
            }
        }

        /// "save picture to desktop" with no picture captures the screen and writes it as a file.
        [Fact]
        public void ScreenIsSavedToTheDesktop()
        {
            App.Start();
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string folder = Directory.Exists(desktop) ? desktop : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string[] before = Directory.GetFiles(folder, "*.png");
            bool? saved = null;
            GameFacade.Instance.SendNotification("save picture to desktop", new PictureInfo(s => saved = s, null));
            App.Assert(() => saved != null, "the save reports");
            string[] written = Directory.GetFiles(folder, "*.png").Except(before).ToArray();
            foreach (string f in written) File.Delete(f);
            Assert.True(saved.Value);
            Assert.Single(written);
        }

        /// "save picture to clipboard": the image is on the clipboard where a display exists;
        /// without one the save reports failure.
        [Fact]
        public void PictureGoesToTheClipboard()
        {
            App.Start();
            Texture2D tex = new Texture2D(8, 8);
            bool? saved = null;
            GameFacade.Instance.SendNotification("save picture to clipboard", new PictureInfo(s => saved = s, tex.EncodeToPNG()));
            App.Assert(() => saved != null, "the save reports");
            Assert.Equal(!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), saved.Value);
        }

        /// The menu key opens the console; a typed line and Return run the named method, and the
        /// console shows the answer to an unknown one.
        [Fact]
        public void ConsoleRunsATypedCommand()
        {
            App.Start();
            InputMng.instance.Start();
            EngineLoop.PressKey(KeyCode.Menu);
            Env.Frames(3);
            try
            {
                Run("timescale 0.5");
                App.Assert(() => Time.timeScale == 0.5f, "timescale runs");
                Run("nosuch");
                App.Assert(() => EngineLoop.GuiLabels.Any(l => l.StartsWith("No such command! (nosuch)")), "the console shows the unknown command");
                Run("unpause");
                App.Assert(() => Time.timeScale == 1f, "unpause runs");
            }
            finally
            {
                EngineLoop.PressKey(KeyCode.Menu);
                Env.Frames(3);
                Time.timeScale = 1f;
            }
        }

        /// "startupdategameassets" fetches a table whose version is not cached from the update
        /// server (reached here through a proxy on this machine), caches it, calls back, and the next
        /// load of that version reads the cache.
        [Fact]
        public void GameAssetsAreUpdatedFromTheFileServer()
        {
            App.Start();
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string asked = null;
            Thread serve = new Thread(() =>
            {
                try
                {
                    using (TcpClient c = server.AcceptTcpClient())
                    using (NetworkStream s = c.GetStream())
                    {
                        StreamReader r = new StreamReader(s);
                        asked = r.ReadLine();
                        while (r.ReadLine().Length > 0) { }
                        byte[] body = Encoding.UTF8.GetBytes("1,updated\n");
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                        s.Write(head, 0, head.Length);
                        s.Write(body, 0, body.Length);
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true };
            serve.Start();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            string url = Entry.getpath + "/config/update_test.txt";
            try
            {
                ConfigManager.instance.Tables.Add(new ConfigManager.TableInfo { id = 199999999, path = "/config/update_test.txt", version = 3 });
                bool finished = false;
                GameFacade.Instance.SendNotification("startupdategameassets", new UpdateAssetsInfo(() => finished = true));
                App.Assert(() => finished, "the update finishes");
                Assert.Equal("GET " + Entry.getFileServer + "/config/update_test.txt HTTP/1.1", asked);
                WWW cached = CachingMng.LoadFromCacheOrDownload(url, 3);
                App.Assert(() => cached.isDone, "the cached table is read");
                Assert.Equal("1,updated\n", cached.text);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
                ConfigManager.instance.Tables.RemoveAll(t => t.id == 199999999);
                CachingMng.CleanFileCache(url, 3);
            }
        }

        /// The lobby's scan button sends "open android scaner": without a camera permission on
        /// this build an alert says so, and its button closes it.
        [Fact]
        public void ScannerWithoutCameraTellsAndCloses()
        {
            App.Start();
            GameFacade.Instance.SendNotification("open android scaner");
            App.Assert(() => App.Find("Main/alert/type0/btn_center") != null, "the no-camera alert shows");
            Assert.Equal("140026", App.Label("Main/alert/type0/Label_msg").Replace("[000000]", ""));
            App.Click("Main/alert/type0/btn_center");
            App.Assert(() => App.Find("Main/alert/type0") == null, "the alert closes");
        }

        static void Run(string line)
        {
            EngineLoop.SetNextTextField(line);
            EngineLoop.PressKey(KeyCode.Return);
            Env.Frames(3);
        }
    }
}
