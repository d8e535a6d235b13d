/*
 * Maps mahjong game sound requests to numeric clip ids and passes them to AudioClipManager to play
 * or stop. Every id is built by joining digit strings, starting with the game prefix and a
 * category digit, and is then read with uint.Parse, which drops the prefix's leading zero. Init
 * must run after AudioClipManager has filled _curSoundDict. It groups the clips whose ids start
 * with 214 or 215 into per-key lists, and PlayCardSound and PlayEventSound read those lists to
 * pick a random variant. All other sounds use fixed codes from GetNumber or from a name table,
 * with no lookup before playing.
 */
using System;
using System.Collections.Generic;
namespace GameHall
{
    /// <summary>
    /// 麻将的音效播放类
    /// </summary>
    public class MahjongSoundPlay
    {
        #region 音效类型
        /// <summary>
        /// Only the members that have a case in GetNumber get a two-digit code; StartLogo, Loading,
        /// WindowOpen and WindowClose have none there.
        /// </summary>
        public enum EffectType
        {
            StartLogo,//启动logo
            Loading,//加载界面
            Button,//按钮音效
            WindowOpen,//窗口开启
            WindowClose,//窗口关闭
            MatchPlayer,//匹配玩家音效
            Card,//洗牌音效
            MingPianSlider,//明牌推进的音效
            ZuoPaoTip,//坐炮提示的音效
            TiaoFuShow,//quan底牌翻开音效
            SendCard,//发牌音效
            ArrangementCard,//理牌音效
            DrawAcard,//摸牌音效
            TheCardsLow,//换牌时持牌音效
            TheCardsHight,//换牌时翻牌音效
            EventButtonShow,//按钮显示时的音效
            EventAnimation,//操作时动画的音效
            TimerTip,//一圈结束时下一圈提示
            HuPaiDianPaoLight,
            HuPaiLightnight,
            WinByOwnDrawButtonLight,//自摸时的点击按钮的光效
            WinByOwnDrawButtonBoom,//自摸时的自摸出牌的动画音效
            WinByOwnDrawShowCard,//自摸时摊牌音效
            PushCard,//自摸推牌的音效
            Win,// 赢时的声效
            FlowBureau,//流局的音效
            SettlementTitleCardShape,//结算时标题牌型动画声效
            FanXing,//计算番型声音
            HeJi,//计算和性时声效
            Seal,//算和性时印章动画提示声效
            SettlementMingPai,//结算时明牌翻出音效
            SettlementNumber,// 结算时分数变动音效
            SettlementGold,//结算时金币变动音效
            LuckBoxInTable,//台面上福袋音效
            LuckBoxOpen,//福袋开启时的播放音效
            LuckBoxTiaoFuOpen,//福袋开启后quan底牌提示时播放的音效
            LuckBoxCarbDown,//霹雳卡啦动画的声效
            RunnerRotation,//跑马灯S旋转的音效
            RunnerOver,//跑马灯消失时的音效
            OpenDoor,//拉开门动画音效
            OpenZuoPaoTiWindow,//点击坐炮提按钮图标后开门的效果
            UsedCard,//出牌的音效
            CardSort,//排序音效
            CardSortMore, //多个排序音效
            PengCardDown,//碰牌落地的音效
            ZiMoFire,
            Runner,
            Fire,
            zlsTimer,
        }
        #endregion
        /// <summary>
        /// Every id string begins with this prefix followed by one category digit below, so
        /// background ids start 0212; after uint.Parse the leading zero is gone, which is why Init
        /// matches clip ids by the prefixes 214 and 215.
        /// </summary>
        const string GAMETYPE = "021";//麻将类型
        const string BACKGROUNDSOUND = "2";//背景音标志
        const string EFFECTSOUND = "3";//特效音标志
        /// <summary>
        /// Categories 4 and 5 are the only ones that Init groups into random variants; categories
        /// 2, 3 and 6 are played by a fixed id.
        /// </summary>
        const string PERSONCARDSOUND = "4";//人物出牌音效
        const string EVENTSOUND = "5";//人物操作音效
        const string BAOFAN = "6"; //爆番的音效
        private static MahjongSoundPlay _instance;
        /// <summary>
        /// Created on first access and reused afterwards, so the dictionaries filled by Init stay
        /// in place between calls.
        /// </summary>
        public static MahjongSoundPlay Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MahjongSoundPlay();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Shared by PlayCardSound and PlayEventSound to choose a variant index within a group.
        /// </summary>
        private static System.Random random = new System.Random();
        /// <summary>
        /// Keyed by the first eight characters of a person-card sound id with the leading zero
        /// restored, e.g. clip 21411052 goes under 02141105; each list holds the variants of that
        /// key.
        /// </summary>
        private Dictionary<string, List<ResAudioClip>> cardDictionary = new Dictionary<string, List<ResAudioClip>>();
        /// <summary>
        /// Same keying as cardDictionary, but for category 5 ids, which start with 215 once parsed.
        /// </summary>
        private Dictionary<string, List<ResAudioClip>> eventDictionary = new Dictionary<string, List<ResAudioClip>>();
  
        /// <summary>
        /// 初始化音效分组
        /// </summary>
        public void Init()
        {
            //将麻将的牌音效元素给分离出来
            var tempDictionary = AudioClipManager.Instance._curSoundDict;
            // Clearing first lets Init be called again without appending duplicate clips to groups
            // that already exist.
            if (cardDictionary.Count > 0)
            {
                cardDictionary.Clear();
            }
            if (eventDictionary.Count > 0)
            {
                eventDictionary.Clear();
            }
            // Both checks run for every clip, but since the two prefixes differ, a clip lands in
            // at most one dictionary.
            foreach (ResAudioClip rac in tempDictionary.Values)
            {
                string strId = rac.id.ToString();
                // IndexOf equal to 0 means the numeric id starts with 214, i.e. category 4 after
                // the dropped zero. Such ids need at least seven digits, because Substring(0, 7)
                // throws on shorter strings.
                if (strId.IndexOf("214") == 0)
                {
                    // Worked example: ids 21411050, 21411051 and 21411052 all cut to 2141105 and,
                    // with the zero put back, share key 02141105 with a list of three clips.
                    string newStrId = strId.Substring(0, 7);
                    newStrId = "0" + newStrId;
                    if (cardDictionary.ContainsKey(newStrId))
                    {
                        cardDictionary[newStrId].Add(rac);
                    }
                    else
                    {
                        var audioClip = new List<ResAudioClip>();
                        audioClip.Add(rac);
                        cardDictionary.Add(newStrId, audioClip);
                    }
                }
                // Same grouping for category 5 ids, which PlayEventSound reads.
                if (strId.IndexOf("215") == 0)
                {
                    string newStrId = strId.Substring(0, 7);
                    newStrId = "0" + newStrId;
                    if (eventDictionary.ContainsKey(newStrId))
                    {
                        eventDictionary[newStrId].Add(rac);
                    }
                    else
                    {
                        var audioClip = new List<ResAudioClip>();
                        audioClip.Add(rac);
                        eventDictionary.Add(newStrId, audioClip);
                    }
                }
            }
        }


        /// <summary>
        /// 播放背景音(在麻将桌面上要播的)
        /// </summary>
        public void PlayBackgroundSoundInTable()
        {
            // Builds 021200000, parsed as 21200000; unlike PlayBackgroundSound, this starts the
            // track even when background sound is already playing.
            var id = GAMETYPE + BACKGROUNDSOUND + "00000";
            AudioClipManager.Instance.PlayBKSoundStart(uint.Parse(id), true);
        }

        /// <summary>
        /// 播放背景音
        /// </summary>
        public void PlayBackgroundSound()
        {
            var id = GAMETYPE + BACKGROUNDSOUND + "00000";
            // Checked first so that a call while music already plays does not restart it.
            var result = AudioClipManager.Instance.BkSoundIsPlay();
            if (!result)
            {
                AudioClipManager.Instance.PlayBKSoundStart(uint.Parse(id), true);
            }
        }

        /// <summary>
        /// 停止背景音
        /// </summary>
        public void StopBackgroundSound()
        {
            AudioClipManager.Instance.StopBKSound();
        }

        /// <summary>
        /// 播放游戏特效音乐
        /// </summary>
        /// <param name="effectType"></param>
        public void PlayGameEffectSound(EffectType effectType)
        {
            var number = GetNumber(effectType);
            // The layout is prefix, category 3, 00, the two-digit code and a trailing 0: Card
            // gives 021300010, parsed as 21300010. For types without a code GetNumber returns an
            // empty string, which gives 0213000 and id 213000.
            var id = GAMETYPE + EFFECTSOUND + "00" + number + "0";
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
        }

        public void StopZiMoEffectSound()
        {
            // 25 is the code GetNumber returns for WinByOwnDrawButtonLight, so this stops the id
            // 21300250 that PlayGameEffectSound builds for that type.
            var id = GAMETYPE + EFFECTSOUND + "00" + 25 + "0";
            AudioClipManager.Instance.StopSound(uint.Parse(id));
        }

        public void StopRunnerSound()
        {
            // 52 matches the code for EffectType.Runner, so this stops 21300520.
            var id = GAMETYPE + EFFECTSOUND + "00" + 52 + "0";
            AudioClipManager.Instance.StopSound(uint.Parse(id));
        }


        public void StopZlsTimerSound()
        {
            // 54 matches the code for EffectType.zlsTimer, so this stops 21300540.
            var id = GAMETYPE + EFFECTSOUND + "00" + 54 + "0";
            AudioClipManager.Instance.StopSound(uint.Parse(id));
        }

        /// <summary>
        /// Builds the id exactly as PlayGameEffectSound does, so any type played there can be
        /// stopped here.
        /// </summary>
        public void StopEffectSound(EffectType effectType)
        {
            var number = GetNumber(effectType);
            var id = GAMETYPE + EFFECTSOUND + "00" + number + "0";
            AudioClipManager.Instance.StopSound(uint.Parse(id));
        }

        /// <summary>
        /// 流局声音
        /// </summary>
        /// <param name="cardCount"></param>
        public void PlayFlowBureauEffectSound(int cardCount)
        {
            // The appended number is how far cardCount falls below 22. A cardCount of 20 gives 2
            // and the string 02130002, parsed as 2130002; a cardCount of 10 gives 12 and
            // 021300012. Above 22, dis is negative, a minus sign enters the string and uint.Parse
            // throws.
            var dis = 22 - cardCount;
            var id = GAMETYPE + EFFECTSOUND + "000" + dis;
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
        }

        /// <summary>
        /// 播放爆番的声音
        /// </summary>
        /// <param name="fanName"></param>
        public void PlayBaoFanSound(string fanName)
        {
            // A name that is not listed leaves number empty, so the id string becomes 0216100 and
            // 216100 is played.
            var number = string.Empty;
            switch (fanName)
            {
                case "三边":
                    number = "00";
                    break;
                case "三砸":
                    number = "01";
                    break;
                case "三钻":
                    number = "02";
                    break;
                case "四边":
                    number = "03";
                    break;
                case "四砸":
                    number = "04";
                    break;
                case "四钻":
                    number = "05";
                    break;
                case "十三不靠":
                    number = "06";
                    break;
                case "二五八将":
                    number = "07";
                    break;
                case "边张":
                    number = "08";
                    break;
                case "单吊":
                    number = "09";
                    break;
                case "大小五":
                    number = "10";
                    break;
                case "底":
                    number = "11";
                    break;
                case "地胡":
                    number = "12";
                    break;
                case "断幺九":
                    number = "13";
                    break;
                case "够扇":
                    number = "14";
                    break;
                case "孤将":
                    number = "15";
                    break;
                case "混一色":
                    number = "16";
                    break;
                case "坎张":
                    number = "17";
                    break;
                case "卡五魁":
                    number = "18";
                    break;
                case "孤连六":
                    number = "19";
                    break;
                case "门清":
                    number = "20";
                    break;
                case "七对":
                    number = "21";
                    break;
                case "清一色":
                    number = "22";
                    break;
                case "缺门":
                    number = "23";
                    break;
                case "四归一":
                    number = "24";
                    break;
                case "天胡":
                    number = "25";
                    break;
                case "一边高":
                    number = "26";
                    break;
                case "一条龙":
                    number = "27";
                    break;
                case "中发白":
                    number = "28";
                    break;
            }
            // The layout is prefix, category 6, 10, the two-digit fan code and a trailing 0: 清一色
            // gives 021610220, parsed as 21610220.
            var id = GAMETYPE + BAOFAN + "10" + number + "0";
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
        }

        /// <summary>
        /// 播放人物出牌的音效
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="sex"></param>
        /// <param name="personNumber"></param>
        public void PlayCardSound(string cardNumber, PersonSex sex, int personNumber)
        {
            // The sex value as an int, personNumber and cardNumber must add up to four characters
            // to match an eight-character key from Init; sex 1, person 1 and card 05 give
            // 02141105.
            var id = GAMETYPE + PERSONCARDSOUND + Convert.ToInt32(sex) + personNumber + cardNumber;
            List<ResAudioClip> audioClips = null;
            // If no group has this key, or Init has not run yet, the method returns without
            // playing anything.
            if (cardDictionary.ContainsKey(id))
            {
                audioClips = cardDictionary[id];
            }
            else
            {
                return;
            }
            // Picks an index from 0 to count minus one and appends it as the variant digit; with
            // three clips under 02141105, index 2 plays 21411052. The played id exists only if the
            // variants' last digits run from 0 upward with no gaps.
            var randomNumber = random.Next(0, audioClips.Count);
            var playId = id + randomNumber;
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(playId), false);
        }

        /// <summary>
        /// 播放人物操作音效
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="sex"></param>
        /// <param name="personNumber"></param>
        public void PlayEventSound(string cardNumber, PersonSex sex, int personNumber)
        {
            // Same scheme as PlayCardSound with category 5, so keys come from eventDictionary and
            // the matching clip ids start with 215.
            var id = GAMETYPE + EVENTSOUND + Convert.ToInt32(sex) + personNumber + cardNumber;
            List<ResAudioClip> audioClips = null;
            if (eventDictionary.ContainsKey(id))
            {
                audioClips = eventDictionary[id];
            }
            else
            {
                return;
            }
            // As in PlayCardSound, the random index becomes the final digit of the played id.
            var randomNumber = random.Next(0, audioClips.Count);
            var playId = id + randomNumber;
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(playId), false);
        }

        /// <summary>
        /// 获取声音类型的编号
        /// </summary>
        /// <param name="effectType"></param>
        /// <returns></returns>
        private string GetNumber(EffectType effectType)
        {
            // The codes returned are 00 to 12 and 23 to 54; 13 to 22 are never produced here.
            // Types without a case fall to default and keep the empty string, which callers join
            // into the id as it is.
            var result = string.Empty;
            switch (effectType)
            {
                case EffectType.MatchPlayer:
                    result = "00";
                    break;
                case EffectType.Card:
                    result = "01";
                    break;
                case EffectType.MingPianSlider:
                    result = "02";
                    break;
                case EffectType.ZuoPaoTip:
                    result = "03";
                    break;
                case EffectType.TiaoFuShow:
                    result = "04";
                    break;
                case EffectType.SendCard:
                    result = "05";
                    break;
                case EffectType.ArrangementCard:
                    result = "06";
                    break;
                case EffectType.DrawAcard:
                    result = "07";
                    break;
                case EffectType.TheCardsLow:
                    result = "08";
                    break;
                case EffectType.TheCardsHight:
                    result = "09";
                    break;
                case EffectType.EventButtonShow:
                    result = "10";
                    break;
                case EffectType.EventAnimation:
                    result = "11";
                    break;
                case EffectType.TimerTip:
                    result = "12";
                    break;
                case EffectType.HuPaiDianPaoLight:
                    result = "23";
                    break;
                case EffectType.HuPaiLightnight:
                    result = "24";
                    break;
                case EffectType.WinByOwnDrawButtonLight:
                    result = "25";
                    break;
                case EffectType.WinByOwnDrawButtonBoom:
                    result = "26";
                    break;
                case EffectType.WinByOwnDrawShowCard:
                    result = "27";
                    break;
                case EffectType.PushCard:
                    result = "28";
                    break;
                case EffectType.Win:
                    result = "29";
                    break;
                case EffectType.FlowBureau:
                    result = "30";
                    break;
                case EffectType.SettlementTitleCardShape:
                    result = "31";
                    break;
                case EffectType.FanXing:
                    result = "32";
                    break;
                case EffectType.HeJi:
                    result = "33";
                    break;
                case EffectType.Seal:
                    result = "34";
                    break;
                case EffectType.SettlementMingPai:
                    result = "35";
                    break;
                case EffectType.SettlementNumber:
                    result = "36";
                    break;
                case EffectType.SettlementGold:
                    result = "37";
                    break;
                case EffectType.LuckBoxInTable:
                    result = "38";
                    break;
                case EffectType.LuckBoxOpen:
                    result = "39";
                    break;
                case EffectType.LuckBoxTiaoFuOpen:
                    result = "40";
                    break;
                case EffectType.LuckBoxCarbDown:
                    result = "41";
                    break;
                case EffectType.RunnerRotation:
                    result = "42";
                    break;
                case EffectType.RunnerOver:
                    result = "43";
                    break;
                case EffectType.OpenDoor:
                    result = "44";
                    break;
                case EffectType.OpenZuoPaoTiWindow:
                    result = "45";
                    break;
                // Button maps to 46 although it comes early in the enum; codes follow this table,
                // not the declaration order.
                case EffectType.Button:
                    result = "46";
                    break;
                case EffectType.UsedCard:
                    result = "47";
                    break;
                case EffectType.CardSort:
                    result = "48";
                    break;
                case EffectType.CardSortMore:
                    result = "49";
                    break;
                case EffectType.PengCardDown:
                    result = "50";
                    break;
                case EffectType.ZiMoFire:
                    result = "51";
                    break;
                case EffectType.Runner:
                    result = "52";
                    break;
                case EffectType.Fire:
                    result = "53";
                    break;
                case EffectType.zlsTimer:
                    result = "54";
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
