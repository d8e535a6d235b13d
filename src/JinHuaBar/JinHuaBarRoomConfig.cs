/*
 * Parses a room configuration text into per-room tables and answers display questions from them.
 * InitConfig splits the text fetched from ConfigManager into lines. Header lines choose which
 * parser handles the lines that follow, and each data line appends one table, so the order of data
 * lines within a section sets the room index. SetRoomInfo then picks the room and the base score
 * that GetMoneyStackIndex, BottomNoteCountToGoldCount and GetGoldModelCount use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    public class JinHuaBarRoomConfig
    {
        private List<int[,]> goldStackRanges = new List<int[,]>();
        private List<BetRange[]> betRanges = new List<BetRange[]>();
        private List<float[]> goldPercentages = new List<float[]>();
        private int _roomType;
        private int _baseScore;
        private SetGold setGoldCall;

        public void InitConfig()
        {
            string config = GameHall.ConfigManager.instance.GetCur(102000005u);
            // RemoveEmptyEntries drops blank lines, which also keeps the first-character check
            // below from meeting an empty string.
            List<string> rangeArr = new List<string>(config.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
            for (int i = 0; i < rangeArr.Count; i++)
            {
                if (rangeArr[i][0] == '#')//注释行
                    continue;
                // A header switches the parser for every later line until the next header; data
                // lines before the first header are ignored because setGoldCall is still null.
                if (rangeArr[i].Trim() == "goldStackConfig")
                    setGoldCall = SetGoldStack;
                else if (rangeArr[i].Trim() == "betGoldConfig")
                    setGoldCall = SetBetGold;
                else if (rangeArr[i].Trim() == "goldModel")
                    setGoldCall = SetGoldPercentage;
                else if (setGoldCall != null)
                 setGoldCall(rangeArr[i]);
            }
        }
        private delegate void SetGold(string str);

        /// <summary>
        /// The first ';' field is skipped and each remaining field is an integer pair "low,high":
        /// "a;0,10;10,30" becomes rows {0,10} and {10,30}.
        /// </summary>
        private void SetGoldStack(string str)
        {
            string[] configs = str.Split(new char[] { ';' });
            int index = 0;
            int[,] gold = new int[configs.Length - 1, 2];
            for (int i = 1; i < configs.Length; i++)
            {
                string[] range = configs[i].Split(new char[] { ',' });
                gold[index, 0] = System.Convert.ToInt32(range[0]);
                gold[index, 1] = System.Convert.ToInt32(range[1]);
                index++;
            }
            goldStackRanges.Add(gold);
        }

        /// <summary>
        /// Same layout, but each field reads "left-right,count": "a;0-10,1;10-50,3" gives the range
        /// above 0 up to 10 with count 1, and the range above 10 up to 50 with count 3.
        /// </summary>
        private void SetBetGold(string str)
        {
            string[] configs = str.Split(new char[] { ';' });
            int index = 0;
            BetRange[] ranges = new BetRange[configs.Length - 1];
            for (int i = 1; i < configs.Length; i++)
            {
                string[] betRange = configs[i].Split(new char[] { ',' });
                string[] LtoR = betRange[0].Split(new char[] { '-' });
                BetRange range = new BetRange();
                range.left = System.Convert.ToInt32(LtoR[0]);
                range.right = System.Convert.ToInt32(LtoR[1]);
                range.goldCount = System.Convert.ToInt32(betRange[1]);
                ranges[index] = range;
                index++;
            }
            betRanges.Add(ranges);
        }

        /// <summary>
        /// Fields are separated by commas and the first is skipped; the integer percentages are
        /// added up as fractions, so "a,50,30,20" gives 0.5, 0.8 and 1.0.
        /// </summary>
        private void SetGoldPercentage(string str)
        {
            string[] configs = str.Split(new char[] { ',' });
            int index = 0;
            float[] goldPercentage = new float[configs.Length - 1];
            float p = 0;
            for (int i = 1; i < configs.Length; i++)
            {
                p += System.Convert.ToInt32(configs[i]) * 1f / 100f;
                goldPercentage[index] = p;
                index++;
            }
            goldPercentages.Add(goldPercentage);
        }
        /// <summary>
        /// Must run with a nonzero base score before the lookups below, because they divide by it.
        /// </summary>
        public void SetRoomInfo(int roomType, int baseScore)
        {
            _roomType = roomType;
            _baseScore = baseScore;
        }
        /// <summary>
        /// Converts the amount to base-score units by integer division and returns the first of
        /// five ranges (low, high] that contains it. It returns 4 for anything above the fifth low
        /// bound and 0 otherwise. With base 100 and ranges starting {0,10},{10,20}, an amount of
        /// 1500 is 15 units and gives index 1. The room's table needs at least five rows.
        /// </summary>
        public int GetMoneyStackIndex(int goldCount)
        {
            int count = goldCount / _baseScore;//底分数字
            int[,] stackRange = goldStackRanges[_roomType];
            if (count > stackRange[0, 0] && count <= stackRange[0, 1])
                return 0;
            if (count > stackRange[1, 0] && count <= stackRange[1, 1])
                return 1;
            if (count > stackRange[2, 0] && count <= stackRange[2, 1])
                return 2;
            if (count > stackRange[3, 0] && count <= stackRange[3, 1])
                return 3;
            if (count > stackRange[4, 0])
                return 4;
            return 0;
        }

        public class BetRange
        {
            public int left;
            public int right;
            public int goldCount;
        }

        /// <summary>
        /// Uses the last table when the room index is past the end. Each range is (left, right],
        /// except the last, which has no upper limit. With base 100, an amount of 2500 is 25 units,
        /// falls in (10,50] and returns that range's count. An amount that matches no range, such
        /// as one at or below the first left bound, gives 1.
        /// </summary>
        public int BottomNoteCountToGoldCount(int goldCount)
        {
            int count = goldCount / _baseScore;//底分数字
            BetRange[] range = null;
            if (_roomType > betRanges.Count-1)
            {
                range = betRanges[betRanges.Count-1];
            }
            else
            {
                range = betRanges[_roomType];
            }
            for (int i = 0; i < range.Length; i++)
            {
                if (i != range.Length - 1)
                {
                    if (count > range[i].left && count <= range[i].right)
                    { return range[i].goldCount; }
                }
                else
                {
                    if (count > range[i].left)
                    { return range[i].goldCount; }
                }
            }
            return 1;
        }

        /// <summary>
        /// Draws count random values in [0,1] and tallies them into three buckets by the first
        /// three cumulative fractions; with 0.5, 0.8 and 1.0, a draw of 0.6 adds to bucket 1. It
        /// falls back to the last table when the room index is past the end, and a draw above the
        /// third fraction lands in no bucket.
        /// </summary>
        public int[] GetGoldModelCount(int count)
        {
            float[] percentages = null;
            if (_roomType > goldPercentages.Count-1)
            {
                percentages = goldPercentages[goldPercentages.Count-1];
            }
            else
            {
                 percentages = goldPercentages[_roomType];
            }
            int[] cardCounts = new int[3];
            float v = 0;
            for (int i = 0; i < count; i++)
            {
                v = UnityEngine.Random.value;
                if (v >= 0 && v < percentages[0])
                    cardCounts[0]++;
                if (v >= percentages[0] && v < percentages[1])
                    cardCounts[1]++;
                if (v >= percentages[1] && v <= percentages[2])
                    cardCounts[2]++;
            }
            return cardCounts;
        }
    }
}
