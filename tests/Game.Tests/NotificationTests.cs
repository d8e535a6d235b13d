/*
 * Checks that the "save player information" notification stores the account so
 * AccountProxy.GetPlayerInfo can read it back; the assembly attribute runs every test class one at
 * a time, since they share static state like Server's process and Session's account.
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
            // Placeholder values that GetPlayerInfo overwrites through its ref parameters.
            string name = "", pwd = "", md5 = "";
            int remember = 0;
            AccountProxy proxy = (AccountProxy)GameFacade.Instance.RetrieveProxy(AccountProxy.NAME);
            Assert.True(proxy.GetPlayerInfo(ref name, ref pwd, ref md5, ref remember));
            // The plain password is not kept; the MD5 key is what a remembered login sends.
            Assert.Equal(new[] { "alice", string.Empty, "md5" }, new[] { name, pwd, md5 });
        }
    }
}
