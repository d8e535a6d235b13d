/*
 * Checks that App.Start takes the game through to the login view.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests : IClassFixture<Stands>
    {
        [Fact]
        public void StartReachesTheLoginView()
        {
            App.Start();
            Assert.True(App.StartedToLogin);
        }
    }
}
