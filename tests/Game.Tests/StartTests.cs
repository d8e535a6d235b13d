using GameHall;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTheLoginView()
        {
            App.Start();
            Assert.NotNull(GameFacade.Instance.RetrieveMediator(LoginMediator.NAME).ViewComponent);
            Assert.NotNull(App.Find("Main/login/Panel_win/input_name"));
            Assert.NotNull(App.Find("Main/login/Panel_win/input_pwd"));
        }
    }
}
