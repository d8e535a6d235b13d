using PeldaVio.GameHall;
using Xunit;

namespace Game.Tests
{
    public class MessageTests : IClassFixture<Stands>
    {
        /// A server message whose int argument does not parse is dropped whole, and the next one is
        /// still handled (ClientMessageEvent's parsing of "Method^argc^flags^args").
        [Fact]
        public void BadMessageIsDroppedAndTheNextIsHandled()
        {
            App.Start();
            ClientMessageEvent.addMessage("On_SupportConnectTimeOut^2^01^five^no answer");
            Env.Frames(10);
            Assert.Null(App.Find("Main/alert/type0"));
            ClientMessageEvent.addMessage("On_SupportConnectTimeOut^2^01^5^no answer");
            App.Assert(() => App.Find("Main/alert/type0/btn_right") != null, "the alert of the good message shows");
            App.Click("Main/alert/type0/btn_left");
        }
    }
}
