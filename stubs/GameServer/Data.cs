// Game-server stand-in (not the game's server): the accounts that it keeps in memory while it runs
// (their logins and purses also in a file, read again at a restart), and the state messages
// ("#{json}", keys as in stubs/PeldaVio/Comm/Data.cs Stores.Apply) that tell the client what an
// account holds.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class Mail
    {
        public int Id;
        public bool Read;
        public string Title, Body, Time;
    }

    public class TaskState
    {
        public int Id, Type, Max, Value, Reward, State;
        public bool Crabs;
        public string Title;
    }

    public class Account
    {
        public static readonly List<Account> All = new List<Account>();
        static int nextId = 10001;

        public int Id;
        public string Name, Password = string.Empty, Machine, OpenId;
        /// <summary>Head image ids are those of the shipped head portrait table; the eighth digit is the sex.</summary>
        public int Head = 11000111, Sex = 1, Level = 1;
        /// <summary>Purse beans (the game money), crabs, and what the safe box holds.</summary>
        public int Money = 20000, Crabs = 50, Coin, BankMoney, BankCrabs;
        public string BankPassword = string.Empty;
        public string Phone = string.Empty, RealName = string.Empty, IdCard = string.Empty, Address = "-";
        public bool CanRename = true, ShareGot, NoviceGot, RecallBackGot, PhoneRewarded;
        /// <summary>A code "sent" (printed) for a phone, and what it is for.</summary>
        public string Code, CodePhone;
        public int Games, Wins, AlmsTimes, LuckCardShown;
        /// <summary>The game that the client last asked the tasks of (the game it has open).</summary>
        public string TaskGame = "ddz";
        public DateTime AlmsDay;
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly List<TaskState> Tasks = new List<TaskState>();
        public readonly List<string> CrabLog = new List<string>();
        public readonly List<string> Recalled = new List<string>();
        public readonly List<string[]> Addresses = new List<string[]>();
        /// <summary>Prizes won: goods id, title, time, match name.</summary>
        public readonly List<string[]> Prizes = new List<string[]>();
        public readonly List<string> Feedback = new List<string>();
        /// <summary>Mall orders, as the order list shows them (see Mall.cs).</summary>
        public readonly List<string> MallOrders = new List<string>();
        /// <summary>Recharge orders, refused: number, time, channel, price, beans, state 0.</summary>
        public readonly List<string> Orders = new List<string>();
        public readonly Dictionary<string, int> Tickets = new Dictionary<string, int>();
        public readonly bool[] RecallGot = new bool[4];
        public Session Online;
        /// <summary>The result of a hand that ended while the user was away (the client's PreGameResult),
        /// and of a championship that ended meanwhile (On_ChampMatchPreResult's text), until shown.</summary>
        public Dictionary<string, object> PreGame;
        public string ChampResult;

        /// <summary>What a restart keeps of each account, and the file that keeps it.</summary>
        public class Kept { public int Id, Money; public string Name, Password, Machine, OpenId; }
        static string file, saved;

        /// <summary>Creates again, with their ids, the accounts that the file kept (after the rooms are read).</summary>
        public static void Load(string path)
        {
            file = path;
            if (!System.IO.File.Exists(file))
                return;
            saved = System.IO.File.ReadAllText(file);
            foreach (Kept k in JsonMapper.ToObject<Kept[]>(saved))
            {
                nextId = k.Id;
                Account a = Create(k.Name, k.Password);
                a.Money = k.Money;
                a.Machine = k.Machine;
                a.OpenId = k.OpenId;
            }
        }

        /// <summary>Writes the file when what it keeps has changed.</summary>
        public static void Save()
        {
            string text = JsonMapper.ToJson(All.Select(a => new Kept { Id = a.Id, Money = a.Money, Name = a.Name, Password = a.Password, Machine = a.Machine, OpenId = a.OpenId }).ToArray());
            if (text != saved)
                System.IO.File.WriteAllText(file, saved = text);
        }

        public static Account Find(string name)
        {
            return All.Find(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static Account ById(string id)
        {
            return All.Find(a => a.Id.ToString() == id);
        }

        public static Account Create(string name, string password)
        {
            Account a = new Account { Id = nextId++, Name = name, Password = password };
            a.Mails.Add(new Mail { Id = 1, Title = "Welcome", Body = "Welcome to the hall; 20000 beans and 50 crabs are in your purse.", Time = Program.Now() });
            a.Mails.Add(new Mail { Id = 2, Title = "Safe box", Body = "Bind a phone to open the safe box and keep beans in it.", Time = Program.Now() });
            a.Tasks.Add(new TaskState { Id = 1, Type = 3, Title = "Play 3 hands", Max = 3, Reward = 500 });
            a.Tasks.Add(new TaskState { Id = 2, Type = 4, Title = "Win a hand", Max = 1, Reward = 10, Crabs = true });
            a.Tasks.Add(new TaskState { Id = 3, Type = 2, Title = "Recharge once", Max = 1, Reward = 1000 });
            a.Tasks.Add(new TaskState { Id = 4, Type = 3, Title = "Open an account", Max = 1, Value = 1, State = 3, Reward = 200 });
            a.Prizes.Add(new[] { "101", "Phone credit 10", Program.Now(), "Registration gift" });
            a.Prizes.Add(new[] { "102", "Bean card 50000", Program.Now(), "Registration gift" });
            foreach (Room r in Rooms.All.Where(r => r.IsMatch()).Take(2))
                a.Tickets[r.gameid + "," + r.room_id] = 1;
            All.Add(a);
            Program.Log("account " + a.Id + " " + name + " created");
            return a;
        }

        public bool CheckPassword(string psw)
        {
            return psw == Password || psw == Program.Md5(Password);
        }

        public void AddCrabs(int n, string reason)
        {
            Crabs += n;
            CrabLog.Insert(0, "Crab," + Program.Now() + "," + reason + "," + n + "," + Crabs);
        }

        /// <summary>Counts a finished hand for the tasks.</summary>
        public void HandPlayed(bool won)
        {
            Games++;
            if (won)
                Wins++;
            if (Games % 5 == 0)
                AddCrabs(10, "Luck box");
            foreach (TaskState t in Tasks.Where(t => t.State == 0 && (t.Type == 3 || t.Type == 4 && won)))
            {
                t.Value = Math.Min(t.Max, t.Value + 1);
                if (t.Value == t.Max)
                    t.State = 3;
            }
        }

        /// <summary>Relief money is for a purse that no room of the game admits, three times a day.</summary>
        public bool AlmsDue(Room r)
        {
            int least = Rooms.All.Where(x => x.gameid == r.gameid && !x.IsMatch()).Select(x => x.MinMoney()).DefaultIfEmpty(r.MinMoney()).Min();
            return Money < least && (AlmsDay != DateTime.Today || AlmsTimes < 3);
        }

        /// <summary>The "user" and "MyTableInfo" state of the account.</summary>
        public Dictionary<string, object> UserState()
        {
            int[] info = new int[12];
            info[0] = Crabs;
            info[1] = Coin;
            info[3] = Id;
            info[4] = Sex;
            info[5] = Level;
            info[6] = Money;
            Dictionary<string, object> user = new Dictionary<string, object>
            {
                { "userid", Id }, { "username", Name }, { "md5psw", Program.Md5(Password) }, { "head_img", Head },
                { "money", Money }, { "hall_userinfo", info }, { "play_time", 75 }, { "can_init_table", true },
            };
            Room cur = Online != null ? Online.Room : null;
            Dictionary<string, object> table = new Dictionary<string, object>
            {
                { "reg_mobile", Phone }, { "input_money", Money },
                { "alms_rooms", Rooms.All.Where(AlmsDue).Select(r => r.gameid + "," + r.room_id).ToArray() },
                { "match_tickets", Tickets.Select(t => t.Key + "," + t.Value).ToArray() },
                { "first_wx_share", !ShareGot },
            };
            return new Dictionary<string, object>
            {
                { "user", user }, { "MyTableInfo", table }, { "TaskList", TaskList() }, { "luckwheel", Wheel() },
                { "ShareGift", new Dictionary<string, object> { { "has_award", !ShareGot }, { "award_type", 1 }, { "award_value", 10 } } },
                { "UserReCall", RecallState() },
            };
        }

        public object[] TaskList()
        {
            return Tasks.Select(t => (object)new Dictionary<string, object>
            {
                { "task_id", t.Id }, { "task_title", t.Title + (t.Crabs ? " (" + t.Reward + " crabs)" : " (" + t.Reward + " beans)") },
                { "task_type", t.Type }, { "task_state", t.State }, { "cur_value", t.Value }, { "max_value", t.Max },
                { "gameid", TaskGame }, { "room_id", 1 }, { "task_icon_id", t.Id },
                { "ex_time", (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalMinutes + 1 },
            }).ToArray();
        }

        /// <summary>The luck box: every fifth hand gives 10 crabs.</summary>
        public object Wheel()
        {
            return new Dictionary<string, object>
            {
                { "wh_type", 0 }, { "award_type", 0 }, { "cur_value", Games % 5 }, { "gamecount", 5 },
                { "final_award", Games > 0 && Games % 5 == 0 ? 10 : 0 },
            };
        }

        public static readonly int[] RecallNeed = { 1, 2, 3, 5 }, RecallAward = { 1000, 2000, 3000, 5000 };

        public object RecallState()
        {
            return new Dictionary<string, object>
            {
                { "recall_state", 1 }, { "recall_ucount", Recalled.Count }, { "award_type", 1 },
                { "aword_ucount", RecallNeed }, { "aword_value", RecallAward }, { "get_aword_state", RecallGot.Select(g => g ? 1 : 0).ToArray() },
            };
        }

        public static string Json(Dictionary<string, object> state)
        {
            return JsonMapper.ToJson(state);
        }
    }
}
