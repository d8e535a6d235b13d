/*
 * Turns server command strings for a three-seat card table into PureMVC notifications for the
 * desk, menu, poker, hand-poker and lucky-box mediators, and keeps the small amount of table state
 * those commands depend on. Each public handler decodes leading single digits by subtracting 48
 * from the character code, and splits the rest on ';' or ','. DealUpdateCards fills cardNum, which
 * PlayCardS, ShowUserTalk, ShowChupaiButtons and ReCommingGame later reduce or read. DealCommandsG
 * and ReCommingGame set _nDizhuSite, which the call-score and settlement handlers compare seats
 * against. DealCommandsPlayeCard and Settlement reset the per-round counters, and ReCommingGame
 * rebuilds the whole view after a reconnect.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using System.Collections.Generic;
using PeldaVio.GameHall;
using GameHall;
using PeldaVio.Comm;

namespace DdzBar
{
    /// <summary>
    /// Seat 0 is handled as the local player: only it gets the jiaofen, chuai and play buttons and
    /// the hand-card list, and in ShowChupaiButtons its clock time comes from the local client.
    /// Seats 1 and 2 are driven by counts and server times. A PureMVC Proxy is not a MonoBehaviour,
    /// so its timed sequences run as coroutines started on Main.instance.
    /// </summary>
    public class DdzDeskProxy : Proxy
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor, so the facade registers and
        /// looks up this proxy under this string.
        /// </summary>
        public new const string NAME = "DdzDeskProxy";
        /// <summary>
        /// Gate for the dizhu change effect. DealCommandsG sends the effect only while this is 0
        /// and then increments it, so repeated G commands in one round play it once.
        /// DealCommandsPlayeCard and Settlement set it back to 0.
        /// </summary>
        private int _nSetHeroHeadCount;
        //地主位置
        private int _nDizhuSite = -1;
        /// <summary>
        /// -1 means no seat is recorded. ShowCallScore sets it only on a score-1 chuai while
        /// _nDizhuSite is already known, and the fan chuai branch reads it to aim the animation.
        /// </summary>
        private int _nChuaiSite = -1;
        private bool _isShowDipai;
        /// <summary>
        /// Per-seat card counts, with index 0 for the local seat. DealUpdateCards fills them.
        /// PlayCardS and ShowUserTalk reduce them by the number of comma-separated cards in each
        /// play. The counts are checked against zero to send "Q" for seat 0 and to switch off the
        /// baojingdeng for seats 1 and 2.
        /// </summary>
        public int[] cardNum = new int[3] { 0, 0, 0 };
        private bool _isClickBgTop;
        private bool _isSelecteExit;
        private bool _isEmptyDesk;
        private bool _isTuoGuanIng;
        private bool _isGameIng = false;
        private float _totalTime = 1;
        public int NChuaiSite
        {
            set { _nChuaiSite = value; }
            get { return _nChuaiSite; }
        }
        public bool IsClickBgTop
        {
            set { _isClickBgTop = value; }
            get { return _isClickBgTop; }
        }
        public bool IsShowDipai
        {
            set { _isShowDipai = value; }
            get { return _isShowDipai; }
        }
        public int NDizhuSite
        {
            set { _nDizhuSite = value; }
            get { return _nDizhuSite; }
        }
        public bool IsSelecteExit
        {
            set { _isSelecteExit = value; }
            get { return _isSelecteExit; }
        }
        public bool IsEmptyDesk
        {
            set { _isEmptyDesk = value; }
            get { return _isEmptyDesk; }
        }
        public bool IsTuoGuanIng
        {
            set { _isTuoGuanIng = value; }
            get { return _isTuoGuanIng; }
        }

        public bool IsGameIng
        {
            set
            {
                _isGameIng = value;
            }
            // The getter ignores what the setter stored. Every read overwrites _isGameIng with
            // whether ClientMessageEvent.g_client.isreconn_game equals 1, so a set value lasts
            // only until the next read.
            get
            {
                if (ClientMessageEvent.g_client.isreconn_game == 1)
                {
                    _isGameIng = true;
                }
                else
                {
                    _isGameIng = false;
                }
                return _isGameIng;
            }
        }
        private float _passtime = 0;

        public float Passtime
        {
            set { _passtime = value; }
            get { return _passtime; }
        }
        public float TotalTime
        {
            set { _totalTime = value; }
            get { return _totalTime; }
        }
        private float _expTime = 0;

        public float ExpTime
        {
            set { _expTime = value; }
            get { return _expTime; }
        }
        private bool _isFirstloginGame = true;
        public bool IsFirstloginGame
        {
            set
            {
                _isFirstloginGame = value;
            }
            get
            {
                return _isFirstloginGame;
            }
        }

        /// <summary>
        /// ShowChupaiButtons sets this when the button-type digit is 5 or more. While it is true,
        /// the local seat gets the yaobuqi button instead of the normal play buttons.
        /// </summary>
        private bool _isYaobuqi = false;

        public bool IsYaobuqi
        {
            get { return _isYaobuqi; }
            set { _isYaobuqi = value; }
        }

        /// <summary>
        /// Seat whose turn it is, and -1 before any turn. DealCommandsCallScore and
        /// ShowChupaiButtons write it.
        /// </summary>
        private int nWhichtalk = -1;

        public int NWhichtalk
        {
            get { return nWhichtalk; }
            set { nWhichtalk = value; }
        }

        /// <summary>
        /// Incremented on each deal and on each reconnect that finds a dizhu. DealCommandsPlayeCard
        /// shows the duihuan huafei popup only while this is still 0.
        /// </summary>
        private int shouDuihuanHuafeiQipaoIndex;
        public int ShouDuihuanHuafeiQipaoIndex
        {
            set { shouDuihuanHuafeiQipaoIndex = value; }
            get { return shouDuihuanHuafeiQipaoIndex; }
        }
        public DdzDeskProxy()
            : base(NAME)
        {

        }

        /// <summary>
        /// Starts a new round. It resets the counters and each seat's animation, label, clock,
        /// highlight, baojingdeng, head and played cards. It then passes the ';'-separated deal to
        /// the hand-poker mediator, and opens and updates the lucky box last. clearmyhandpoker is
        /// sent before "send poker", so the clear comes ahead of the new cards.
        /// </summary>
        public void DealCommandsPlayeCard(string cmd)
        {
            DdzSoundHelper.instance.PlayBgMusic();

            _nSetHeroHeadCount = 0;
            // jCount counts zero-score jiaofen replies in DealCommandsShowCallScore. It restarts
            // at each deal, each G command, each settlement and each reconnect that finds a dizhu.
            PokerManager.instance.jCount = 0;
            SendNotification("DdzMenuMediatorhidechupaibuttons");
            SendNotification("DdzMenuMediatorhide jiaofen button");
            SendNotification("openluckybox", LuckyType.Update);
            SendNotification("DdzDeskMediatorsetbtninstertingactive", true);
            SendNotification("LuckBoxMediatorsetbtnboxenable", true);
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", true);
            SendNotification("DdzMenuMediatorsetbuttonexittoggleactive", true);
            SendNotification("DdzMenuMediatorsetbtnexitatendenable", true);
            SendNotification("DdzMenuMediatorsetbtnexitbisai", true);
            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.Idle));
                SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(i));
                SendNotification("DdzDeskMediatorshowshineanmition", new DeskInfo(i, false));
                SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
                GameFacade.Instance.SendNotification("DdzDeskMediatorsetnomalhead", i);
            }
            for (int j = 0; j < 3; j++)
            {
                SendNotification("DdzPokerMediatorclearsendpokerbysite", j);
            }
            SendNotification("DdzHandPokerMediatorclearmyhandpoker");
            SendNotification("DdzPokerMediatorcleardipai");
            SendNotification("DdzHandPokerMediatorsetmypokerbg", true);
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
            IsShowDipai = false;
            string resultInfo = cmd;
            // The tokens are not parsed here; the hand-poker mediator receives the whole array.
            string[] tokens = resultInfo.Split(';');
            SendNotification("DdzHandPokerMediatorsend poker", tokens);
            for (int j = 0; j < 3; j++)
            {
                SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(j, AnmiName.chipai));
            }




            SendNotification("openluckybox", LuckyType.Open);
            SendNotification("openluckybox", LuckyType.Update);
            // Example: on the first deal the index is 0, so true is sent and the index becomes 1.
            // Later deals send false.
            SendNotification("LuckBoxMediatorsetduihuafeipopactive", shouDuihuanHuafeiQipaoIndex == 0);
            shouDuihuanHuafeiQipaoIndex++;
            DdzSoundHelper.instance.PlayEffectSound("07");
        }

        /// <summary>
        /// Expects "beishu,difen". For "3,100" the beishu label gets "3" and the difen label gets
        /// "100". A string without a comma throws IndexOutOfRangeException at tokens[1].
        /// </summary>
        public void DealCommandsUpdateDifenbeishu(string cmd)
        {
            string resultInfo = cmd;
            string[] tokens = resultInfo.Split(',');
            SendNotification("DdzMenuMediatorupdatedifen", tokens[1]);
            SendNotification("DdzMenuMediatorupdatebeishu", tokens[0]);
        }

        /// <summary>
        /// Layout: a digit operCode, a digit seat, optional text up to the first comma, then the
        /// time after that comma. Example "02,15": operCode 0, talkPosition 2, time 15 plus 3 for a
        /// non-local seat, which gives 18. operCode 0, 1 and 2 select the jiaofen, chuai and fan
        /// chuai phases. Any other value gets only the steps before the branches.
        /// </summary>
        public void DealCommandsCallScore(string cmd)
        {
            SendNotification("DdzPokerMediatorshowdipaiback");
            // Subtracting 48, the code of '0', turns a digit character into its value, so only
            // single-digit codes and seats fit.
            int operCode = cmd[0] - 48;
            int talkPosition = cmd[1] - 48;
            string[] tokens = cmd.Split(new char[] { ',' });
            float time = float.Parse(tokens[1]);
            if (talkPosition > 0)
            {
                time += 3;
            }
            NWhichtalk = talkPosition;
            // The highlight is switched off only in the chuai phase, operCode 1.
            SendNotification("DdzDeskMediatorshowshineanmition", new DeskInfo(talkPosition, operCode != 1));
            SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(talkPosition, time, operCode == 0));
            // These buttons, the lucky-box buttons and the exit-at-end button are enabled while
            // another seat is acting, and disabled on the local seat's turn.
            SendNotification("DdzDeskMediatorsetbtninstertingactive", talkPosition != 0);
            if (talkPosition == 0)
            {
                SendNotification("InterestingMediatorBouncePage");
            }
            SendNotification("LuckBoxMediatorsetbtnboxenable", talkPosition != 0);
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", talkPosition != 0);
            SendNotification("DdzMenuMediatorsetbtnexitatendenable", talkPosition != 0);
            SendNotification("DdzMenuMediatorhide jiaofen button");
            SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(talkPosition, string.Empty));//清除talk文字
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
            if (operCode == 0)
            {
                Main.instance.StartCoroutine(PlayLook(talkPosition));
                if (talkPosition == 0)
                {
                    // The text between the two leading digits and the first comma is passed to the
                    // jiaofen button.
                    string cmdinfo = tokens[0].Substring(2);
                    SendNotification("DdzMenuMediatorshow jiaofen button", cmdinfo);
                }
                else
                {
                    SendNotification("DdzMenuMediatorhide jiaofen button");
                }
                // The acting seat plays daiji and the other two play chipai.
                for (int i = 0; i < 3; i++)
                {
                    if (i == talkPosition)
                    {
                        SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.daiji));
                    }
                    else
                    {
                        SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                    }
                }
            }
            else if (operCode == 1)
            {
                SendNotification("DdzMenuMediatorhide jiaofen button");
                // Seats other than _nDizhuSite play daiji and the dizhu seat plays chipai. If
                // _nDizhuSite is still -1, no seat matches, so all three play daiji.
                for (int i = 0; i < 3; i++)
                {
                    if (i != _nDizhuSite)
                    {
                        SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.daiji));
                    }
                    else
                    {
                        SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                    }
                }
                // -1 makes PlayLook turn each seat toward itself.
                Main.instance.StartCoroutine(PlayLook(-1));
                if (talkPosition == 0)
                {
                    SendNotification("DdzMenuMediatorshow chuai button");
                }
                else
                {
                    SendNotification("DdzMenuMediatorhide chuai button");
                }
                SendNotification("DdzMenuMediatorshowchuaiorfanchuailabel", 0);

            }
            else if (operCode == 2)
            {
                SendNotification("DdzMenuMediatorhide jiaofen button");
                SendNotification("DdzMenuMediatorhide chuai button");
                Main.instance.StartCoroutine(PlayLook(NDizhuSite));
                // This is the reverse of the chuai phase: the dizhu seat plays daiji and the
                // others play chipai.
                for (int i = 0; i < 3; i++)
                {
                    if (i != _nDizhuSite)
                    {
                        SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                    }
                    else
                    {
                        SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.daiji));
                    }
                }
                if (talkPosition == 0)
                {
                    SendNotification("DdzMenuMediatorshow fan chuai button");
                }
                else
                {
                    SendNotification("DdzMenuMediatorhide fan chuai button");
                }
                SendNotification("DdzMenuMediatorshowchuaiorfanchuailabel", 1);
            }
        }

        /// <summary>
        /// Waits 0.2 s, then sends one look notification per seat, 0.1 s apart, about 0.5 s in
        /// total. With nPos -1 each seat i gets HeroInfo(i, i); otherwise every seat gets nPos as
        /// its target. Each call starts a separate coroutine, so several can overlap.
        /// </summary>
        IEnumerator PlayLook(int nPos)
        {
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.1f);
                if (nPos != -1)
                {
                    SendNotification("DdzDeskMediatorplaylookanybody", new HeroInfo(i, nPos));
                }
                else
                {
                    SendNotification("DdzDeskMediatorplaylookanybody", new HeroInfo(i, i));
                }
            }
        }
        /// <summary>
        /// Three digits: operCode, seat and score. Example "021": jiaofen phase, seat 2, score 1.
        /// It shows TextInfo.jiaofen[1] and plays sound "01". The score indexes the TextInfo
        /// arrays, so a digit past their length throws.
        /// </summary>
        public void DealCommandsShowCallScore(string cmd)
        {
            int operCode = cmd[0] - 48;
            int talkPosition = cmd[1] - 48;
            int score = cmd[2] - 48;
            SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(talkPosition));
            SendNotification("DdzMenuMediatorhide jiaofen button");
            // Example: three zero-score jiaofen replies raise jCount to 3, which passes the > 2
            // check. From then on, jiaofen replies set the table message delay to 0.25 s until
            // jCount is reset.
            if (operCode == 0 && score == 0)
            {
                PokerManager.instance.jCount++;
            }
            if (operCode == 0 && PokerManager.instance.jCount > 2)
            {
                TableMessageEvent.SetMessageDelayTime(0.25f);
            }
            // A reply from another seat hides the disconnection bubble.
            if (talkPosition > 0)
            {
                GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");
            }
            switch (operCode)
            {
                case 0:
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(talkPosition, TextInfo.jiaofen[score]));
                    DdzSoundHelper.instance.PlayHeroSoundEffect(talkPosition, "0" + score, HeroAction.Jiaofen);
                    break;
                case 1:
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(talkPosition, TextInfo.chuai[score]));
                    SendNotification("DdzDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(talkPosition, 0, score == 1));
                    // The chuai seat is recorded and animated only once the dizhu seat is known.
                    // While _nDizhuSite is -1, only the label, icon and sound are shown.
                    if (score == 1 && _nDizhuSite != -1)
                    {
                        SendNotification("DdzDeskMediatorplaychuaianmition", new HeroInfo(talkPosition, _nDizhuSite));
                        _nChuaiSite = talkPosition;
                    }
                    if (score == 1)
                    {
                        DdzSoundHelper.instance.PlayHeroSoundEffect(talkPosition, "07", HeroAction.Chuai);
                    }
                    else
                    {
                        DdzSoundHelper.instance.PlayHeroSoundEffect(talkPosition, "04", HeroAction.Meishi);
                    }
                    if (talkPosition == 0)
                    {
                        SendNotification("DdzMenuMediatorhide chuai button");
                    }
                    break;
                case 2:
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(talkPosition, TextInfo.fanchuai[score]));
                    SendNotification("DdzDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(talkPosition, 1, score == 1));
                    // Animates from the dizhu seat toward the recorded chuai seat. It is skipped
                    // when no chuai seat has been recorded.
                    if (score == 1 && _nChuaiSite != -1)
                    {
                        SendNotification("DdzDeskMediatorplaychuaianmition", new HeroInfo(_nDizhuSite, _nChuaiSite));
                    }
                    if (score == 1)
                    {
                        DdzSoundHelper.instance.PlayHeroSoundEffect(talkPosition, "08", HeroAction.Fanchuai);
                    }
                    else
                    {
                        DdzSoundHelper.instance.PlayHeroSoundEffect(talkPosition, "04", HeroAction.Meishi);
                    }
                    if (talkPosition == 0)
                    {
                        SendNotification("DdzMenuMediatorhide fan chuai button");
                    }
                    break;
                default:
                    break;
            }
            // For any operCode, a score of 0 ends with the yaotou animation on that seat.
            SendNotification("DdzDeskMediatorshowyaotouanmition", new HeroInfo(talkPosition, score == 0));
        }

        /// <summary>
        /// Layout "hand;count1;count2". Field 0 is the local hand as a comma list, or "0" when
        /// empty. Later fields are card counts for seats 1 and 2, and "-1" leaves a seat unchanged.
        /// Example "3,5,9;17;16" sets cardNum to {3, 17, 16}. Input without a ';' is ignored.
        /// </summary>
        public void DealUpdateCards(string cmd)
        {
            string resultInfo = cmd;
            if (!string.IsNullOrEmpty(resultInfo) && resultInfo.Contains(";"))
            {
                string[] tokens = resultInfo.Split(new char[] { ';' });
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (tokens[i].ToString() != "-1")
                    {
                        if (i == 0)
                        {
                            if (tokens[i] == "0")
                            {
                                cardNum[i] = 0;
                            }
                            else
                            {
                                cardNum[i] = tokens[i].Split(new char[] { ',' }).Length;
                            }
                            SendNotification("DdzHandPokerMediatorupdatecards", tokens[i]);
                            SendNotification("DdzHandPokerMediatorsetmypokerbg", true);
                        }
                        else
                        {
                            cardNum[i] = int.Parse(tokens[i]);
                            // cardNum uses the seat index, but the count label is addressed as i -
                            // 1, so seat 1 goes to label index 0.
                            SendNotification("DdzDeskMediatorsetpokernumner", new DeskInfo(i - 1, System.Convert.ToInt32(tokens[i])));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The leading digit is the acting seat. A one-character command is a pass: the seat's
        /// played cards are cleared, buchu is shown and the method returns. Otherwise the fields
        /// are "seat+cards;danmeiORrenwang;laizhiPos;withLai". For example, "03,4,5;7;2;0" shows
        /// cards "3,4,5" for seat 0 and subtracts 3 from cardNum[0].
        /// </summary>
        public void PlayCardS(string cmd)
        {
            string resultInfo = cmd;
            int operCode = resultInfo[0] - 48;
            // When the local seat plays, its buttons are hidden and its hand position reset first.
            // A play from another seat instead hides the disconnection bubble.
            if (operCode == 0)
            {
                SendNotification("DdzMenuMediatorhidechupaibuttons");
                SendNotification("DdzMenuMediatorHIDEYAOBUQIBTN");
                SendNotification("DdzHandPokerMediatorrestmypokerposition");
            }
            else
            {
                GameFacade.Instance.SendNotification("BubbleMediatorhide disconnection tip");
            }
            SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(operCode));
            SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(operCode, string.Empty));
            if (resultInfo.Length == 1)
            {
                DdzSoundHelper.instance.PlayCardSound(13, 3, operCode, false);
                SendNotification("DdzDeskMediatorshowyaotouanmition", new HeroInfo(operCode, true));
                SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(operCode, AnmiName.chipai));
                SendNotification("DdzPokerMediatorclearsendpokerbysite", operCode);
                SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(operCode, TextInfo.buchu));
                return;
            }
            string[] tokens = resultInfo.Split(';');
            int danmeiORrenwang = int.Parse(tokens[1]);
            int laizhiPos = int.Parse(tokens[2]);
            int withLai = int.Parse(tokens[3]);
            string pokerInfo = tokens[0].Substring(1);
            SendNotification("DdzPokerMediatorshowsendpokers", new PokerInfo(operCode, pokerInfo, danmeiORrenwang));

            string[] tempArr = pokerInfo.Split(',');
            // Cards are counted by commas, so an empty pokerInfo still subtracts 1, because Split
            // returns one empty element.
            cardNum[operCode] -= tempArr.Length;
            for (int i = 0; i < 3; i++)
            {
                AnmiName anmi = AnmiName.Idle;
                if (i != operCode)
                {
                    anmi = AnmiName.chipai;
                }
                else
                {
                    anmi = AnmiName.chupai;
                }
                SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, anmi));
            }

            // When the local count reaches 0, the hand background is turned off and action "Q" is
            // sent to the game client before the hand is rebuilt.
            if (operCode == 0)
            {
                if (cardNum[0] == 0)
                {
                    SendNotification("DdzHandPokerMediatorsetmypokerbg", false);
                    PeldaVio.GameHall.GameClient.sendPlayAction("Q");
                }
                PokerManager.instance.UpdateMyHandPokerByMySelf();
            }
            DdzSoundHelper.instance.PlayCardSound(danmeiORrenwang, laizhiPos, operCode, withLai == 1);
        }

        /// <summary>
        /// Layout: a digit btnType, a digit nextSite, then that seat's time. Example "6112":
        /// btnType 6 is at least 5, so _isYaobuqi becomes true and btnType becomes 1. nextSite is
        /// 1, and its clock gets 12 + 3 = 15 s. For nextSite 0 the clock uses the client's current
        /// play time times 0.2 instead.
        /// </summary>
        public void ShowChupaiButtons(string cmd)
        {
            string resultInfo = cmd;
            int btnType = resultInfo[0] - 48;
            int nextSite = resultInfo[1] - 48;
            SendNotification("DdzPokerMediatorclearsendpokerbysite", nextSite);
            SendNotification("DdzDeskMediatorshowshineanmition", new DeskInfo(nextSite, true));
            SendNotification("DdzDeskMediatorsetbtninstertingactive", nextSite != 0);
            SendNotification("LuckBoxMediatorsetbtnboxenable", nextSite != 0);
            SendNotification("LuckBoxMediatorsetbtnduihuanhuafeialpha", nextSite != 0);
            SendNotification("DdzMenuMediatorsetbtnexitatendenable", nextSite != 0);
            // Starting at 1 means only seats 1 and 2 have their baojingdeng turned off when their
            // count is 0 or below.
            for (int i = 1; i < cardNum.Length; i++)
            {
                if (cardNum[i] <= 0)
                {
                    GameFacade.Instance.SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
                }
            }
            NWhichtalk = nextSite;
            if (btnType >= 5)
            {
                _isYaobuqi = true;
                btnType = btnType - 5;
            }
            else
            {
                _isYaobuqi = false;
            }
            string time = resultInfo.Substring(2);
            // Both times are computed on every call, so a non-numeric time throws even when
            // nextSite is 0.
            float selfTime = PeldaVio.Comm.GameClient.GetCurrentPlayTime() * 0.2f;
            float otherTime = float.Parse(time) + 3;
            SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(nextSite, string.Empty));
            SendNotification("DdzMenuMediatorshowchuaiorfanchuailabel", -1);
            SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(nextSite, AnmiName.daiji));
            if (nextSite == 0)
            {
                // For the local seat the third TimeInfo argument is false under tuoguan. For other
                // seats it is always true.
                SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(nextSite, selfTime, !_isTuoGuanIng));
            }
            else
            {
                SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(nextSite, otherTime, true));
            }
            Main.instance.StartCoroutine(PlayLook(nextSite));
            // On the local turn, InterestingMediatorBouncePage is sent either way. The yaobuqi or
            // play buttons appear only when tuoguan is off. For other seats the matching buttons
            // are hidden.
            if (_isYaobuqi)
            {
                if (nextSite == 0)
                {
                    if (!_isTuoGuanIng)
                    {
                        SendNotification("DdzMenuMediatorshowyapbuqibtn");
                    }
                    SendNotification("InterestingMediatorBouncePage");
                }
                else
                {
                    SendNotification("DdzMenuMediatorHIDEYAOBUQIBTN");
                }
            }
            else
            {
                //自己的chupaibutton
                if (nextSite == 0)
                {
                    SendNotification("InterestingMediatorBouncePage");
                    if (!_isTuoGuanIng)
                    {
                        // true when btnType, after any subtraction of 5, equals 1.
                        SendNotification("DdzMenuMediatorshowchupaibuttons", btnType == 1);
                    }
                }
                else
                {
                    SendNotification("DdzMenuMediatorhidechupaibuttons");
                }
            }
        }

        /// <summary>
        /// Resets card positions, then passes the hint string to the hand-poker mediator. It does
        /// nothing for an empty string or when PokerManager holds no local cards.
        /// </summary>
        public void ShowTishiCard(string cmd)
        {
            string resultInfo = cmd;
            if (resultInfo.Equals(string.Empty))
            {
                return;
            }
            if (PokerManager.instance.lMyPoker == null || PokerManager.instance.lMyPoker.Count == 0)
            {
                return;
            }
            SendNotification("DdzHandPokerMediatorrestmypokerposition");
            SendNotification("DdzHandPokerMediatorupdateclickpokers", resultInfo);
        }

        /// <summary>
        /// The leading digit is the dizhu seat. With a comma, the rest after an optional leading
        /// comma is beishu followed by the dipai values. For example, "2,4,33,45,51" puts "33",
        /// "45" and "51" into tempArr. Without a comma the rest is the difen, so "1200" sets seat 1
        /// and difen "200".
        /// </summary>
        public void DealCommandsG(string cmd)
        {
            int dizhuSite = cmd[0] - 48;
            _nDizhuSite = dizhuSite;
            PokerManager.instance.jCount = 0;
            SendNotification("DdzDeskMediatorshowdizhuicon", new DeskInfo(dizhuSite, true));
            if(_nSetHeroHeadCount==0)
            {
                SendNotification("DdzDeskMediatorshowchangeeffect", dizhuSite);
                _nSetHeroHeadCount++;
            }
            // There are three fixed slots; with fewer than three dipai values, the remaining
            // entries stay null.
            string[] tempArr = new string[3];
            if (cmd.Contains(","))
            {
                string[] infos = cmd.Substring(1).TrimStart(',').Split(',');
                string beishu = infos[0];
                for (int i = 1; i < infos.Length; i++)
                {
                    tempArr[i - 1] = infos[i];
                }
                SendNotification("DdzPokerMediatorupdatedipai", tempArr);
                SendNotification("DdzHandPokerMediatorrestmypokerposition");
                // A first dipai value other than "0" hides the jiaofen, chuai and fan chuai
                // buttons.
                if (tempArr[0] != "0")
                {
                    SendNotification("DdzMenuMediatorhide jiaofen button");
                    SendNotification("DdzMenuMediatorhide chuai button");
                    SendNotification("DdzMenuMediatorhide fan chuai button");
                }

                for (int i = 0; i < 3; i++)
                {
                    SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                }
                GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemybean");
                GameFacade.Instance.SendNotification("DdzDeskMediatorupdatemycrab");
                SendNotification("openluckybox", LuckyType.Update);
            }
            else
            {
                string difen = cmd.Substring(1);
                SendNotification("DdzMenuMediatorupdatedifen", difen);
            }
        }

        /// <summary>
        /// The leading digit is bigWinPos, followed by a comma list of at least four fields whose
        /// first three are seat scores. Example "0-10,5,5,2" gives scores -10, 5 and 5, and
        /// finalArr {"-10","5","5","2","0"}; the last entry repeats the leading digit. The method
        /// resets the counters, hides the dizhu icons, clears difen and beishu, and clears
        /// IsShowDipai and IsTuoGuanIng.
        /// </summary>
        public void Settlement(string cmd)
        {
            SendNotification("InterestingMediatorBouncePage");
            _nSetHeroHeadCount = 0;
            PokerManager.instance.jCount = 0;
            string[] oprtionsArr = cmd.Substring(1).Split(',');
            int bigWinPos = cmd[0] - 48;
            string[] finalArr = new string[5];
            for (int i = 0; i < finalArr.Length; i++)
            {
                if (i < 4)
                {
                    finalArr[i] = oprtionsArr[i];
                }
                else
                {
                    finalArr[i] = cmd[0].ToString();
                }
            }
            Main.instance.StartCoroutine(PlayLook(-1));
            // Positive scores play shengli. A zero score changes the animation only when bigWinPos
            // is 1: the dizhu seat gets shengli and the rest get shibai. A negative score plays
            // shibai except on the dizhu seat, which keeps its current animation.
            for (int i = 0; i < 3; i++)
            {
                var score = int.Parse(oprtionsArr[i]);
                if (score > 0)
                {
                    SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shengli));
                }
                else
                {
                    if (score == 0)
                    {
                        if (i == NDizhuSite && bigWinPos == 1)
                        {
                            SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shengli));
                        }
                        else if (i != NDizhuSite && bigWinPos == 1)
                        {
                            SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shibai));
                        }
                    }
                    else
                    {
                        if (NDizhuSite != i)
                        {
                            SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.shibai));
                        }
                    }
                }
                SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }
            SendNotification("DdzSettlementMediatorshowsettlementscore", finalArr);
            IsShowDipai = false;
            IsTuoGuanIng = false;
            SendNotification("DdzDeskMediatorhidealldizhuicon");

            SendNotification("openluckybox", LuckyType.Hide);
            SendNotification("DdzMenuMediatorupdatedifen", string.Empty);
            SendNotification("DdzMenuMediatorupdatebeishu", string.Empty);
            SendNotification("DdzDeskMediatorsetbtninstertingactive", false);
        }

        /// <summary>
        /// Clears every seat, the hand and the dipai at game end, then passes the raw command to
        /// the poker mediator to show the last cards. It also stops the background music and hides
        /// cancel-tuoguan.
        /// </summary>
        public void SettleMentWithcard(string cmd)
        {
            SendNotification("DdzHandPokerMediatorsetmypokerbg", false);
            SendNotification("DdzMenuMediatorsettopinfoactive", true);
            SendNotification("DdzPokerMediatorsettopdipaiactive", false);
            SendNotification("DdzMenuMediatorshoworhidecancertuoguan", false);
            DdzSoundHelper.instance.StopDdzBkMusic();
            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.Idle));
                SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                SendNotification("DdzMenuMediatorshowchuaiorfanchuailabel", -1);
                SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(i));
                SendNotification("DdzDeskMediatorshowbaojingdeng", new DeskInfo(i, false));
            }
            for (int j = 0; j < 3; j++)
            {
                SendNotification("DdzPokerMediatorclearsendpokerbysite", j);
            }
            SendNotification("DdzHandPokerMediatorclearmyhandpoker");
            SendNotification("DdzPokerMediatorcleardipai");
            SendNotification("DdzPokerMediatorshowlastcards", cmd);
            SendNotification("DdzMenuMediatorshoworhidecancertuoguan", false);
            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzDeskMediatorshowshineanmition", new DeskInfo(i, false));
            }
        }

        /// <summary>
        /// Rebuilds the table after a reconnect from a ';' list: [0] dizhu seat or "-1", [3]
        /// beishu, [4] difen, [5] dipai as a comma list, [6]-[8] each seat's last play. Fields [9]
        /// and [10] are the seats shown with the chuai and fan chuai icons, and [11] onward each
        /// seat's jiaofen score. At least eleven fields are required. WaitUnlock releases the
        /// loading screen and mask locked here 0.5 s later.
        /// </summary>
        public void ReCommingGame(string cmd)
        {
            UILoading.Instance.Show("recoverygame");
            UILoading.Instance.ShowLodingLable(TextManager.Instance.GetByID("230005"));
            UIMask.Instance.Lock("recoverygame", 99);
            SendNotification("DdzMenuMediatorhidechupaibuttons");
            SendNotification("DdzMenuMediatorhide chuai button");
            SendNotification("DdzMenuMediatorhide fan chuai button");
            SendNotification("DdzMenuMediatorhide jiaofen button");
            SendNotification("DdzMenuMediatorHIDEYAOBUQIBTN");
            for (int i = 0; i < 3; i++)
            {
                SendNotification("DdzMenuMediatorshowtimeclock", new TimeInfo(i));
                SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i, string.Empty));
                SendNotification("DdzPokerMediatorclearsendpokerbysite", i);
            }
            SendNotification("openluckybox", LuckyType.Open);
            SendNotification("openluckybox", LuckyType.Update);
            SendNotification("open funny view");
            SendNotification("DdzMenuMediatorsetbuttonexittoggleactive", true);
            TableSite mysite = PeldaVio.GameHall.GameClient.getMyPlaySite();
            // The exit toggle state is true only when the local site exists and its g_end_action
            // equals 3.
            if (mysite != null && mysite.g_end_action == 3)
            {
                SendNotification("DdzMenuMediatorsetbtntoggleexitstate", true);
            }
            else
            {
                SendNotification("DdzMenuMediatorsetbtntoggleexitstate", false);
            }


            string[] operArr = cmd.Split(';');
            
            // "-1" means no dizhu yet: icons and heads are reset, and the top info is shown
            // instead of the dipai.
            if (operArr[0] == "-1")
            {
                SendNotification("DdzDeskMediatorhidealldizhuicon");
                for (int i = 0; i < 3; ++i)
                {
                    SendNotification("DdzDeskMediatorsetnomalhead", i);
                }
                SendNotification("DdzMenuMediatorsettopinfoactive", true);
                SendNotification("DdzPokerMediatorsettopdipaiactive", false);
            }
            else
            {
                int dizhu = int.Parse(operArr[0]);
                _nDizhuSite = dizhu;
                PokerManager.instance.jCount = 0;
                SendNotification("DdzDeskMediatorsetheroheadnoanmation", dizhu);
                SendNotification("DdzDeskMediatorshowdizhuicon", new DeskInfo(dizhu, true));

                // This bump makes the counter nonzero when it was 0, so DealCommandsPlayeCard will
                // not show the duihuan huafei popup later.
                ShouDuihuanHuafeiQipaoIndex++;
            }
            string[] xiazhu = new string[] { operArr[3], operArr[4] };
            //更新下注
            SendNotification("DdzMenuMediatorupdatedifen", xiazhu[1]);
            SendNotification("DdzMenuMediatorupdatebeishu", xiazhu[0]);
            bool isjiaofenover = false;
            string[] dipai = operArr[5].Split(',');
            // The dipai is shown face up only when it has exactly three values and the first
            // parses above 0. That also marks jiaofen as over for ShowUserTalkInJiaofenState.
            if (dipai.Length == 3 && int.Parse(dipai[0]) > 0)
            {
                SendNotification("DdzMenuMediatorsettopinfoactive", false);
                SendNotification("DdzPokerMediatorsettopdipaiactive", true);
                SendNotification("DdzPokerMediatorupdatedipaiwithoutanmition", dipai);
                isjiaofenover = true;
            }
            else
            {
                SendNotification("DdzPokerMediatorshowdipaiback");
            }
            // ShowUserTalk runs first, so labels from ShowUserTalkInJiaofenState are sent after it
            // for the same seat.
            ShowUserTalk(operArr);
            int uptalk = int.Parse(operArr[9]);
            SendNotification("DdzDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(uptalk, 0, true));
            int downtalk = int.Parse(operArr[10]);
            SendNotification("DdzDeskMediatorshowchuaiorfanchuaiicons", new DeskInfo(downtalk, 1, true));

            ShowUserTalkInJiaofenState(operArr, isjiaofenover);
            // This uses cardNum from an earlier DealUpdateCards; seats with no cards keep their
            // current animation.
            for (int i = 0; i < 3; i++)
            {
                if (cardNum[i] > 0)
                {
                    SendNotification("DdzDeskMediatorplayherpanmition", new DeskInfo(i, AnmiName.chipai));
                }
            }

            DdzSoundHelper.instance.PlayBgMusic();
            SendNotification("DdzMenuMediatorshowwaitting", string.Empty);
            Main.instance.StartCoroutine(WaitUnlock());
        }

        /// <summary>
        /// When jiaofen is not over, seats named in fields 9 and 10 (not -1) show chuai[1] and
        /// fanchuai[1]. Fields from 11 map to seat i - 11; for example, operArr[12] = "2" shows
        /// jiaofen[2] for seat 1. "-1" skips a seat.
        /// </summary>
        private void ShowUserTalkInJiaofenState(string[] operArr, bool isjiaofenover)
        {
            if (!isjiaofenover)
            {
                int uptalk = int.Parse(operArr[9]);
                int downtalk = int.Parse(operArr[10]);
                if (uptalk != -1)
                {
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(uptalk, TextInfo.chuai[1]));
                }
                if (downtalk != -1)
                {
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(downtalk, TextInfo.fanchuai[1]));
                }
            }
            if (operArr.Length > 11)
            {
                for (int i = 11; i < operArr.Length; i++)
                {
                    if (operArr[i] != "-1")
                    {
                        int score = int.Parse(operArr[i]);
                        SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i - 11, TextInfo.jiaofen[score]));
                    }
                }
            }
        }

        /// <summary>
        /// Fields 6 to 8 belong to seats 0 to 2. "-1" shows buchu, "-2" shows nothing, and anything
        /// else is a comma list of played cards. For seat 0 the hand is rebuilt and cardNum[0] is
        /// reduced by the card count, sending "Q" at 0, as PlayCardS does.
        /// </summary>
        private void ShowUserTalk(string[] operArr)
        {
            for (int i = 0; i < 3; i++)
            {
                int index = 6 + i;
                string s = operArr[index];
                if (s == "-1")
                {
                    SendNotification("DdzMenuMediatorshowusercalltextlabel", new TextInfo(i, TextInfo.buchu));

                }
                if (s != "-2" && s != "-1")
                {
                    SendNotification("DdzPokerMediatorshowsendpokers", new PokerInfo(i, s));
                    if (i == 0)
                    {
                        PokerManager.instance.UpdateMyHandPokerByMySelf();
                        string[] tempArr = s.Split(',');
                        cardNum[0] -= tempArr.Length;
                        if (cardNum[0] == 0)
                        {
                            SendNotification("DdzHandPokerMediatorsetmypokerbg", false);
                            PeldaVio.GameHall.GameClient.sendPlayAction("Q");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Half a second after ReCommingGame starts it, this releases both the "DdzbarGamebase" and
        /// "recoverygame" loading screens and mask locks.
        /// </summary>
        IEnumerator WaitUnlock()
        {
            yield return new WaitForSeconds(0.5f);
            UIMask.Instance.UnLock("DdzbarGamebase");
            UILoading.Instance.Hide("DdzbarGamebase");

            UILoading.Instance.Hide("recoverygame");
            UIMask.Instance.UnLock("recoverygame");
        }

        /// <summary>
        /// Only the first character is read. '0' clears tuoguan and hides the cancel button, '1'
        /// sets tuoguan and shows it, and any other character changes nothing. ShowChupaiButtons
        /// reads the flag to decide whether to show the local buttons.
        /// </summary>
        public void ShowTuoGuan(string msg)
        {
            if (msg[0] == '0')
            {
                SendNotification("DdzMenuMediatorshoworhidecancertuoguan", false);
                _isTuoGuanIng = false;
            }
            else if (msg[0] == '1')
            {
                SendNotification("DdzMenuMediatorshoworhidecancertuoguan", true);
                _isTuoGuanIng = true;
            }
        }
    }
}
