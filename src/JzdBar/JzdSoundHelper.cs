/*
 * Builds numeric sound ids for the game's audio from digit strings and passes them to the shared
 * GameHall.AudioClipManager to play or stop background music, effects and per-seat voice lines.
 * Each id joins the fixed game prefix, a category digit, the seat's sex value and seat number, a
 * clip index and a variant suffix, and is then parsed with uint.Parse. Playing a card runs in
 * stages: PlayCardSound plays an optional type effect, then coroutines hosted on Main.instance
 * wait for each clip's length before the spoken card voice and then the low-card warning. The
 * warning stage reads the seat's remaining card count from JzdDeskProxy and sends notifications to
 * the desk and menu mediators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameHall;
using DdzBar;
using PeldaVio.Comm;
using PeldaVio.GameHall;

namespace JzdBar
{
    /// <summary>
    /// 静子党音乐助手类
    /// </summary>
    public class JzdSoundHelper
    {
        //游戏总类。
        private const string GAMETYPE = "025";
        //插入或摇篮声。
        private const string INSTERTING = "1";

        //背景MUSIC
        private const string BACKGROUNDSOUND = "2";
        //背景MUSICindex
        private const string BGSOUNDINDEX = "0";
        //环境音
        private const string ENVIRONMENTALSOUND = "3";
        //环境音index
        private const string ENVIRONMENTALSOUNDINDEX = "0";
        //音效
        private const string EFFECTSOUND = "4";
        //发牌牌面单个声音总类。
        private const string PERSONSOUNDSINGLE = "5";
        //发牌牌面对声音总类。
        private const string PERSONSOUNDPAIR = "6";
        //发牌动作声音总类。
        private const string PERSONSOUNDPLAYCARD = "7";
        /// <summary>
        /// One shared generator picks which recorded variant of a voice line plays; because the
        /// class is a singleton, every call draws from the same sequence.
        /// </summary>
        private System.Random random = new System.Random();

        /// <summary>
        /// 构造函数
        /// </summary>
        private JzdSoundHelper()
        {
        }

        /// <summary>
        /// Created on first access through instance and kept for the rest of the run.
        /// </summary>
        private static JzdSoundHelper _singleton = null;

        /// <summary>
        /// Lazily creates the single helper on first read; the private constructor leaves this as
        /// the only way to get one.
        /// </summary>
        public static JzdSoundHelper instance
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new JzdSoundHelper();
                }
                return _singleton;
            }
        }

        /// <summary>
        /// 播放背景音
        /// </summary>
        public void PlayBgMusic()
        {
            // Ids are built as digit strings and then parsed. "025" + "0" + "2" + "0" + "000"
            // gives "025020000", which parses to 25020000 because the leading zero is dropped.
            string soundid = (GAMETYPE + "0" + BACKGROUNDSOUND + BGSOUNDINDEX + "000");
            // Starting only when nothing is playing keeps repeated calls from restarting the
            // looping track.
            bool isloop = GameHall.AudioClipManager.Instance.BkSoundIsPlay();
            if (isloop == false)
            {
                GameHall.AudioClipManager.Instance.PlayBKSoundStart(uint.Parse(soundid), true);
            }
        }
        /// <summary>
        /// 结束背景音
        /// </summary>
        public void StopDdzBkMusic()
        {
            GameHall.AudioClipManager.Instance.StopBKSound();
        }
        /// <summary>
        /// 服务器主动播放的音效
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public float PlayEffectSound(string index)
        {
            float times = 0;
            // Example: index "03" gives "025" + "4" + "03" + "000" = "025403000", parsed as
            // 25403000; index must contain only digits or uint.Parse throws.
            string soundid = GAMETYPE + EFFECTSOUND + index + "000";
            GameHall.AudioClipManager.Instance.PlaySoundStart(uint.Parse(soundid), false);
            // The clip length is returned so callers can wait that long before the next sound in a
            // sequence.
            times = GameHall.AudioClipManager.Instance.GetAudioTimes(uint.Parse(soundid));
            return times;
        }
        /// <summary>
        /// 停止一个音效播放
        /// </summary>
        /// <param name="index"></param>
        public void StopEffectSound(string index)
        {
            // Builds the id the same way as PlayEffectSound, so the same index stops the clip that
            // call started.
            string soundid = GAMETYPE + EFFECTSOUND + index + "000";
            GameHall.AudioClipManager.Instance.StopSound(uint.Parse(soundid));
        }

        /// <summary>
        /// 玩家的语音
        /// </summary>
        /// <param name="site"></param>
        /// <param name="index"></param>
        /// <param name="haction"></param>
        public float PlayHeroSoundEffect(int site, string index, HeroAction haction)
        {
            float times = 0;
            int some = 0;
            int maxsome = 0;
            // maxsome is the number of recorded variants for the action; the random pick below is
            // in 0..maxsome-1.
            switch (haction)
            {
                case HeroAction.Deauflt:
                case HeroAction.Baojing:
                case HeroAction.DuiHong5:
                case HeroAction.Fanchuai:
                    maxsome = 1;
                    break;
                case HeroAction.Jiaofen:
                case HeroAction.Chuai:
                case HeroAction.Meishi:
                    maxsome = 2;
                    break;
                case HeroAction.Zhadan:
                case HeroAction.Hong:
                    maxsome = 3;
                    break;
                case HeroAction.Wangzha:
                    maxsome = 4;
                    break;
                case HeroAction.Shunzi:
                case HeroAction.GuanPai:
                    maxsome = 5;
                    break;
                // maxsome stays 0 here, and Random.Next(0, 0) returns 0, so variant 0 is used.
                case HeroAction.Baopai:
                    break;
                case HeroAction.Buyao:
                    maxsome = 6;
                    break;
                case HeroAction.DuiHong4:
                case HeroAction.JianZiDing:
                    maxsome = 2;
                    break;
                default:
                    maxsome = 1;
                    break;
            }
            some = random.Next(0, maxsome);
            int sex = 0;
            sex = GetUserSexBySite((int)site);
            // Example: sex 1, site 2, index "19", variant 3 gives "025" + "7" + "1" + "2" + "19" +
            // "3" = "025712193", parsed as 25712193.
            string soundid = GAMETYPE + PERSONSOUNDPLAYCARD + sex + site + index + some;
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(soundid), false);
            // Returned so the caller can delay the following sound until this line finishes.
            times = AudioClipManager.Instance.GetAudioTimes(uint.Parse(soundid));
            return times;
        }
        /// <summary>
        /// 根据出牌类型获取某玩家出牌的具体语音编号。
        /// </summary>
        /// <param name="hvalue"></param>
        /// <returns></returns>
        private string GetPlayCardSoundFirstByCardType(int hvalue)
        {
            string fstr = string.Empty;
            // Card type codes map to an effect index; several types share one effect, and type 8
            // and any unlisted value give an empty string, meaning no leading effect.
            if (hvalue >= 0 && hvalue < 2 || hvalue == 9)
            {
                fstr = "03";
            }
            else if (hvalue >= 2 && hvalue < 4)
            {
                fstr = "12";
            }
            else if (hvalue >= 4 && hvalue < 6 || hvalue == 7)
            {
                fstr = "15";
            }
            else if (hvalue == 6)
            {
                fstr = "13";
            }
            else if (hvalue == 8)
            {
                fstr = string.Empty;
            }
            else if (hvalue == 10)
            {
                fstr = "12";
            }
            return fstr;
        }
        /// <summary>
        /// 玩家出牌声音
        /// </summary>
        /// <param name="hvalue"></param>
        /// <param name="nFirstCardid"></param>
        /// <param name="usite"></param>
        /// <param name="isfristsite"></param>
        public void PlayCardSound(int hvalue, int nFirstCardid, int usite, bool isfristsite)
        {
            //出牌类型
            float times = 0;
            // An empty result skips the effect and the second stage starts with zero delay.
            string fistid = GetPlayCardSoundFirstByCardType(hvalue);
            if (!string.IsNullOrEmpty(fistid))
            {
                times = PlayEffectSound(fistid);
            }
            else
            {
                times = 0;
            }
            // The class is not a component, so its coroutines run on Main.instance; the voice
            // waits for the effect length.
            Main.instance.StartCoroutine(PlayCardSoudSecond(hvalue, usite, nFirstCardid, isfristsite, times));
        }
        /// <summary>
        /// 第二段
        /// </summary>
        /// <returns></returns>
        private IEnumerator<WaitForSeconds> PlayCardSoudSecond(int hvalue, int usite, int nFirstCardid, bool isfristsite, float length)
        {
            // Waits until the leading effect from PlayCardSound has finished.
            yield return new WaitForSeconds(length);
            int sex = GetUserSexBySite(usite);
            //关牌
            bool isguanpai = false;
            // Types 2 and 3 played by a seat other than the first one get the single "19" line
            // instead of the type's own voice; the yield break also skips the warning stage.
            if (hvalue > 1 && hvalue < 4 && isfristsite == false)
            {
                isguanpai = true;
            }
            if (isguanpai)
            {
                PlayHeroSoundEffect(usite, "19", HeroAction.GuanPai);
                yield break;
            }

            float waitlength = 0;
            if (hvalue == 0)
            {
                //单张
                waitlength = this.PlaySingleCardSound(usite, nFirstCardid);
            }
            else if (hvalue == 1)
            {
                //对子
                waitlength = PlayPairCardSound(usite, nFirstCardid);
            }
            else if (hvalue == 2)
            {
                waitlength = PlayHeroSoundEffect(usite, "09", HeroAction.Shunzi);
            }
            else if (hvalue == 3)
            {
                //数字连炸单  带几（我们没有）
                waitlength = PlayHeroSoundEffect(usite, "23", HeroAction.Deauflt);
            }
            else if (hvalue == 4)
            {
                //炸单
                waitlength = PlayHeroSoundEffect(usite, "17", HeroAction.Zhadan);
            }
            else if (hvalue == 5)
            {
                //跑得快的是五十K   静子唐没有
                waitlength = PlayHeroSoundEffect(usite, "34", HeroAction.Hong);
            }
            else if (hvalue == 6)
            {
                //王炸   
                waitlength = PlayHeroSoundEffect(usite, "27", HeroAction.Wangzha);
            }
            else if (hvalue == 7)
            {
                //跑的快是对王    静子党没有这个语音描述
                waitlength = PlayHeroSoundEffect(usite, "32", HeroAction.DuiHong5);
            }
            else if (hvalue == 8)
            {
                //不出
                waitlength = PlayHeroSoundEffect(usite, "18", HeroAction.Buyao);
            }
            else if (hvalue == 9)
            {
                //跑的快炸五十K     静子党流6张的时候有
                waitlength = PlayHeroSoundEffect(usite, "31", HeroAction.DuiHong4);
            }
            else if (hvalue == 10)
            {
                //五张胡田        静子党流七张的时候有
                waitlength = PlayHeroSoundEffect(usite, "29", HeroAction.JianZiDing);
            }
            else
            {
                waitlength = 0;
            }
            // Type 8 gets no warning check, since no cards were played.
            if (hvalue != 8)
            {
                Main.instance.StartCoroutine(PlayCardSoundWarning(waitlength, usite));
            }
        }
        /// <summary>
        /// 报警灯语音
        /// </summary>
        /// <param name="len"></param>
        /// <param name="site"></param>
        /// <returns></returns>
        private IEnumerator<WaitForSeconds> PlayCardSoundWarning(float len, int site)
        {
            // Waits for the card voice to finish so the warning is not spoken over it.
            yield return new WaitForSeconds(len);
            JzdDeskProxy deskproxy = GameHall.GameFacade.Instance.RetrieveProxy("JzdDeskProxy") as JzdDeskProxy;
            // cardNum is indexed by the same seat value used for the sound ids.
            GetBaojingSound(deskproxy.cardNum[site], site);
        }
        /// <summary>
        /// 单牌语音
        /// </summary>
        /// <param name="site"></param>
        /// <param name="cardid"></param>
        private float PlaySingleCardSound(int site, int cardid)
        {
            float times = 0;
            int sex = 0;
            sex = GetUserSexBySite(site);
            // Single-card lines have three variants, picked as 0, 1 or 2.
            int index1 = random.Next(0, 3);
            // Example: sex 0, site 1, card 7, variant 2 gives "025" + "5" + "0" + "1" + "07" + "2"
            // = "025501072".
            string soundid = GAMETYPE + PERSONSOUNDSINGLE + sex + site + GetCardSoundIndex(cardid, false) + index1;
            GameHall.AudioClipManager.Instance.PlaySoundStart(uint.Parse(soundid), false);
            times = GameHall.AudioClipManager.Instance.GetAudioTimes(uint.Parse(soundid));
            return times;
        }
        /// <summary>
        /// 获取一对牌的牌值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ispair"></param>
        private string GetCardSoundIndex(int id, bool ispair)
        {
            // For a pair above 15 the card part is empty, so the id built by PlayPairCardSound is
            // two digits shorter.
            if (ispair && id > 15)
            {
                return string.Empty;
            }
            string sindex = string.Empty;
            // Pads to two digits so every card takes the same width in the id: 7 becomes "07", 12
            // stays "12".
            if (id < 10)
            {
                sindex = "0" + id;
            }
            else
            {
                sindex = id.ToString();
            }
            return sindex;
        }
        /// <summary>
        /// 对子牌语音
        /// </summary>
        /// <param name="site"></param>
        /// <param name="cardid"></param>
        private float PlayPairCardSound(int site, int cardid)
        {
            float times = 0;
            int sex = 0;
            sex = GetUserSexBySite(site);
            // Pair lines have a single variant, so the suffix is always "0".
            string soundid = GAMETYPE + PERSONSOUNDPAIR + sex + site + GetCardSoundIndex(cardid, true) + ("0");
            GameHall.AudioClipManager.Instance.PlaySoundStart(uint.Parse(soundid), false);
            times = GameHall.AudioClipManager.Instance.GetAudioTimes(uint.Parse(soundid));
            return times;
        }
        /// <summary>
        /// Converts the player's userSex into the digit used in sound ids: 1 becomes 0, 2 becomes
        /// 1, any other value passes through unchanged, and 0 is used when no table is loaded.
        /// </summary>
        private int GetUserSexBySite(int site)
        {
            int mod = 0;
            GameTable gametable = TableMessageEvent.m_gameTable;
            if(gametable != null)
            {
                TableSite table = gametable.GetTableSiteByDSite(site);
                mod = table.m_player.userSex;
                if (table.m_player.userSex == 1)
                {
                    mod = 0;
                }
                else if (table.m_player.userSex == 2)
                {
                    mod = 1;
                }
            }
            return mod;
        }
        /// <summary>
        /// 报警灯语音
        /// </summary>
        /// <param name="csize"></param>
        /// <param name="usite"></param>
        private void GetBaojingSound(int csize, int usite)
        {
            int sound = 0;
            // Only 1 to 3 remaining cards trigger the voice, light and label; 0 or 4 and more turn
            // the light off through the else branch.
            if (csize > 0 && csize < 4)
            {
                if (csize == 3)
                {
                    // Clip index falls as the count falls: 3 cards play "22", 2 play "21", 1 plays
                    // "20".
                    sound = 22;
                }
                else if (csize == 2)
                {
                    sound = 21;
                }
                else if (csize == 1)
                {
                    sound = 20;
                }
                string ccs = "就剩" + csize + "张了";
                // Baojing has one variant, so the id always ends in 0.
                PlayHeroSoundEffect(usite, sound.ToString(), HeroAction.Baojing);
                // The DeskInfo flag true shows the warning light for this seat, and the label
                // shows the remaining-card text.
                GameHall.GameFacade.Instance.SendNotification("JzdDeskMediatorshowbaojingdeng", new DeskInfo(usite, true));
                GameHall.GameFacade.Instance.SendNotification("JzdMenuMediatorshowintertinglabel", new HeroInfo(usite, ccs));
            }
            else
            {
                GameHall.GameFacade.Instance.SendNotification("JzdDeskMediatorshowbaojingdeng", new DeskInfo(usite, false));
            }
        }
        /// <summary>
        /// 插入摇篮声音
        /// </summary>
        /// <param name="index"></param>
        /// <param name="site"></param>
        public void PlayInsterTingSound(string index, int site)
        {
            int sex = GetUserSexBySite(site);
            // index must be at least five characters or Substring throws; the characters at
            // positions 3 and 4 are replaced by the seat's sex and seat number.
            string str1 = index.Substring(0, 3);
            string str2 = index.Substring(5);
            // Example: index "123456789", sex 0, site 2 gives "123" + "0" + "2" + "6789" =
            // "123026789".
            string str = str1 + sex + site + str2;
            UnityEngine.Debug.LogWarning("PlayInsterTingSount::::P" + sex + ",str1=" + str1 + ",str2=" + str2 + ",str=" + str + ",index:" + index);
            AudioClipManager.Instance.PlaySoundStart(uint.Parse(str), false);
        }

        /// <summary>
        /// Play the clock.
        /// </summary>
        /// <param name="isPlay">If set to <c>true</c> is play.</param>
        public void PlayeClockSound(bool isPlay)
        {
            // A fixed id, so the clock sound is the same for every seat.
            string soundId = "025414000";
            if (isPlay)
            {
                GameHall.AudioClipManager.Instance.PlaySoundStart(uint.Parse(soundId), false);
            }
            else
            {
                // Uses the same id as the play branch so the matching clip is stopped.
                GameHall.AudioClipManager.Instance.StopSound(uint.Parse(soundId));
            }
        }
    }
}
