using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTheLoginView()
        {
            App.Start();
            Assert.True(App.StartedToLogin);
        }
    }
}
