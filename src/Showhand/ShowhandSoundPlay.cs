/*
 * Builds numeric sound IDs by joining decimal digit strings: game type, sound category, then
 * per-sound parts. The parsed UInt32 goes to AudioClipManager, through PlayBKSoundStart for music
 * and PlaySoundStart for the other sounds. The string starts with "024", so its leading zero is
 * dropped when parsed. Person and card-shape sounds also add a random variant digit from one
 * shared System.Random.
 */
using GameHall;
using System;

namespace Showhand
{
    /// <summary>
    /// 游戏声音播放类
    /// </summary>
    public class ShowhandSoundPlay
    {
        //游戏类型（24类）
        private const string GAMETYPE = "024";
        //背景音乐分类
        private const string BACKGROUNDSOUND = "02";
        //环境声音分类
        private const string ENVIRONMENTALSOUND = "03";
        //人物声音分类
        private const string PERSONSOUND = "04";
        //牌型声音分类
        private const string CARDSHAPESOUND = "05";
        //动作音效
        private const string EFFECTSOUND = "06";

        /// <summary>
        /// 表示音效动作的枚举（顺序不能修改）
        /// </summary>
        public enum EffectType
        {
            /// <summary>
            /// 看牌
            /// </summary>
            LookCard = 0,
            /// <summary>
            /// 赢
            /// </summary>
            Win = 1,
            /// <summary>
            /// 输
            /// </summary>
            Lose,
            /// <summary>
            /// 发牌
            /// </summary>
            DealCard,
            /// <summary>
            /// 大盲注下注
            /// </summary>
            BetFrontNote,
            /// <summary>
            /// 轮前下注
            /// </summary>
            BetBefore,
            /// <summary>
            /// 轮后下注
            /// </summary>
            BetAfter,
            /// <summary>
            /// 鼠标点击
            /// </summary>
            MouseClick,
            /// <summary>
            /// 计时器(Hu!)
            /// </summary>
            Timer,
            /// <summary>
            /// 胜利牌型同花顺
            /// </summary>
            TongHuaShun,
            /// <summary>
            /// 胜利牌型四条
            /// </summary>
            SiTiao,
            /// <summary>
            /// 胜利牌型葫芦
            /// </summary>
            HuLu
        }

        /// <summary>
        /// 表示人员动作的枚举
        /// </summary>
        public enum PersonAction
        {
            /// <summary>
            /// 过牌
            /// </summary>
            Check,
            /// <summary>
            /// 跟注
            /// </summary>
            Call,
            /// <summary>
            /// 加注
            /// </summary>
            Rise,
            /// <summary>
            /// 全下
            /// </summary>
            Allin,
            /// <summary>
            /// 看牌
            /// </summary>
            Look,
            /// <summary>
            /// 弃牌
            /// </summary>
            Fold,
            /// <summary>
            /// 大盲下注
            /// </summary>
            Bet
        }

        /// <summary>
        /// Shared by all calls to choose voice variants. Next(0, n) yields 0..n-1, and Next(0, 0)
        /// yields 0.
        /// </summary>
        private static System.Random random = new System.Random();

        /// <summary>
        /// 游戏内加载背景音乐
        /// </summary>
        public static void PlayBackgroundSoundInTable()
        {
            // Joins to "024020000", which parses as 24020000.
            string soundNum = GAMETYPE + BACKGROUNDSOUND + "00" + "00" ;
            AudioClipManager.Instance.PlayBKSoundStart(UInt32.Parse(soundNum), true);
        }
        
        /// <summary>
        /// 游戏外加载背景音乐
        /// </summary>
        public static void PlayBackgroundSound()
        {
            string soundNum = GAMETYPE + BACKGROUNDSOUND + "00" + "00";
            //比变判断是否是首次播放
            bool isPlay = AudioClipManager.Instance.BkSoundIsPlay();
            // Only starts the music when none is playing, whereas PlayBackgroundSoundInTable
            // always calls PlayBKSoundStart.
            if (!isPlay)
            {
                AudioClipManager.Instance.PlayBKSoundStart(UInt32.Parse(soundNum), true);
            }
            
        }
        
        /// <summary>
        /// 关闭背景音乐
        /// </summary>
        public static void StopBackgroundSound()
        {
            AudioClipManager.Instance.StopBKSound(); 
        }

        /// <summary>
        /// 播放环境音乐(代码有误暂时不用)(这里播放的声音对象就是环境音乐,当环境音乐还没有播放结束,此时退出进大厅后,环境声音就会异常)
        /// </summary>
        public static void PlayEnvironmentalSound()
        {
            // Goes through the same background call; category 03 gives 24030000.
            string soundNum = GAMETYPE + ENVIRONMENTALSOUND + "00" + "00";
            AudioClipManager.Instance.PlayBKSoundStart(UInt32.Parse(soundNum), true);
        }

        /// <summary>
        /// 播放人员行为语音聊天(说话，跟注，加注，全下等)
        /// </summary>
        public static void PlayPersonSound(int personNumber, JinHuaBar.Sex sex, PersonAction personAction)
        {
            // The number of voice variants for each action; this value is the exclusive bound of
            // the random index below.
            int actionSoundIndex = 0;
            switch (personAction)
            {
                case PersonAction.Check:
                    actionSoundIndex = 2;
                    break;
                case PersonAction.Call:
                    actionSoundIndex = 5;
                    break;
                case PersonAction.Rise:
                    actionSoundIndex = 4;
                    break;
                case PersonAction.Allin:
                    actionSoundIndex = 5;
                    break;
                case PersonAction.Look:
                    actionSoundIndex = 6;
                    break;
                case PersonAction.Fold:
                    actionSoundIndex = 6;
                    break;
                case PersonAction.Bet:
                    actionSoundIndex = 3;
                    break;
            }
            // Example: sex converting to 1, personNumber 2, Call (enum value 1) and index 3 join
            // to "024041213", parsed as 24041213. No part is padded, so a multi-digit personNumber
            // lengthens the ID. A string above UInt32.MaxValue makes Parse throw
            // OverflowException.
            int index = random.Next(0, actionSoundIndex);
            string soundNum = GAMETYPE + PERSONSOUND + Convert.ToInt32(sex) + personNumber + Convert.ToInt32(personAction) +
                              index;
            AudioClipManager.Instance.PlaySoundStart(UInt32.Parse(soundNum), false);
        }

        /// <summary>
        /// 播放牌型赢牌声音
        /// </summary>
        /// <param name="cardShape">枚举参数中对应索引</param>
        /// <param name="personNumber">人物编号</param>
        /// <param name="sex">人物性别</param>
        public static void PlayCardShapeSound(int cardShape, int personNumber, JinHuaBar.Sex sex)
        {
            // Shape IDs are 1-based, so cardShape 0 becomes 1. Shapes 1, 3, 6, 7 and 9 have one
            // variant and shapes 2, 4, 5 and 8 have two. Any other value leaves 0 variants, so the
            // variant digit is 0.
            int index = cardShape + 1;
            int cardShapeIndex = 0;
            switch (index)
            {
                case 1:
                case 3:
                case 6:
                case 7:
                case 9:
                    cardShapeIndex = 1;
                    break;
                case 2:
                case 4:
                case 5:
                case 8:
                    cardShapeIndex = 2;
                    break;
            }
            int temp = random.Next(0, cardShapeIndex);
            // Example: sex 0, personNumber 1, cardShape 1 (index 2) and variant 1 join to
            // "024050121", parsed as 24050121.
            string soundNum = GAMETYPE + CARDSHAPESOUND + Convert.ToInt32(sex) + personNumber + index + temp;
            AudioClipManager.Instance.PlaySoundStart(UInt32.Parse(soundNum), false);
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="effectType">枚举类型，表示对应的枚举值</param>
        public static void PlayEffectSound(EffectType effectType)
        {
            // Each listed effect maps to a two-digit code equal to its enum value, e.g. DealCard
            // (3) gives "03".
            string soundAction = string.Empty;
            switch (effectType)
            {
                case EffectType.LookCard:
                    soundAction = "00";
                    break;
                case EffectType.Win:
                    soundAction = "01";
                    break;
                case EffectType.Lose:
                    soundAction = "02";
                    break;
                case EffectType.DealCard:
                    soundAction = "03";
                    break;
                case EffectType.BetFrontNote:
                    soundAction = "04";
                    break;
                case EffectType.BetBefore:
                    soundAction = "05";
                    break;
                case EffectType.BetAfter:
                    soundAction = "06";
                    break;
                case EffectType.MouseClick:
                    soundAction = "07";
                    break;
                case EffectType.Timer:
                    soundAction = "08";
                    break;
                case EffectType.TongHuaShun:
                    soundAction = "09";
                    break;
                case EffectType.SiTiao:
                    soundAction = "10";
                    break;
                case EffectType.HuLu:
                    soundAction = "11";
                    break;
            }
            // DealCard gives "024060300", parsed as 24060300.
            string soundNum = GAMETYPE + EFFECTSOUND + soundAction + "00";
            AudioClipManager.Instance.PlaySoundStart(UInt32.Parse(soundNum), false);
        }
    }
}
