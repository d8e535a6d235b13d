// Game-server stand-in (not the game's server): the mall, where crabs (or a prize won) are exchanged
// for goods. An exchange is first asked for ("Mall_Request_Exchange": stock, crabs or a prize held;
// the answer tells the client what comes next: an address for goods sent by post, a confirmation for
// the rest), then confirmed ("Mall_Request_Exchange_check": the crabs or the prize are spent, beans
// are paid into the purse, and the order is kept for the order list).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Goods
    {
        public string Id, Name, Kind, Virtual;
        public int Price, Badge, Stock, Beans;
    }

    public static class Mall
    {
        /// <summary>
        /// Kind "post" is sent to an address, "beans" pays Beans into the purse, "phone" credits the
        /// bound phone. Virtual is the client's exchange path ("1" asks the server first, "5" goes
        /// to the confirmation with the bound phone).
        /// </summary>
        public static readonly List<Goods> All = new List<Goods>
        {
            new Goods { Id = "101", Name = "Phone credit 10", Price = 100, Badge = 2, Stock = 20, Virtual = "5", Kind = "phone" },
            new Goods { Id = "102", Name = "Bean card 50000", Price = 300, Badge = 0, Stock = 99, Virtual = "1", Kind = "beans", Beans = 50000 },
            new Goods { Id = "103", Name = "Tea cup", Price = 50, Badge = 1, Stock = 5, Virtual = "1", Kind = "post" },
            new Goods { Id = "104", Name = "Phone credit 50", Price = 500, Badge = 2, Stock = 20, Virtual = "5", Kind = "phone" },
            new Goods { Id = "105", Name = "Phone credit 100", Price = 1000, Badge = 2, Stock = 20, Virtual = "5", Kind = "phone" },
        };

        /// <summary>The kinds of goods in the order of the mall's categories (the client asks for -1 for all).</summary>
        static readonly string[] Categories = { "phone", "beans", "post" };

        public static Goods Find(string id)
        {
            return All.Find(g => g.Id == id);
        }

        /// <summary>"id,name,price,badge,icon,praise" each of that category, as the goods list reads them; "-" for none.</summary>
        public static string List(int category)
        {
            string list = string.Join(";", All.Where(g => category < 0 || Array.IndexOf(Categories, g.Kind) == category)
                .Select(g => g.Id + "," + g.Name + "," + g.Price + "," + g.Badge + ",-,98"));
            return list.Length == 0 ? "-" : list;
        }

        /// <summary>The 23 fields of a goods detail.</summary>
        public static string Detail(Goods g)
        {
            return string.Join(",", g.Id, g.Name, g.Price, g.Badge, "1", "1", "-", "1", "0", g.Stock, "0", "0", "0", "0", g.Virtual,
                "Exchanged with crabs", "-", "0", "1", "98", "98", "0", g.Price);
        }

        /// <summary>The index of the prize with that award id if it is of these goods, or -1.</summary>
        static int Prize(Account u, Goods g, int awardId)
        {
            return awardId >= 1 && awardId <= u.Prizes.Count && u.Prizes[awardId - 1][0] == g.Id ? awardId - 1 : -1;
        }

        static string Check(Account u, Goods g, int num, int prize)
        {
            if (g == null)
                return "0No such goods.";
            if (num < 1 || g.Stock < num)
                return "0Only " + g.Stock + " left.";
            if (prize < 0 && u.Crabs < g.Price * num)
                return "0Not enough crabs: " + g.Price * num + " needed, you have " + u.Crabs + ".";
            if (g.Kind == "phone" && u.Phone.Length == 0)
                return "0Bind a phone first.";
            return null;
        }

        public static string Exchange(Account u, string[] p)
        {
            Goods g = Find(Support.P(p, 0));
            int num = Support.N(p, 3);
            string refused = Check(u, g, num, g != null && u.Prizes.Exists(x => x[0] == g.Id) ? 0 : -1);
            if (refused != null)
                return refused;
            string next = g.Kind == "post" ? (u.Addresses.Count == 0 ? "0" : u.Addresses[0][0]) : u.Phone.Length > 0 ? u.Phone : "-";
            return "1" + g.Id + ";" + (g.Kind == "post" ? "1" : "5") + ";" + g.Price + ";" + num + ";" + g.Price * num + ";" + next;
        }

        /// <summary>
        /// The confirmation: "id, style, price (an award id when a prize is taken), count, address
        /// id or phone [, name, phone, address]".
        /// </summary>
        public static string Confirm(Account u, string[] p)
        {
            Goods g = Find(Support.P(p, 0));
            int num = Support.N(p, 3);
            int prize = g == null ? -1 : Prize(u, g, Support.N(p, 2));
            string refused = Check(u, g, num, prize);
            if (refused != null)
                return refused;
            string[] addr = u.Addresses.Find(a => a[0] == Support.P(p, 4));
            if (g.Kind == "post" && addr == null)
                return "0Choose an address to send it to.";
            int cost = prize >= 0 ? 0 : g.Price * num;
            if (prize >= 0)
                u.Prizes.RemoveAt(prize);
            else
                u.AddCrabs(-cost, g.Name);
            g.Stock -= num;
            u.Money += g.Beans * num;
            int id = u.MallOrders.Count + 1;
            string number = "MO" + DateTime.Now.ToString("yyyyMMddHHmmss") + id;
            u.MallOrders.Insert(0, string.Join(",", id, number, g.Id, g.Name, cost, num, Program.Now(), g.Kind == "post" ? "1" : "0", "0", "-"));
            Program.Log("mall order " + number + " of " + u.Name + ": " + num + " " + g.Name + (addr != null ? " to " + string.Join(" ", addr.Skip(1)) : string.Empty));
            return "1" + id + "," + (g.Kind == "post" ? "1" : "5") + "," + number + "," + cost + "," + u.Crabs + "," + u.Money;
        }

        public static string Express(Account u, string id)
        {
            string order = u.MallOrders.Find(o => o.Split(',')[0] == id);
            if (order == null)
                return "0No such order.";
            string[] f = order.Split(',');
            return "1" + id + ";Stand-in Express;" + (f[7] == "1" ? "EX" + f[1] : "-") + ";" + (f[7] == "1" ? "Packed and waiting for the courier." : "Paid into the account.");
        }
    }
}
