/*
 * Checks the first start and how the bundled database reaches storage. Each AppDevice opened on an
 * earlier Storage folder is a restart. Notizie opens its own SQLite connection to the stored copy
 * and counts the notizie rows, which tells whether the copy was kept or replaced by the bundle.
 */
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
            // With new storage the app shows the splash, then the profile form, which back does
            // not leave.
            using (AppDevice lApp = new AppDevice())
            {
                Assert.StartsWith("== vSplash", lApp.Screen);
                Assert.Contains("== vProfilo", lApp.Screen);
                Assert.Contains("== vProfilo", lApp.Touch("back"));
            }
        }

        /// <summary>
        /// Runs the optional statement first, then returns the row count, on a connection that is
        /// closed before returning.
        /// </summary>
        private static int Notizie(string aStorage, string aSql = null, params object[] aArgs)
        {
            using (var lConn = new SQLite.SQLiteConnection(Path.Combine(aStorage, cWelnofenViewModel.DbName)))
            {
                if (aSql != null)
                    lConn.Execute(aSql, aArgs);
                return lConn.ExecuteScalar<int>("select count(*) from notizie");
            }
        }

        [Fact]
        public void Bundled_database_is_copied_to_storage_kept_at_the_same_version_and_replaced_when_older()
        {
            string lStorage;
            int lBundle;
            using (AppDevice lApp = new AppDevice())
            {
                lStorage = lApp.Storage;
                Assert.Equal("1.0", cWelnofenViewModel.Instance.getDbVersion());
                lBundle = Notizie(lStorage);
                Notizie(lStorage, "insert into notizie (titolo) values (?)", "Notizia salvata");
            }
            // At the same version the extra row survives; the version is then set to 0.9 for the
            // next start.
            using (AppDevice lApp = new AppDevice(lStorage))
                Assert.Equal(lBundle + 1, Notizie(lStorage, "update config set version = ?", "0.9"));
            using (AppDevice lApp = new AppDevice(lStorage))
            {
                // An older stored version is replaced, giving version 1.0 and the bundle's row
                // count again.
                Assert.Equal("1.0", cWelnofenViewModel.Instance.getDbVersion());
                Assert.Equal(lBundle, Notizie(lStorage));
            }
            using (AppDevice lApp = new AppDevice(lStorage))
            {
                // On a device whose culture reads the comma as a group separator
                Notizie(lStorage, "update config set version = ?", "0.10");
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Assert.Equal("1.0", cWelnofenViewModel.Instance.databaseWelnofen.GetDBVersion());
            }
            using (AppDevice lApp = new AppDevice(lStorage))
            {
                var lDatabase = cWelnofenViewModel.Instance.databaseWelnofen;
                // A copy of the stored file is written back through SetNewDb, then restored from
                // the bundled resource; a resource name that does not exist fails to open.
                Assert.True(lDatabase.SetNewDb(new MemoryStream(File.ReadAllBytes(Path.Combine(lStorage, cWelnofenViewModel.DbName))), cWelnofenViewModel.DbName));
                Assert.True(lDatabase.RestoreDb(cWelnofenViewModel.DbName, "BaseLib.Andro.Resources.telvevex.sqlite", true));
                Assert.Equal("1.0", lDatabase.GetDBVersion());
                Assert.False(new UtilityLib.Database.cBaseDatabase().OpenDbConnection("altro", "BaseLib.Andro.Resources.altro.sqlite"));
            }
        }
    }
}
