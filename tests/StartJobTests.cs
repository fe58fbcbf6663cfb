using Xunit;

namespace Tests
{
    public class StartJobTests
    {
        [Fact]
        public void Fresh_device_shows_splash_then_new_profile_screen_that_back_does_not_leave()
        {
            using (AppDevice lApp = new AppDevice())
            {
                Assert.StartsWith("== vSplash", lApp.Screen);
                Assert.Contains("== vProfilo", lApp.Screen);
                Assert.Contains("== vProfilo", lApp.Touch("back"));
            }
        }
    }
}
