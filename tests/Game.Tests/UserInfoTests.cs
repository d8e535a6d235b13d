/*
 * Checks the user info screen and what it leads to: renaming, binding and unbinding a phone with
 * SMS codes, changing the password, the avatar, ID verification, the address, the backpack and the
 * safe box. Tests that change an account wrap their steps in AsNewAccount, which registers a fresh
 * account, keeps its name in own and logs back in as the session's account afterwards, even when a
 * step fails. Codes sent to a phone are read from text files in the temp folder and Sms waits on
 * their count, so a test takes the count before pressing the button that sends. BindPhone walks
 * the binding panels through Step, and the safe box walks its panels through Panel, each waiting
 * until the expected panel shows and the one before it is gone.
 */
using System;
using System.IO;
using System.Linq;
using GameHall;
using PeldaVio.Comm;
using XDataMessage = PeldaVio.GameHall.XDataMessage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UserInfoTests : IClassFixture<Stands>
    {
        const string Info = "Main/userinfo/", Alert = "Main/alert/base/", Bind = "Main/bindingnum/";
        const string Box = "Main/safebox/SafeBoxPanel/", Bag = "Main/backpack/BackPackPanel/";
        /// <summary>
        /// Name of the account made by AsNewAccount; ChangeNameOnce updates it after a rename, and
        /// the password test logs in with it.
        /// </summary>
        static string own;
        /// <summary>
        /// Starts from the remainder of the ticks by 100000000 and rises by one per bound phone, so
        /// two binds in one run never reuse a number.
        /// </summary>
        static long phones = DateTime.Now.Ticks % 100000000;

        /// The lobby with its game list, as a player backs out of the room pages.
        internal static void Home()
        {
            Session.Lobby();
            // A page that shows only after an earlier one closes is still reached, as it is
            // checked later in the loop; one checked earlier is not visited again.
            foreach (string page in new[] { "NormalPage", "WheelPage", "MainPage" })
            {
                string back = "Main/roomtype/RoomPanel/" + page + "/BackOff";
                if (App.Find(back) != null)
                {
                    App.Click(back);
                    // Waits for the back button to vanish before the next page is checked, so the
                    // next lookup sees the page underneath.
                    App.Assert(() => App.Find(back) == null, "the " + page + " closes");
                }
            }
            // Ends only when the menu button shows, so callers can press it at once.
            App.Assert(() => App.Find("Main/lobby/topright/btn_set") != null, "the lobby's menu shows");
        }

        static void OpenUserInfo()
        {
            // Home first, so the menu is reachable even when an earlier test left room pages open.
            Home();
            App.Click("Main/lobby/topright/btn_set");
            // The menu opens after btn_set, so the user button is awaited before it is clicked.
            App.Assert(() => App.Find("Main/lobby/center/Panel/menu/btn_user") != null, "the lobby's menu shows");
            App.Click("Main/lobby/center/Panel/menu/btn_user");
            App.Assert(() => App.Find(Info + "btnExit") != null, "the user info shows");
        }

        static void CloseUserInfo()
        {
            App.Click(Info + "btnExit");
            App.Assert(() => App.Find("Main/userinfo") == null, "the user info closes");
        }

        static void Click(string path)
        {
            // Waits for the object before clicking, so a button that appears only after a step is
            // not clicked too early.
            App.Assert(() => App.Find(path) != null, path + " shows");
            App.Click(path);
        }

        static string AlertText()
        {
            // Strips the "[000000]" colour tag, unlike StoreTests.AlertText, so the expected texts
            // in this class are written bare; null means no message box is shown.
            return App.Find(Alert + "Label_msg") == null ? null : App.Label(Alert + "Label_msg").Replace("[000000]", string.Empty);
        }

        /// Waits for the message box with that text and closes it.
        static void CloseAlert(string text)
        {
            App.Assert(() => AlertText() == text, "the message " + text + " shows");
            App.Click(Alert + "btn_center");
            // Waits for the centre button to vanish rather than for the text to clear.
            App.Assert(() => App.Find(Alert + "btn_center") == null, "the message closes");
        }

        /// Runs act logged in as a new account (these tests change its name, password and phone),
        /// then logs in as the session's account again.
        internal static void AsNewAccount(Action act)
        {
            Session.LoginScreen();
            // Set before registering, so act sees the new name.
            own = "u" + (DateTime.Now.Ticks % 100000000);
            Session.Register(own, Session.Password, string.Empty);
            Session.LogIn(own, Session.Password);
            App.Assert(() => App.Find("Main/login") == null && App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows");
            // The finally block logs back in as Session.Name even when act throws, so a failing
            // test does not leave the next one on the new account.
            try
            {
                act();
            }
            finally
            {
                Session.LoginScreen();
                Session.LogIn(Session.Name, Session.Password);
                App.Assert(() => App.Find("Main/login") == null && App.Find("Main/lobby/bottomleft/Label_name") != null, "the lobby shows");
            }
        }

        /// The code that a server stand-in sent to that phone after the given count of its codes.
        static string Sms(string phone, int before)
        {
            // before must be counted before the press that sends: with 2 codes counted, this waits
            // for a third and returns it as the last. A count taken after the code arrived never
            // rises above itself, and the wait fails.
            App.Assert(() => Codes(phone).Length > before, "the code reaches " + phone);
            return Codes(phone).Last();
        }

        /// The codes sent to that phone, from the files where the server stand-ins write them.
        static string[] Codes(string phone)
        {
            // Reads every matching file, keeps lines that start with the phone and a space and
            // drops that prefix, so "13900000042 5821" gives "5821". The space keeps a number from
            // matching a longer one that begins with it.
            return Directory.GetFiles(Path.GetTempPath(), "gameserver-sms-*.txt").SelectMany(File.ReadAllLines)
                .Where(l => l.StartsWith(phone + " ")).Select(l => l.Substring(phone.Length + 1)).ToArray();
        }

        /// Binds a new phone number from the user info screen: number, the steps the client goes
        /// through, then the code that the phone got.
        static string BindPhone()
        {
            // The format pads to eight digits: phones at 42 gives "13900000042", eleven digits in
            // all.
            string phone = "139" + (phones++).ToString("00000000");
            OpenUserInfo();
            Click(Info + "btn_bindling_phone");
            Click(Bind + "Binding/ButtonNext");
            // Next is pressed with the field still empty, so the refusal is checked before the
            // number is typed.
            App.Assert(() => App.Find(Bind + "Binding/Error/LabelError") != null, "the empty number is refused");
            Assert.Equal("200032", App.Label(Bind + "Binding/Error/LabelError"));
            App.Type(Bind + "Binding/Input", phone);
            // Both are read before the steps: sent for Sms, purse for checking that a reward is
            // paid, whatever its size.
            int sent = Codes(phone).Length, purse = GameClient.GetMyCurMoney();
            // The panels go Binding, Steps1, ChangeNum, Inspection, VerificationCode; each step
            // waits for the one before to close.
            Step("Binding", "Steps1");
            Step("Steps1", "ChangeNum");
            Step("ChangeNum", "Inspection");
            Step("Inspection", "VerificationCode");
            App.Type(Bind + "VerificationCode/Input", Sms(phone, sent));
            Click(Bind + "VerificationCode/ButtonNext");
            // The message and a higher purse are awaited together, since the reward may be
            // credited after the message shows.
            App.Assert(() => AlertText() == "200109" && GameClient.GetMyCurMoney() > purse, "the phone is bound and its reward paid");
            App.Click(Alert + "btn_center");
            // The unbind button in the user info shows the binding took.
            App.Assert(() => App.Find("Main/bindingnum") == null && App.Find(Info + "btn_unbundling_phone") != null, "the user info shows the phone");
            return phone;
        }

        /// Presses the panel's next button and waits for the next panel alone.
        static void Step(string panel, string next)
        {
            Click(Bind + panel + "/ButtonNext");
            // Both conditions together, so a step whose old panel stays open does not pass.
            App.Assert(() => App.Find(Bind + panel) == null && App.Find(Bind + next) != null, "the " + next + " step shows");
        }

        /// The user info shows the account; without a phone it offers binding one.
        [Fact]
        public void UserInfoShowsTheAccount()
        {
            OpenUserInfo();
            Assert.Equal("[272323]" + Session.Name, App.Label(Info + "Label_name"));
            // The session's account never gets a phone in this class, since BindPhone is called
            // only inside AsNewAccount, so the unbound state holds here.
            Assert.Equal("200108", App.Label(Info + "bindinfo/Label_unbind"));
            Assert.NotNull(App.Find(Info + "btn_bindling_phone"));
            Assert.Null(App.Find(Info + "btn_unbundling_phone"));
            CloseUserInfo();
        }

        /// The rename screen offers random names; an empty name is refused, a typed one is taken
        /// once: the name shows and the rename button goes away.
        [Fact]
        public void ChangeNameOnce()
        {
            AsNewAccount(() =>
            {
                OpenUserInfo();
                Click(Info + "btn_changename");
                // Reads the UIInput component's value, as the offered name sits in the input field
                // and not in a label.
                Func<string> typed = () => App.Find("Main/changename/input_name").GetComponent<UIInput>().value;
                App.Assert(() => App.Find("Main/changename/input_name") != null && typed().StartsWith("Player"), "a random name is offered");
                // Kept so the random button can be shown to change the offered name.
                string first = typed();
                Click("Main/changename/btnRndom");
                App.Assert(() => typed() != first && typed().StartsWith("Player"), "another random name is offered");
                // An empty value clears the field for the refusal check.
                App.Type("Main/changename/input_name", string.Empty);
                Click("Main/changename/btn_ok");
                App.Assert(() => App.Find("Main/changename/error/Label") != null, "the empty name is refused");
                Assert.Equal("200025", App.Label("Main/changename/error/Label"));
                string name = "n" + own;
                App.Type("Main/changename/input_name", name);
                Click("Main/changename/btn_ok");
                CloseAlert("200100");
                App.Assert(() => App.Find("Main/changename") == null && App.Label(Info + "Label_name") == "[272323]" + name, "the new name shows");
                // After the rename, the session's password must not appear among
                // Session.SavedPasswordKeys.
                Assert.DoesNotContain(Session.Password, Session.SavedPasswordKeys());
                Assert.Null(App.Find(Info + "btn_changename"));
                // Keeps own in step with the renamed account.
                own = name;
                CloseUserInfo();
            });
        }

        /// A phone is bound with the code sent to it (the user info shows it masked, the purse has
        /// the binding reward) and unbound with a new code; a wrong code is refused.
        [Fact]
        public void BindAndUnbindPhone()
        {
            AsNewAccount(() =>
            {
                string phone = BindPhone();
                // Keeps the first three and the last two digits: "13900000042" shows as
                // "139******42".
                Assert.Equal("[272323]" + phone.Substring(0, 3) + "******" + phone.Substring(9), App.Label(Info + "Label_phone"));
                Click(Info + "btn_unbundling_phone");
                Step("UnbundlingHelp", "VerificationCode");
                // Counted before the resend is pressed, so Sms returns the new code.
                int sent = Codes(phone).Length;
                App.Click(Bind + "VerificationCode/ButtonSendVCodeT");
                string code = Sms(phone, sent);
                // After sending, the resend button goes away for a while, so it cannot be pressed
                // again here.
                App.Assert(() => App.Find(Bind + "VerificationCode/ButtonSendVCodeT") == null, "the resend waits");
                // A wrong code that surely differs: "4321" when the real code is "1234", otherwise
                // "1234".
                App.Type(Bind + "VerificationCode/Input", code == "1234" ? "4321" : "1234");
                Click(Bind + "VerificationCode/ButtonNext");
                App.Assert(() => AlertText() == "Wrong code.", "the wrong code is refused");
                // Closing the refusal leaves the code panel open, so the right code can be typed
                // into it.
                App.Click(Alert + "btn_center");
                App.Type(Bind + "VerificationCode/Input", code);
                Click(Bind + "VerificationCode/ButtonNext");
                App.Assert(() => AlertText() == "200057", "the phone is unbound");
                App.Click(Alert + "btn_center");
                App.Assert(() => App.Find("Main/bindingnum") == null && App.Find(Info + "btn_bindling_phone") != null, "the user info offers binding again");
                CloseUserInfo();
            });
        }

        /// Changing the password needs a bound phone and the code sent to it; a short password is
        /// refused; after the change the program starts again and the new password logs in.
        [Fact]
        public void ChangePasswordWithTheCodeSentToThePhone()
        {
            AsNewAccount(() =>
            {
                OpenUserInfo();
                Click(Info + "btn_changepwd");
                // Either form of the message is accepted; SendBack then closes it.
                App.Assert(() => App.Find("Main/alert/type0/Label_msg") != null || AlertText() != null, "binding a phone is asked for");
                SendBack();
                string phone = BindPhone();
                Click(Info + "btn_changepwd");
                const string View = "Main/changepassword/";
                // Counted before btnGetCode is pressed, for Sms.
                int sent = Codes(phone).Length;
                Click(View + "btnGetCode");
                string code = Sms(phone, sent);
                App.Type(View + "input_code", code);
                // "abc12" has five characters and is refused; "new123456" is taken below.
                App.Type(View + "input_pwd", "abc12");
                Click(View + "btn_finish");
                App.Assert(() => App.Find(View + "error_pwd/message") != null, "the short password is refused");
                Assert.Equal("200097", App.Label(View + "error_pwd/message"));
                App.Type(View + "input_pwd", "new123456");
                Click(View + "btn_finish");
                App.Assert(() => AlertText() == "200093", "the password is changed");
                // The final message is closed through Session.Restart, and the login then uses own
                // with the new password.
                Session.Restart(() => App.Click(Alert + "btn_center"));
                Session.LogIn(own, "new123456");
                App.Assert(() => App.Find("Main/login") == null && App.Find("Main/lobby/bottomleft/Label_name") != null, "the new password logs in");
                // The client's user name must be own, so the new password logged in this account.
                Assert.Equal(own, XDataMessage.m_GameClient.GetMyUserName());
            });
        }

        static void SendBack()
        {
            // The left button when the box has one, otherwise the centre one.
            if (App.Find("Main/alert/base/btn_left") != null)
                App.Click("Main/alert/base/btn_left");
            else
                App.Click("Main/alert/base/btn_center");
            App.Assert(() => AlertText() == null, "the message closes");
        }

        /// The avatar list comes from the shipped head portrait table; the second one is saved.
        [Fact]
        public void ChangeHeadPortrait()
        {
            OpenUserInfo();
            Click(Info + "btn_changeHead");
            const string List = "Main/headportrait/HeadPortraitPanel/MainPage/SelectRoomScroll/UiTable/";
            App.Assert(() => App.Find(List + "03") != null, "the avatars show");
            // The label keeps a leading zero, "011000112", while GetMyHeadImage returns the
            // integer 11000112.
            Assert.Equal("011000112", App.Label(List + "01/headid"));
            App.Click(List + "01");
            Click("Main/headportrait/HeadPortraitPanel/MainPage/NextBtn");
            App.Assert(() => App.Find("Main/headportrait") == null && GameClient.GetMyHeadImage() == 11000112, "the avatar is saved");
            CloseUserInfo();
        }

        /// ID verification refuses an empty name and a number that fails the check digit, then
        /// takes a right one.
        [Fact]
        public void IdVerification()
        {
            // Runs on the session's account, so the saved ID number stays on it.
            OpenUserInfo();
            Click(Info + "btn_binding_idcard");
            const string View = "Main/idverification/";
            Click(View + "btn_finish");
            App.Assert(() => App.Find(View + "input_name/error/Label") != null, "the empty name is refused");
            Assert.Equal("200074", App.Label(View + "input_name/error/Label"));
            App.Type(View + "input_name", "Zhang San");
            // The two numbers differ only in the last character, "1" here and "X" below; this one
            // is refused.
            App.Type(View + "input_id", "330106198505120031");
            Click(View + "btn_finish");
            App.Assert(() => App.Find(View + "input_id/error/Label") != null, "the wrong number is refused");
            Assert.Equal("200075", App.Label(View + "input_id/error/Label"));
            App.Type(View + "input_id", "33010619850512003X");
            Click(View + "btn_finish");
            CloseAlert("200071");
            App.Assert(() => App.Find("Main/idverification") == null, "the screen closes");
            // After the screen closes, the PlayerProxy from the facade must hold the accepted
            // number.
            PlayerProxy player = (PlayerProxy)GameFacade.Instance.RetrieveProxy("PlayerProxy");
            Assert.Equal("33010619850512003X", player.MyInfo.IDCard);
            CloseUserInfo();
        }

        /// "open set city" (no button sends it) opens the address screen with the shipped provinces,
        /// then cities and districts; the choice is saved and the next user info shows it.
        [Fact]
        public void SetAddressProvinceCityDistrict()
        {
            // Home first, so the notification opens the screen over the lobby.
            Home();
            GameFacade.Instance.SendNotification("open set city");
            const string View = "Main/setaddress/";
            // Waits for one province row as a sign that the grid is filled.
            App.Assert(() => App.Find(View + "province/Grid/440000") != null, "the provinces show");
            Pick(View + "province/Grid/330000");
            Click(View + "btn_province");
            App.Assert(() => App.Find(View + "city/Grid/330100") != null, "the cities show");
            Pick(View + "city/Grid/330100");
            Click(View + "btn_city");
            App.Assert(() => App.Find(View + "area/Grid/330106") != null, "the districts show");
            Pick(View + "area/Grid/330106");
            Click(View + "btn_finish");
            // The message and the closed screen are awaited together.
            App.Assert(() => AlertText() != null && App.Find("Main/setaddress") == null, "the address is saved");
            App.Click(Alert + "btn_center");
            OpenUserInfo();
            PlayerProxy player = (PlayerProxy)GameFacade.Instance.RetrieveProxy("PlayerProxy");
            // The saved value joins the province, city and district names without separators.
            Assert.Equal("ZhejiangHangzhouXihu", player.MyInfo.HailFrom);
            CloseUserInfo();
        }

        /// A list item is a toggle: tapping it activates it.
        static void Pick(string path)
        {
            // DontRequireReceiver means no error when nothing handles OnActivate; the choice is
            // then simply not made and a later wait fails.
            App.Find(path).SendMessage("OnActivate", true, SendMessageOptions.DontRequireReceiver);
        }

        /// The backpack lists the crabs, match tickets and rename card; its safe box asks for a
        /// bound phone first.
        [Fact]
        public void BackpackListsItsItems()
        {
            Home();
            App.Click("Main/lobby/bottomcenter/btn_bag");
            // Waits for the text "Crabs" as well as the label, so the check does not pass while
            // another item shows.
            App.Assert(() => App.Find(Bag + "BK3/name/text") != null && App.Label(Bag + "BK3/name/text") == "Crabs", "the crabs show");
            // The crab count shown must equal the first element of GameClient.hall_userinfo as
            // text.
            Assert.Equal(GameClient.hall_userinfo[0].ToString(), App.Label(Bag + "BK3/num1/text"));
            // Grid entry 1 switches the BK3 panel to the match tickets.
            App.Click(Bag + "Grid/1");
            App.Assert(() => App.Label(Bag + "BK3/name/text") == "Match ticket", "the tickets show");
            App.Click(Bag + "BK3/SafeBoxBtn");
            // With no phone on the session's account, the safe box shows its binding panel.
            App.Assert(() => App.Find(Box + "BindingPenl/BindingBtn") != null, "the safe box asks for a phone");
            Click(Box + "BindingPenl/CloseBtn");
            App.Assert(() => App.Find("Main/safebox") == null, "the safe box closes");
            Click(Bag + "CloseBtn");
            App.Assert(() => App.Find("Main/backpack") == null, "the backpack closes");
        }

        /// The safe box: its password is set (a short one is refused), beans are saved and taken
        /// back with the password (a wrong one is refused); crabs below the step cannot be saved.
        [Fact]
        public void SafeBoxSaveTakeAndPassword()
        {
            const string Pages = Box + "ExtractStoragePenl/", Amount = Pages + "DepositPage/DeposiInput/Label";
            AsNewAccount(() =>
            {
                // The safe box needs a bound phone, so one is bound first; the user info is then
                // closed so the lobby's bag button is reachable.
                BindPhone();
                CloseUserInfo();
                // Read before the deposit so the purse can be checked after saving and taking.
                int purse = GameClient.GetMyCurMoney();
                OpenBox();
                // On this new account the first beans button leads to setting a password; once it
                // is set, the same button leads to ExtractStoragePenl.
                Panel("SelectPenl/S_DouBtn", "SetSecurityPanel");
                // "abc" has three characters and is refused; "bank1234" is taken.
                App.Type(Box + "SetSecurityPanel/SetSecurityPanelInput", "abc");
                Click(Box + "SetSecurityPanel/Determinebtn");
                App.Assert(() => App.Find(Box + "SetSecurityPanel/Error/text") != null, "the short password is refused");
                Assert.Equal("100016", App.Label(Box + "SetSecurityPanel/Error/text"));
                App.Type(Box + "SetSecurityPanel/SetSecurityPanelInput", "bank1234");
                Panel("SetSecurityPanel/Determinebtn", "SelectPenl");
                Panel("SelectPenl/S_PangxieBtn", "ExtractStoragePenl");
                App.Click(Pages + "DepositPage/Addbtn");
                // The crab amount stays "0" after one press, as the crabs held are below one step.
                Assert.Equal("0", App.Label(Amount));
                Panel("ExtractStoragePenl/BackOff", "SelectPenl");
                Panel("SelectPenl/S_DouBtn", "ExtractStoragePenl");
                App.Click(Pages + "DepositPage/Addbtn");
                // One press of the bean add button puts in 100000.
                App.Assert(() => App.Label(Amount) == "100000", "one step of beans is put in");
                Click(Pages + "DepositPage/Depositbtn");
                App.Assert(() => AlertText() == "100067", "the beans are saved");
                App.Click(Alert + "btn_center");
                // The purse must drop by exactly 100000, and the safe box closes while the
                // backpack stays open.
                App.Assert(() => GameClient.GetMyCurMoney() == purse - 100000 && App.Find("Main/safebox") == null, "the purse has less");
                OpenBox();
                Panel("SelectPenl/S_DouBtn", "ExtractStoragePenl");
                App.Click(Pages + "TakePage/Addbtn");
                // One press on the take page puts in the 100000 saved.
                App.Assert(() => App.Label(Pages + "TakePage/TakeInput/Label") == "100000", "the saved beans are taken out");
                Panel("ExtractStoragePenl/TakePage/Takebtn", "InputSecurityPanel");
                // A wrong password must be refused before the right one is tried.
                App.Type(Box + "InputSecurityPanel/InputSecurityInput", "bank9999");
                Click(Box + "InputSecurityPanel/Determinebtn");
                App.Assert(() => AlertText() == "Wrong safe box password.", "the wrong password is refused");
                App.Click(Alert + "btn_center");
                App.Type(Box + "InputSecurityPanel/InputSecurityInput", "bank1234");
                Click(Box + "InputSecurityPanel/Determinebtn");
                App.Assert(() => AlertText() == "100068", "the beans are taken");
                App.Click(Alert + "btn_center");
                // The purse is back to its value from before the deposit.
                App.Assert(() => GameClient.GetMyCurMoney() == purse && App.Find("Main/safebox") == null, "the purse has them back");
                // The backpack stays open after the safe box closes, so it is closed here.
                Click(Bag + "CloseBtn");
                App.Assert(() => App.Find("Main/backpack") == null, "the backpack closes");
            });
        }

        /// Presses a button of the safe box and waits for the given panel alone.
        static void Panel(string button, string panel)
        {
            string[] panels = { "BindingPenl", "SelectPenl", "ExtractStoragePenl", "SetSecurityPanel", "InputSecurityPanel" };
            Click(Box + button);
            // Waits until the named panel shows and all the other four listed are gone.
            App.Assert(() => App.Find(Box + panel) != null && panels.All(p => p == panel || App.Find(Box + p) == null), "the safe box shows " + panel);
        }

        static void OpenBox()
        {
            // Opens the backpack only when it is closed: the first call starts from the lobby, the
            // second finds it still open after the deposit.
            if (App.Find("Main/backpack") == null)
                App.Click("Main/lobby/bottomcenter/btn_bag");
            Click(Bag + "BK3/SafeBoxBtn");
            App.Assert(() => App.Find(Box + "SelectPenl/S_DouBtn") != null, "the safe box shows");
        }
    }
}
