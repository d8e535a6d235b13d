/*
 * Holds the current list of interesting phrases in static fields shared by every instance and
 * looks phrases up by id. Each entry is an "id,text" line from the config.
 */
using System;
using System.Collections.Generic;
using PeldaVio.GameHall;
using GameClient = PeldaVio.GameHall.GameClient;
using PeldaVio.Comm;
using PureMVC.Patterns;
using UnityEngine;
using GameHall;

namespace GameHall
{
    public class InterestingProxy : Proxy
    {
        public new const string NAME = "InterestingProxy";

        public InterestingProxy()
            : base(NAME)
        {
        }

        public static List<string> interesting = new List<string>();

        public static Dictionary<string, List<string>> interestingdata = new Dictionary<string, List<string>>();

        /// <summary>
        /// Replaces the shared list with the entries parsed for key, then broadcasts INITCONFIG
        /// with that same list object.
        /// </summary>
        public void InitConfig(uint key)
        {
            List<string> temp = ConfigManager.instance.ParseCur(key);
            interesting.Clear();
            foreach (var one in temp)
            {
                interesting.Add(one);
            }
            SendNotification(InterestingMediator.INITCONFIG, interesting);
        }

        public static void LoadCsv(List<string> list)
        {
            foreach (String item in list)
            {
            }
        }

        public void SendPlayAction(string id)
        {
            GameClient.sendPlayAction("F"+id);
        }

        /// <summary>
        /// Returns the text of the first entry whose id equals id. If no entry matches it returns a
        /// fixed error message, and an empty list returns an empty string.
        /// </summary>
        public string GetInterestringText(string id)
        {
            string getstr = string.Empty;
            foreach (var one in interesting)
            {
                string[] temp = one.Split(',');
                if (temp[0] == id)
                {
                    getstr = temp[1];
                    return getstr;
                }
                else
                {
                    getstr = "配置文件错误";
                }
            }
            return getstr;
        }

        /// <summary>
        /// Matches on the last three characters only, so "ab123" matches an entry with id "x123".
        /// An id shorter than three characters makes Substring throw.
        /// </summary>
        public string GetTextByLastID(string id)
        {
            string endstr = id.Substring(id.Length - 3);
            string getstr = string.Empty;
            foreach (var one in interesting)
            {
                string[] temp = one.Split(',');
                if (temp[0].EndsWith(endstr))
                {
                    getstr = temp[1];
                    return getstr;
                }
                else
                {
                    getstr = "配置文件错误";
                }
            }
            return getstr;
        }
    }
}
