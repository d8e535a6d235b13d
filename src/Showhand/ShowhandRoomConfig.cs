/*
 * Turns a bet amount into how chips are drawn for the current room. InitConfig parses one text
 * config into three lists with one entry per room level, and SetRoomInfo picks the level and the
 * base bet. The Get methods divide the amount by the base bet and look up the matching range.
 * InitConfig must run before any lookup, and the base bet must be non-zero because every lookup
 * divides by it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameHall;

namespace Showhand
{
	/// <summary>
	/// 扑克房间配置以及筹码计算类
	/// </summary>
	public class ShowhandRoomConfig
	{
		/// <summary>
		/// 设置操作委托
		/// </summary>
		delegate void SetGold(string str);

		/// <summary>
		/// 当前房间等级
		/// </summary>
		private int _roomType;

		/// <summary>
		/// 基数
		/// </summary>
		private int _baseScore;

		/// <summary>
		/// 金币堆对应的范围
		/// </summary>
		private List<int[,]> goldStackRanges = new List<int[,]>(); 

		/// <summary>
		/// 赌注筹码对应的范围
		/// </summary>
		private List<BetRange[]> betRanges = new List<BetRange[]>(); 

		/// <summary>
		/// 筹码对比例对应的范围
		/// </summary>
		private List<float[]> goldPercentages = new List<float[]>();

		/// <summary>
		/// 用于记录读取配置中某操作的委托
		/// </summary>
		private SetGold setGoldCall;

		/// <summary>
		/// 扑克房间配置以及筹码计算类
		/// </summary>
		public ShowhandRoomConfig()
		{

		}

		/// <summary>
		/// 读取扑克房间配置并初始化（此方法要优先与SetRoomInfo()方法调用）
		/// </summary>
		public void InitConfig ()
		{
            // A section header line switches which parser receives the lines after it, and lines
            // before any header are ignored. Each data line adds one entry, so a list index
            // follows line order within its section.
            string cfg = ConfigManager.instance.GetCur(104000005);
			
			// RemoveEmptyEntries ensures every remaining line has a first character for the '#'
			// check.
			List<string> lines = new List<string>(cfg.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
			for (int i = 0; i < lines.Count; i++)
			{                
				//屏蔽以#开头的行
				if (lines[i][0] == '#')
				{
					continue;
				}

				if (lines[i].Trim() == "goldStackConfig")
				{
					this.setGoldCall = new SetGold(this.SetGoldStack);
				}
				else if (lines[i].Trim() == "betGoldConfig")
				{
					this.setGoldCall = new SetGold(this.SetBetGold);
				}
				else if (lines[i].Trim() == "goldModel")
				{
					this.setGoldCall = new SetGold(this.SetGoldPercentage);
				}
				else if (this.setGoldCall != null)
				{
					this.setGoldCall(lines[i]);
				}
			}
		}

		/// <summary>
		/// 设置金额堆(goldStackConfig)的数据
		/// </summary>
		/// <param name="str">每行读取数据</param>
		private void SetGoldStack(string str)
		{
			// The field before the first ';' is skipped. E.g. "r;0,1;1,3" gives the rows {0,1} and
			// {1,3}.
			string[] rows = str.Split(new char[] { ';' });
			int idx = 0;
			int[,] temp = new int[rows.Length - 1, 2];

			for (int i = 1; i < rows.Length; i++)
			{
				string[] cols = rows[i].Split(new char[] { ',' });
				temp[idx, 0] = System.Convert.ToInt32(cols[0]);
				temp[idx, 1] = System.Convert.ToInt32(cols[1]);
				idx++;
			}
				
			goldStackRanges.Add(temp);
		}

		/// <summary>
		/// 设置赌注对应的筹码个数(betGoldConfig)的数据
		/// </summary>
		/// <param name="str">每行读取数据</param>
		private void SetBetGold(string str)
		{
			string[] rows = str.Split(new char[] { ';' });
			int idx = 0;
			// Each field after the first has the form "left-right,count"; e.g. "0-2,1" gives left
			// 0, right 2 and goldCount 1.
			BetRange[] temp = new BetRange[rows.Length - 1];

			for (int i = 1; i < rows.Length; i++)
			{
				string[] cols = rows[i].Split(new char[] { ',' });
				string[] cols1 = cols[0].Split(new char[] { '-' });
				BetRange br = new BetRange();
				br.left = System.Convert.ToInt32(cols1[0]);
				br.right = System.Convert.ToInt32(cols1[1]);
				br.goldCount = System.Convert.ToInt32(cols[1]);
				temp[idx] = br;
				idx++;
			}

			betRanges.Add(temp);
		}

		/// <summary>
		/// 设置金币大小比例(goldModel)的数据
		/// </summary>
		/// <param name="str">每行读取数据</param>
		private void SetGoldPercentage(string str)
		{
			string[] cols = str.Split(new char[] { ',' });
			int idx = 0;
			float start = 0;
			float[] temp = new float[cols.Length - 1];
			
			for (int i = 1; i < cols.Length; i++)
			{
				// Integer percentages are accumulated into thresholds, e.g. "m,50,30,20" gives
				// {0.5, 0.8, 1.0}.
				start += System.Convert.ToInt32(cols[i]) * 1f / 100;
				temp[idx] = start;
				idx++;
			}
			
			goldPercentages.Add(temp);
		}

		/// <summary>
		/// 设置房间信息(构造方法之前调用)
		/// </summary>
		/// <param name="roomType">房间等级（房间编号，0-4之间）.</param>
		/// <param name="baseScore">基数（底注）.</param>
		public void SetRoomInfo(int roomType, int baseScore)
		{
			_roomType = roomType;
			_baseScore = baseScore;
		}

		/// <summary>
		/// 根据下注金额获取显示的金币堆数索引（最少1个，最多5个）
		/// <param name="goldCount">金额.</param>
		/// <returns>金币堆对象数组中的索引</returns>(0代表剔除，实际显示金币堆有5个，1代表一个)
		/// </summary>
		public int GetMoneyStackIndex(int goldCount)
		{
			int bottomNoteCount = goldCount / _baseScore;
			// Unlike the other lookups, this one indexes by room level directly and needs at least
			// five rows. Each range excludes its lower bound and includes its upper one. E.g. base
			// 10 and amount 35 give 3 base bets, which matches a row like (1,3]. An amount that
			// matches no row returns 0.
			int[,] arr = goldStackRanges[this._roomType];

			if (bottomNoteCount > arr[0, 0] && bottomNoteCount <= arr[0, 1])
			{
				return 0;
			}else if (bottomNoteCount > arr[1, 0] && bottomNoteCount <= arr[1, 1])
			{
				return 1;
			}else if (bottomNoteCount > arr[2, 0] && bottomNoteCount <= arr[2, 1])
			{
				return 2;
			}else if (bottomNoteCount > arr[3, 0] && bottomNoteCount <= arr[3, 1])
			{
				return 3;
			}else if (bottomNoteCount > arr[4, 0])
			{
				return 4;
			}
            return 0;
		}

		/// <summary>
		/// 根据下注金额筹码比例获取需要下的筹码个数
		/// <param name="goldCount">下注的金额.</param>
		/// </summary>
		public int BottomNoteCountToGoldCount(int goldCount)
		{
			int bottomNoteCount = goldCount / _baseScore;
			BetRange[] arr = null;
			// A room level beyond the configured entries falls back to the last entry.
			if (_roomType > betRanges.Count - 1)
			{
				arr = betRanges[betRanges.Count - 1];
			}
			else
			{
				arr = betRanges[_roomType];
			}
			for (int i = 0; i < arr.Length; i++)
			{
				// The last range has no upper bound, and if nothing matches, 1 chip is used.
				if (i != arr.Length - 1)
				{
					if (bottomNoteCount > arr[i].left && bottomNoteCount <= arr[i].right)
					{
						return arr[i].goldCount;
					}
				}
				else
				{
					if (bottomNoteCount > arr[i].left)
					{
						return arr[i].goldCount;
					}
				}
			}
			return 1;
		}

		/// <summary>
		/// 获取每堆金币的大小比例个数
		/// </summary>
		/// <param name="count">个数</param>
		public int[] GetGoldModelCount(int count)
		{
			float[] arr = null;
			if (_roomType > goldPercentages.Count - 1)
			{
				arr = goldPercentages[goldPercentages.Count - 1];
			}
			else
			{
				arr = goldPercentages[_roomType];
			}
			int[] result = new int[3];
			float rn = 0.0f;
			for (int i = 0; i < count; i++)
			{
				// Random.value lies in [0,1]. With thresholds {0.5,0.8,1.0}, a draw of 0.6 adds to
				// result[1]. A draw above arr[2] falls in no bucket, so the three counts can sum
				// to less than count.
				rn = Random.value;
				if (rn >= 0 && rn < arr[0])
				{
					result[0]++;
				}
				if (rn >= arr[0] && rn < arr[1])
				{
					result[1]++;
				}
				if (rn >= arr[1] && rn <= arr[2])
				{
					result[2]++;
				}
			}
			return result;
		}


		/// <summary>
		/// 赌注对应的筹码范围结构
		/// </summary>
		public class BetRange
		{
			//左边赌注倍数
			public int left;
			//右边赌注倍数
			public int right;
			//筹码数量
			public int goldCount;
		}
	}
}
