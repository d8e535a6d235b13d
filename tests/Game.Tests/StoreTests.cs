using System;
using GameHall;
using Xunit;

namespace Game.Tests
{
    public class StoreTests : IClassFixture<Stands>
    {
        const string Store = "Main/store/", Items = Store + "cz_netpage/panel/gird/", PayTypes = Store + "cznetPanel/PayTypeview/table/";
        const string Purse = Store + "Bottom/info/LableDou", Alert = "Main/alert/base/";
        const string Mall = "Main/mall/ItemMallPanel/", Goods = Mall + "MainPage/ItemScrollViewAnchor/ItemScrollView/UITable/";

        static void OpenStore()
        {
            Session.Lobby();
            App.Click("Main/lobby/bottomcenter/btn_store");
            App.Assert(() => App.Find(Items + "2/btn_cz") != null, "the store lists the recharge items");
        }

        static void CloseStore()
        {
            App.Click(Store + "btnExit");
            App.Assert(() => App.Find("Main/store") == null, "the store closes");
        }

        /// Waits for the message box with that text, closes it and waits until it is gone.
        internal static void CloseAlert(string text)
        {
            App.Assert(() => AlertText() == text, "the message " + text + " shows");
            App.Click(Alert + "btn_center");
            App.Assert(() => AlertText() == null, "the message closes");
        }

        static string AlertText()
        {
            return App.Find(Alert + "Label_msg") == null ? null : App.Label(Alert + "Label_msg");
        }

        /// "open recharge" and "add gold" (no button sends them) open the store as its button does.
        [Fact]
        public void RechargeAndAddGoldOpenTheStore()
        {
            Session.Lobby();
            foreach (string command in new[] { "open recharge", "add gold" })
            {
                GameFacade.Instance.SendNotification(command);
                App.Assert(() => App.Find(Items + "2/btn_cz") != null, command + " opens the store");
                CloseStore();
            }
        }

        /// Picks a recharge item and a pay type; WeChat's order is refused by the billing stand-in.
        static void PayByWeChat(int item)
        {
            App.Click(Items + item + "/btn_cz");
            App.Assert(() => App.Find(PayTypes + "2") != null, "the pay types show");
            App.Click(PayTypes + "0");
            CloseAlert("[000000]Payment is not available here; nothing was bought or charged.");
            App.Click(Store + "cznetPanel/btnBack");
            App.Assert(() => App.Find(Items + "0") != null, "the item list shows again");
        }

        /// The store lists the recharge items; paying by WeChat shows the unpaid answer and paying
        /// by Alipay opens its page and, once confirmed, goes back to the list: the purse keeps its beans.
        [Fact]
        public void RechargeOffersItemsButNoPayTypeCharges()
        {
            OpenStore();
            string purse = App.Label(Purse);
            Assert.Equal("￥6", App.Label(Items + "0/btn_cz/pricelable"));
            Assert.Equal("￥98", App.Label(Items + "2/btn_cz/pricelable"));
            PayByWeChat(1);
            App.Click(Items + "2/btn_cz");
            App.Click(PayTypes + "1");
            App.Assert(() => App.Find(Alert + "Label_title") != null && App.Label(Alert + "Label_title") == "110080", "the pay-finished question shows");
            CloseAlert("[000000]110078");
            App.Assert(() => App.Find(Store + "cznetPanel") == null && App.Find(Items + "0") != null, "the item list shows again");
            Assert.Equal(purse, App.Label(Purse));
            CloseStore();
        }

        /// Each refused order is kept: the recharge log lists them as failed.
        [Fact]
        public void RechargeLogListsTheRefusedOrders()
        {
            OpenStore();
            PayByWeChat(0);
            PayByWeChat(2);
            App.Click(Store + "Bottom/btnCzrizhi");
            string rows = "Main/log/RechargeLogPanel/RechargeScrollView/Table/";
            App.Assert(() => App.Find(rows + "01") != null, "the log lists both orders");
            Assert.Equal("[aa2200]充值失败", App.Label(rows + "00/PayState/text"));
            Assert.Contains("[ffd700]98[-]", App.Label(rows + "00/Payment/text"));
            App.Click("Main/log/CloseBtn");
            App.Assert(() => App.Find("Main/log") == null, "the log closes");
            CloseStore();
        }

        /// The mall lists its goods; a tea cup is exchanged for crabs: the address form refuses an
        /// empty field, the filled address takes the order, and the order list shows it.
        [Fact]
        public void MallExchangesCrabsForGoodsSentToAnAddress()
        {
            Session.As("m" + (DateTime.Now.Ticks % 100000000), "137" + (DateTime.Now.Ticks % 100000000).ToString("00000000"), () =>
            {
                OpenMall();
                Assert.Equal("[777777]Bean card 50000", App.Label(Goods + "0001/Describing"));
                OpenGoods("0002", "Tea cup");
                App.Click(Mall + "SecondPage/TopBorder/exchange/Normal/Submit");
                string form = Mall + "NewAddressPage/";
                App.Assert(() => App.Find(form + "Submit") != null, "the address form shows");
                App.Click(form + "Submit");
                CloseAlert("[000000]120087");
                App.Type(form + "Information/NameInput", "Tester");
                App.Type(form + "Information/AddressInput", "1 Main Street");
                App.Type(form + "Information/RegionInput", "Dongcheng");
                App.Click(form + "Submit");
                App.Assert(() => App.Find(Mall + "OrderPage/Information/SettlementInfo/Submit") != null, "the order shows");
                Assert.Equal("Tester", App.Label(Mall + "OrderPage/Information/ConsigneeInfo/name"));
                App.Click(Mall + "OrderPage/Information/SettlementInfo/Submit");
                App.Assert(() => App.Find(Mall + "GenerateOrdersPage/TopBorder/BackOff") != null, "the order is made");
                Assert.Equal("[909090]Tea cup", App.Label(Mall + "GenerateOrdersPage/Orders/name"));
                App.Click(Mall + "GenerateOrdersPage/TopBorder/BackOff");
                string row = Mall + "OrderListPage/ItemScrollView/UITable/00/";
                App.Assert(() => App.Find(row + "name") != null, "the order list shows");
                Assert.Equal("Tea cup", App.Label(row + "name"));
                Assert.Equal("0螃蟹", App.Label(Mall + "OrderListPage/TopBorder/Wallet/text"));
                App.Click(Mall + "OrderListPage/TopBorder/CloseBtn");
                App.Assert(() => App.Find("Main/mall") == null, "the mall closes");
            });
        }

        /// Goods dearer than the crabs held show that the crabs are too few and offer no exchange;
        /// an exchange without a bound phone asks for one and sends nothing.
        [Fact]
        public void MallRefusesTooFewCrabsAndAMissingPhone()
        {
            Session.Lobby();
            OpenMall();
            OpenGoods("0001", "Bean card 50000");
            Assert.Equal("120029", App.Label(Mall + "SecondPage/TopBorder/exchange/Limit/text"));
            Assert.Null(App.Find(Mall + "SecondPage/TopBorder/exchange/Normal/Submit"));
            App.Click(Mall + "SecondPage/TopBorder/BackOff");
            OpenGoods("0002", "Tea cup");
            App.Click(Mall + "SecondPage/TopBorder/exchange/Normal/Submit");
            App.Assert(() => AlertText() == "[000000]120138", "a bound phone is asked for");
            App.Click(Alert + "btn_left");
            App.Assert(() => AlertText() == null, "the message closes");
            Assert.NotNull(App.Find(Mall + "SecondPage/TopBorder/exchange/Normal/Submit"));
            App.Click(Mall + "SecondPage/TopBorder/CloseBtn");
            App.Assert(() => App.Find("Main/mall") == null, "the mall closes");
        }

        /// A category of the mall lists its own goods: the last one lists only the goods sent by post.
        [Fact]
        public void MallCategoryListsItsOwnGoods()
        {
            Session.Lobby();
            OpenMall();
            App.Click(Mall + "MainPage/ScreeningPanel/LeftCategoryPanel/Table/3");
            App.Assert(() => App.Find(Goods + "0000") != null && App.Find(Goods + "0001") == null, "the category lists its goods");
            Assert.Equal("[777777]Tea cup", App.Label(Goods + "0000/Describing"));
            App.Click(Mall + "MainPage/TopBorder/CloseBtn");
            App.Assert(() => App.Find("Main/mall") == null, "the mall closes");
        }

        static void OpenMall()
        {
            App.Click("Main/lobby/topright/btn_gift");
            App.Assert(() => App.Find(Goods + "0002") != null, "the mall lists its goods");
        }

        static void OpenGoods(string row, string name)
        {
            App.Assert(() => App.Find(Goods + row) != null, "the goods list shows");
            App.Click(Goods + row);
            string label = Mall + "SecondPage/TopBorder/Name";
            App.Assert(() => App.Find(label) != null && App.Label(label) == "[333333]" + name, "the goods show");
        }
    }
}
