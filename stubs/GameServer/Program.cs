// Game-server stand-in (not the game's server): the program, its listeners on 127.0.0.1, the wire
// format of stubs/PeldaVio/Comm (4-byte big-endian length + UTF-8 text frames; "Method^argc^flags^args"
// messages) and the rooms, read from the shipped config (config_list.txt, game_list, each game's room
// table) or, when it is missing, from a small list of its own.
// Run: GameServer.exe [loginPort] [supportPort] [configDir] [wall] (wall: the tiles that each mahjong
// deal takes first, e.g. 10,10,10,11); one line a request goes to stdout, and
// the codes that a real server would send by SMS go to stdout and to <temp>/gameserver-sms-<loginPort>.txt;
// the accounts' logins and purses are kept across a restart in <temp>/gameserver-accounts-<loginPort>.json.
// Typed commands on stdin, one a line, push what a real server's operators push (see Command).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>Held while anything touches accounts, rooms or tables.</summary>
        public static readonly object Sync = new object();
        public static readonly Random Rnd = new Random();
        /// <summary>Where the codes "sent" by SMS are written, a line "phone code" each.</summary>
        public static string SmsFile;

        public static void Main(string[] args)
        {
            int login = args.Length > 0 ? int.Parse(args[0]) : 8587;
            int support = args.Length > 1 ? int.Parse(args[1]) : 9200;
            SmsFile = Path.Combine(Path.GetTempPath(), "gameserver-sms-" + login + ".txt");
            Rooms.Load(args.Length > 2 ? args[2] : FindConfig());
            if (args.Length > 3)
                MahjongTable.Wall = args[3].Split(',').Select(int.Parse).ToList();
            Account.Load(Path.Combine(Path.GetTempPath(), "gameserver-accounts-" + login + ".json"));
            Listen(login, c => new Session(c).Run());
            Listen(support, Support.Serve);
            Log("login server on 127.0.0.1:" + login + ", support server on 127.0.0.1:" + support + ", " + Rooms.All.Count + " rooms");
            // stdin read as a plain stream: Mono's console on a terminal would clear the screen.
            StreamReader commands = new StreamReader(Console.OpenStandardInput());
            new Thread(() => { for (string line; (line = commands.ReadLine()) != null;) lock (Sync) Command(line); }) { IsBackground = true }.Start();
            while (true)
            {
                Thread.Sleep(100);
                lock (Sync)
                {
                    foreach (Table t in Table.All.ToArray())
                    {
                        try { t.Tick(); }
                        catch (Exception e) { Log("table " + t.Id + " failed: " + e); }
                    }
                    Account.Save();
                }
            }
        }

        static void Listen(int port, Action<TcpClient> serve)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    TcpClient c = l.AcceptTcpClient();
                    Thread h = new Thread(() =>
                    {
                        try { serve(c); }
                        catch (Exception e) { Log("connection failed: " + e.Message); }
                        finally { c.Close(); }
                    });
                    h.IsBackground = true;
                    h.Start();
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// "box ACCOUNT TYPE TITLE TEXT ICON PARAM" shows a message box (On_MessageBox, TYPE the
        /// client's MessageBoxType value, a word with spaces in "quotes") to an online account;
        /// "notice TEXT" sends the rest of the line as the hall's broadcast notice to every online user.
        /// </summary>
        static void Command(string line)
        {
            string rest, name = Word(line, out rest);
            if (name == "notice")
            {
                foreach (Account a in Account.All.Where(a => a.Online != null))
                    a.Online.Call("On_MessageFromClient", 0, "@X" + rest);
                Log("notice sent: " + rest);
                return;
            }
            string[] w = new string[6];
            for (int i = 0; i < w.Length; i++)
                w[i] = Word(rest, out rest);
            Account to = Account.Find(w[0]);
            int type;
            if (name != "box" || !int.TryParse(w[1], out type))
                Log("commands: box ACCOUNT TYPE TITLE TEXT ICON PARAM, notice TEXT");
            else if (to == null || to.Online == null)
                Log("box: " + w[0] + " is not online");
            else
            {
                to.Online.Call("On_MessageBox", type, 0, w[2], w[3], w[4], w[5]);
                Log("box " + type + " sent to " + to.Name);
            }
        }

        /// <summary>The first word of line (a "quoted" word may hold spaces); rest gets what follows it.</summary>
        static string Word(string line, out string rest)
        {
            line = line.TrimStart();
            bool quoted = line.StartsWith("\"");
            int end = quoted ? line.IndexOf('"', 1) : line.IndexOf(' ');
            if (end < 0)
                end = line.Length;
            string word = quoted ? line.Substring(1, Math.Max(0, end - 1)) : line.Substring(0, end);
            if (quoted)
                end = Math.Min(line.Length, end + 1);
            rest = end < line.Length ? line.Substring(end + 1) : string.Empty;
            return word;
        }

        static string FindConfig()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "data/streamingassets/WindowsEncryption/config");
                if (File.Exists(Path.Combine(p, "config_list.txt")))
                    return p;
            }
            return null;
        }

        public static void Log(string line)
        {
            lock (Console.Out)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
        }

        /// <summary>"Method^argc^flags^args": ints get flag '0', everything else '1'.</summary>
        public static string Msg(string method, params object[] args)
        {
            StringBuilder sb = new StringBuilder(method).Append('^').Append(args.Length).Append('^');
            foreach (object a in args)
                sb.Append(a is int ? '0' : '1');
            foreach (object a in args)
                sb.Append('^').Append(a == null ? string.Empty : a.ToString().Replace('^', ' '));
            return sb.ToString();
        }

        /// <summary>The arguments of a general message (all as text).</summary>
        public static string[] Args(string msg)
        {
            string[] f = msg.Split('^');
            int n;
            if (f.Length < 2 || !int.TryParse(f[1], out n))
                return new string[0];
            string[] a = new string[n];
            for (int i = 0; i < n; i++)
                a[i] = 3 + i < f.Length ? f[3 + i] : string.Empty;
            return a;
        }

        public static void WriteFrame(Stream s, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            byte[] buf = new byte[4 + body.Length];
            buf[0] = (byte)(body.Length >> 24);
            buf[1] = (byte)(body.Length >> 16);
            buf[2] = (byte)(body.Length >> 8);
            buf[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, buf, 4, body.Length);
            s.Write(buf, 0, buf.Length);
            s.Flush();
        }

        /// <summary>The next frame, or null at the end of the stream.</summary>
        public static string ReadFrame(Stream s)
        {
            byte[] head = ReadAll(s, 4);
            if (head == null)
                return null;
            int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (len < 0 || len > 1 << 24)
                throw new IOException("bad frame length");
            byte[] body = ReadAll(s, len);
            return body == null ? null : Encoding.UTF8.GetString(body);
        }

        static byte[] ReadAll(Stream s, int n)
        {
            byte[] buf = new byte[n];
            for (int got = 0; got < n;)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0)
                    return null;
                got += r;
            }
            return buf;
        }

        public static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)).Select(b => b.ToString("x2")));
        }

        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        }
    }

    /// <summary>A room as the client's GameRoom holds it; index is its place in its game's list.</summary>
    public class Room
    {
        public string gameid;
        public int room_id;
        public string room_name;
        public int room_Type;
        public int site_count;
        public int base_score;
        public int room_grade;
        public int index;
        public int user_count;
        public int max_lose_win;
        public int match_join_cost;
        public int match_award_max;
        public int match_init_score;
        public int match_award_type;
        public string match_award_desc = string.Empty;
        public bool IsShow = true;

        /// <summary>Least purse money that a seat needs.</summary>
        public int MinMoney() { return base_score * 10; }

        public bool IsMatch() { return room_Type == 2 || room_Type == 4; }
    }

    public static class Rooms
    {
        public static readonly List<Room> All = new List<Room>();
        public static readonly string[] Games = { "hhmj", "ermj", "zjh", "sh", "ddz", "jzd" };

        /// <summary>The game-kind names that a game list may use (GameId_Type's names), by game id.</summary>
        static readonly Dictionary<string, string> kinds = new[]
        {
            "hhmj:GameId_Type_Mahjong,mahjong,majiang,DP8_ClientGame", "ermj:GameId_Type_TwoPeople,ERFEN",
            "zjh:GameId_Type_JinHua,ZJH_ClientGame,ZhaJinHua_ShangRaoErJi", "ddz:GameId_Type_Ddz,DDZ_ClientGame,HZ_DDZ",
            "sh:GameId_Type_Showhand,SH_ClientGame", "jzd:GameId_Type_Jzd,JZD_ClientGame,HZ_JZD",
        }.SelectMany(g => (g.Substring(g.IndexOf(':') + 1) + "," + g.Substring(0, g.IndexOf(':'))).Split(',').Select(n => new { n, id = g.Substring(0, g.IndexOf(':')) }))
         .ToDictionary(x => x.n, x => x.id, StringComparer.OrdinalIgnoreCase);

        /// <summary>The games' names from the game list (column 7), by game id.</summary>
        static readonly Dictionary<string, string> names = new Dictionary<string, string>();

        public static string Name(string gameid)
        {
            string n;
            return names.TryGetValue(gameid, out n) ? n : gameid;
        }

        public static Room Find(string gameid, int id)
        {
            return All.Find(r => r.gameid == gameid && r.room_id == id);
        }

        public static void Load(string dir)
        {
            if (dir != null)
            {
                try { LoadConfig(dir); }
                catch (Exception e) { Program.Log("config not read: " + e.Message); }
            }
            foreach (string g in Games)
            {
                if (!All.Exists(r => r.gameid == g))
                    AddDefault(g);
            }
        }

        static void LoadConfig(string dir)
        {
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(dir));
            Dictionary<string, string> paths = new Dictionary<string, string>();
            foreach (string line in Lines(File.ReadAllText(Path.Combine(dir, "config_list.txt"))))
            {
                string[] f = line.Split(',');
                if (f.Length > 1)
                    paths[f[0].Trim()] = f[1].Trim();
            }
            Func<string, string> read = id =>
            {
                string p;
                if (!paths.TryGetValue(id, out p))
                    return null;
                string full = Path.Combine(baseDir, p.TrimStart('/'));
                if (!File.Exists(full))
                    full = Path.Combine(dir, Path.GetFileName(p));
                return File.Exists(full) ? File.ReadAllText(full) : null;
            };
            string games = read("100000007");
            if (games == null)
                return;
            foreach (string line in Lines(games))
            {
                string[] f = line.Split(',');
                string gameid;
                if (f.Length < 6)
                    continue;
                string text = kinds.TryGetValue(f[0].Trim(), out gameid) ? read(f[5].Trim()) : null;
                if (gameid != null && f.Length > 6)
                    names[gameid] = f[6].Trim();
                if (text != null && !All.Exists(r => r.gameid == gameid))
                    Parse(text, gameid);
            }
        }

        /// <summary>The room lines of a config text, as GameRoomList.InitRoomList reads them.</summary>
        static void Parse(string text, string gameid)
        {
            int index = 0;
            foreach (string raw in Lines(text))
            {
                string line = raw.Trim();
                string[] f = line.Split(',');
                int id;
                if (line.StartsWith("#") || f.Length < 4 || !int.TryParse(f[0], out id))
                    continue;
                Func<int, int> num = i => { int v; return i < f.Length && int.TryParse(f[i], out v) ? v : 0; };
                All.Add(new Room
                {
                    gameid = gameid, room_id = id, room_name = f[1], room_Type = num(2), site_count = num(3), base_score = num(4),
                    room_grade = num(5), max_lose_win = num(6), match_join_cost = num(7), match_award_max = num(8),
                    match_init_score = num(9), match_award_type = num(10), match_award_desc = f.Length > 11 ? f[11] : string.Empty,
                    index = index++,
                });
            }
        }

        static void AddDefault(string gameid)
        {
            int sites = gameid == "hhmj" ? 4 : gameid == "ermj" ? 2 : gameid == "ddz" || gameid == "jzd" ? 3 : 5;
            string[] names = { "Beginner", "Middle", "Master" };
            for (int i = 0; i < 3; i++)
            {
                int b = i == 0 ? 10 : i == 1 ? 100 : 1000;
                All.Add(new Room { gameid = gameid, room_id = i + 1, room_name = names[i], site_count = sites, base_score = b, room_grade = i, max_lose_win = b * 100, index = i });
            }
            All.Add(new Room
            {
                gameid = gameid, room_id = 4, room_name = "Match", room_Type = 2, site_count = sites, base_score = 10, index = 3,
                match_join_cost = 1000, match_award_max = 5000, match_init_score = 1000, match_award_desc = "5000 beans",
            });
        }

        static IEnumerable<string> Lines(string text)
        {
            return text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0);
        }
    }
}
