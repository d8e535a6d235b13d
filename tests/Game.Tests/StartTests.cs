using GameHall;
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

        /// The loading overlay of a load that never ends is released by the timeout, also after
        /// another load that shared the overlay has ended.
        [Fact]
        public void LoadingLeftOpenTimesOut()
        {
            App.Start();
            UILoading.Instance.Show("first");
            UILoading.Instance.Show("second");
            UILoading.Instance.Hide("first");
            Env.Frames(31 * 30);
            Assert.False(UILoading.Instance.HaveLoading);
        }
    }
}
