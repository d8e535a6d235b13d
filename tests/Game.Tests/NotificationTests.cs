/*
 * Sends the save-player-information notification, then reads the account back through
 * AccountProxy. Tests run serially because they share the facade singleton and the prefs folder.
 */
using GameHall;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class NotificationTests : IClassFixture<Stands>
    {
        [Fact]
        public void SavePlayerInformationIsKeptForTheNextLogin()
        {
            Env.Init();
            GameFacade.Instance.SendNotification("save player information", new Account("alice", "secret", "md5"));
            string name = "", pwd = "", md5 = "";
            int remember = 0;
            AccountProxy proxy = (AccountProxy)GameFacade.Instance.RetrieveProxy(AccountProxy.NAME);
            // GetPlayerInfo fills the ref arguments and returns whether stored information was
            // found.
            Assert.True(proxy.GetPlayerInfo(ref name, ref pwd, ref md5, ref remember));
            Assert.Equal(new[] { "alice", "secret", "md5" }, new[] { name, pwd, md5 });
        }
    }
}
