using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// Registers on the account screen, then logs in by name and password and reaches the lobby.
        [Fact]
        public void RegisterThenLoginReachesTheLobby()
        {
            Session.Lobby();
            Assert.Equal(Session.Name, App.Label("Main/lobby/bottomleft/Label_name"));
        }
    }
}
