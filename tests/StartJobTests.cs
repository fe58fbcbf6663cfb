using System.IO;
using BaseLib.ViewModel;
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

        [Fact]
        public void Bundled_database_is_copied_to_storage_and_over_an_older_stored_copy_on_start()
        {
            string lStorage;
            using (AppDevice lApp = new AppDevice())
            {
                lStorage = lApp.Storage;
                Assert.Equal("1.0", cWelnofenViewModel.Instance.getDbVersion());
                using (var lConn = new SQLite.SQLiteConnection(Path.Combine(lStorage, cWelnofenViewModel.DbName)))
                    lConn.Execute("update config set version = ?", "0.9");
            }
            using (AppDevice lApp = new AppDevice(lStorage))
                Assert.Equal("1.0", cWelnofenViewModel.Instance.getDbVersion());
        }
    }
}
