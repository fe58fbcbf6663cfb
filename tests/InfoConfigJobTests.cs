using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BaseLib.ViewModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 10-15 through the device, as a new user drives them: info, configuration, credits,
    /// news (its refresh rules, the empty feed and the error path), side menu and analytics.
    /// </summary>
    public class InfoConfigJobTests
    {
        /// <summary>
        /// The four side-menu panels; after each section is chosen, every one of them is checked,
        /// so exactly one is marked.
        /// </summary>
        private static readonly string[] _pannelli = { "pnlRitiri", "pnlInfo", "pnlConfig", "pnlCrediti" };

        /// <summary>A fresh device with a profile (Borgo Esempio, Centro), on the main screen.</summary>
        private static AppDevice NuovoUtente(string aStorage = null)
        {
            AppDevice lApp = new AppDevice(aStorage);
            // When a storage folder is given, the profile was already saved there by an earlier
            // run, so creating it again is skipped.
            if (aStorage == null)
                lApp.CreaProfilo("Casa", 1, 1);
            // Tomorrow's collections open the next-day panel over the main screen
            if (lApp.Screen.Contains("== vProssimoRitiro"))
                lApp.Touch("back");
            return lApp;
        }

        [Fact]
        public void Side_menu_shows_each_section_and_marks_its_own_panel_only()
        {
            using (AppDevice lApp = NuovoUtente())
            {
                lApp.Touch("tap btnMenu");
                // Each entry holds the menu button to tap, the panel that must then be marked, and
                // an id that only that section's screen contains.
                foreach (string[] lSezione in new[] {
                    new[] { "btnInfo", "pnlInfo", "#indicator_info" }, new[] { "btnConfig", "pnlConfig", "#chkNotifiche" },
                    new[] { "btnCredits", "pnlCrediti", "#tvVersion" }, new[] { "btnRifiuti", "pnlRitiri", "#btnSegnalazioni" } })
                {
                    string lScreen = lApp.Touch("tap " + lSezione[0]);
                    Assert.Contains(lSezione[2], lScreen);
                    Assert.DoesNotContain("#pnlMenu", lScreen);

                    lScreen = lApp.Touch("tap btnMenu");
                    // The chosen section's panel must show the darker #004A36 background and the
                    // other three #006A4E. For example, after btnInfo only pnlInfo is #004A36.
                    foreach (string lPannello in _pannelli)
                        Assert.Contains("#" + lPannello + " bg=" + (lPannello == lSezione[1] ? "#004A36" : "#006A4E"), lScreen);
                }
            }
        }

        [Fact]
        public void Info_calls_mails_and_lists_offices_whose_row_opens_the_map()
        {
            using (AppDevice lApp = NuovoUtente())
            {
                cWelnofenViewModel lVm = cWelnofenViewModel.Instance;
                string lScreen = lApp.Touch("tap btnMenu", "tap btnInfo");
                Assert.Contains("> tab 0: Servizio Clienti", lScreen);
                Assert.Contains("tab 1: Sportelli", lScreen);
                // The dialed numbers come from the view model, so the test follows whatever data
                // the app loaded.
                Assert.Contains("* intent: android.intent.action.DIAL tel:" + lVm.telIdro, lApp.Touch("tap btnCallHydro"));
                Assert.Contains("* intent: android.intent.action.DIAL tel:" + lVm.telRifiuti, lApp.Touch("tap btnCallWaste"));
                Assert.Contains("* intent: android.intent.action.DIAL tel:" + lVm.telGuasti, lApp.Touch("tap btnCallFaults"));
                lScreen = lApp.Touch("tap btnmail");
                Assert.Contains("android.intent.action.SEND", lScreen);
                Assert.Contains("EMAIL=[" + lVm.emailAddress + "]", lScreen);
                Assert.Contains("SUBJECT=" + lVm.emailSubject, lScreen);
                Assert.Contains("TEXT=" + lVm.emailBody, lScreen);

                // Borgo Esempio: two groups, the second without afternoon; Valle Esempio: the
                // first without afternoon
                lScreen = lApp.Touch("tab 1");
                Assert.Contains("#textVeryLittle \"Via Roma 10\"", lScreen);
                Assert.Contains("#tvOrari1G \"Lun-Ven\"", lScreen);
                Assert.Contains("#tvOrari1GP \"14.30-16.30\"", lScreen);
                Assert.Contains("#tvOrari2G \"Sabato\"", lScreen);
                Assert.Contains("#tvOrari2GP \"14.00-17.00\"", lScreen);
                // Each afternoon field must appear exactly once across both offices' rows, so a
                // group without afternoon hours shows no such field at all.
                Assert.Single(Regex.Matches(lScreen, "#tvOrari1GP"));
                Assert.Single(Regex.Matches(lScreen, "#tvOrari2GP"));

                // Row 1 is the second office; its map opens with the camera on that office's
                // coordinates.
                lScreen = lApp.Touch("item listViewSportelli 1");
                Assert.Contains("== vMappa", lScreen);
                Assert.Contains("#lblTitoloMappa \"SPORTELLI\"", lScreen);
                Assert.Contains("camera: 44.45300, 11.28500", lScreen);
            }
        }

        /// <summary>The alarms listed: one a coming collection day, the evening before at aOra.</summary>
        private static List<string> Allarmi(string aScreen, int aOra)
        {
            // Only the report lines for alarms are kept; each one is split on spaces below, so
            // field 3 must differ between alarms and field 4 is the time.
            List<string> lAllarmi = aScreen.Split('\n').Where(l => l.StartsWith("* alarm ")).ToList();
            string lErrore;
            // The expected count is the number of distinct collection dates whose evening before,
            // at aOra, is still in the future. For example, with a collection on the 10th and aOra
            // 20, the alarm at 20:00 on the 9th is counted only while that moment lies ahead.
            int lAttesi = cWelnofenViewModel.Instance.getCalendario("", out lErrore)
                .Select(c => Convert.ToDateTime(c.DATA_RACCOLTA).Date).Distinct()
                .Count(g => g.AddDays(-1).AddHours(aOra) > DateTime.Now);
            Assert.Equal(lAttesi, lAllarmi.Count);
            Assert.Equal(lAllarmi.Count, lAllarmi.Select(l => l.Split(' ')[3]).Distinct().Count());
            // The hour is padded to two digits, so 18 must appear as "18:00" and 9 as "09:00".
            Assert.All(lAllarmi, l => Assert.Equal(aOra.ToString("00") + ":00", l.Split(' ')[4]));
            return lAllarmi;
        }

        [Fact]
        public void Configuration_schedules_at_the_chosen_hour_keeps_it_and_removes_when_off()
        {
            string lStorage;
            using (AppDevice lApp = NuovoUtente())
            {
                lStorage = lApp.Storage;
                string lScreen = lApp.Touch("tap btnMenu", "tap btnConfig");
                // With notifications off by default, the hours group is not shown at all.
                Assert.Contains("[ ] Notifiche disattivate", lScreen);
                Assert.DoesNotContain("#rgOrari", lScreen);

                lScreen = lApp.Touch("check chkNotifiche");
                Assert.Contains("[x] Notifiche attive", lScreen);
                Assert.Contains("(o) 20:00", lScreen);
                Allarmi(lApp.Touch("alarms"), 20);
                Assert.Contains("(o) 18:00", lApp.Touch("pick rgOrari 0"));
                Allarmi(lApp.Touch("alarms"), 18);
            }
            // Same storage folder: this is a restart, and the 18:00 choice must have been kept.
            using (AppDevice lApp = NuovoUtente(lStorage))
            {
                Assert.Contains("(o) 18:00", lApp.Touch("tap btnMenu", "tap btnConfig"));
                List<string> lAllarmi = Allarmi(lApp.Touch("pick rgOrari 4", "alarms"), 22);
                // The message starts after "alarm_message=" (14 characters) and stops before "
                // alarm_id=". Firing alarm 0 must then post notification 1 with exactly that text.
                string lMessaggio = lAllarmi[0].Substring(lAllarmi[0].IndexOf("alarm_message=") + 14);
                lMessaggio = lMessaggio.Substring(0, lMessaggio.IndexOf(" alarm_id="));
                Assert.Contains("* notification 1 [icon]: TelveVex: " + lMessaggio, lApp.Touch("fire 0"));

                // Turning notifications off hides the hours and cancels every alarm.
                Assert.DoesNotContain("#rgOrari", lApp.Touch("check chkNotifiche"));
                Assert.Contains("* alarms: none", lApp.Touch("alarms"));
            }
        }

        [Fact]
        public void Credits_show_app_and_db_versions_and_open_the_site()
        {
            using (AppDevice lApp = NuovoUtente())
            {
                // The expected app version is the versionName attribute, in the Android XML
                // namespace, of the manifest copied beside the app assembly.
                string lManifest = Path.Combine(Path.GetDirectoryName(typeof(TelveVex.Andro.MainActivity).Assembly.Location), "Properties", "AndroidManifest.xml");
                string lVersione = (string)XDocument.Load(lManifest).Root.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android"));
                string lScreen = lApp.Touch("tap btnMenu", "tap btnCredits");
                // The version that telvevex.sql writes
                Assert.Contains("#tvVersion \"Versione App " + lVersione + " - Versione Db 1.0\"", lScreen);
                Assert.Contains("* intent: android.intent.action.VIEW http://www.wasteservice.example", lApp.Touch("tap btnWebsite"));
            }
        }

        private static string Notizia(string aTitolo, string aData)
        {
            // Every item gets the same description, and its publication time is fixed at 09:00 UTC
            // on the given day.
            return "<item><title>" + aTitolo + "</title><description>Testo</description><pubDate>" + aData + " 09:00:00 +0000</pubDate></item>";
        }

        private static void ScriviFeed(string aFile, params string[] aNotizie)
        {
            // With no items, the channel is empty, which is the empty-feed case below.
            File.WriteAllText(aFile, "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Notizie</title>"
                + string.Concat(aNotizie) + "</channel></rss>");
        }

        /// <summary>Runs aAzione with the app's HTTP traffic going to a feed server that serves aFile.</summary>
        private static void ConFeed(string aFile, Action aAzione)
        {
            FeedServer.FeedServer lServer = new FeedServer.FeedServer(aFile, 0);
            lServer.Start();
            IWebProxy lOldProxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + lServer.Port);
            try
            {
                aAzione();
            }
            finally
            {
                // The proxy is restored and the server stopped even when the action throws, so
                // later tests do not send HTTP to a stopped server.
                HttpClient.DefaultProxy = lOldProxy;
                lServer.Stop();
            }
        }

        /// <summary>The news rows shown: day, month and title.</summary>
        private static List<string> Notizie(string aScreen)
        {
            // The pattern matches day, month and description lazily across lines, in screen order;
            // one row gives, for example, "11 dic L'isola ecologica chiude".
            return Regex.Matches(aScreen, "#tvGiorno \"(\\d+)\"[\\s\\S]*?#tvMese \"(\\w+)\"[\\s\\S]*?#tvDescrizione \"([^\"]*)\"")
                .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value + " " + m.Groups[3].Value).ToList();
        }

        [Fact]
        public void News_second_refresh_adds_only_newer_items_and_a_missing_feed_shows_its_message()
        {
            string lFeed = Path.GetTempFileName();
            ScriviFeed(lFeed, Notizia("Nuovo calendario della raccolta", "Mon, 07 Dec 2026"));
            ConFeed(lFeed, () =>
            {
                using (AppDevice lApp = NuovoUtente())
                {
                    lApp.Touch("tap btnNews");
                    // A newer item at the head of the feed, with a quote the insert must carry
                    ScriviFeed(lFeed, Notizia("L'isola ecologica chiude", "Fri, 11 Dec 2026"),
                        Notizia("Nuovo calendario della raccolta", "Mon, 07 Dec 2026"));
                    // Newest first. The 07 Dec item appears once although the feed served it
                    // twice, and the 01 gen item is not in this feed at all, so it was already
                    // stored.
                    string[] lStored = { "11 dic L'isola ecologica chiude", "07 dic Nuovo calendario della raccolta", "01 gen Nuovo calendario di raccolta" };
                    Assert.Equal(lStored, Notizie(lApp.Touch("tap btnMenu", "tap btnInfo", "tap btnNews")));

                    // An empty feed: the wait panel closes on the stored news
                    ScriviFeed(lFeed);
                    // The feed still exists but has no items; the stored list must stay as it was
                    // and the wait message must be gone.
                    string lScreen = lApp.Touch("tap btnMenu", "tap btnInfo", "tap btnNews");
                    Assert.DoesNotContain("Aggiornamento Notizie in corso", lScreen);
                    Assert.Equal(lStored, Notizie(lScreen));

                    // No feed: the error message, then nothing left over the screen
                    File.Delete(lFeed);
                    // With the file deleted the refresh fails; the error dialog must show, and
                    // "ok" must close it with nothing left over.
                    lScreen = lApp.Touch("tap btnMenu", "tap btnInfo", "tap btnNews");
                    Assert.Contains("-- dialog: Aggiornamento Notizie", lScreen);
                    Assert.Contains("Si è verificato un errore durante l'aggiornamento delle notizie.", lScreen);
                    Assert.DoesNotContain("-- dialog", lApp.Touch("ok"));
                }
            });
        }

        [Fact]
        public void Analytics_gets_each_screen_resume_and_the_profile_save()
        {
            // A plain AppDevice is used here, not NuovoUtente, so the first screen (the profile
            // editor) and the profile save are in the report.
            using (AppDevice lApp = new AppDevice())
            {
                Assert.Contains("* analytics screen: PROFILO_EDIT", lApp.Screen);
                string lScreen = lApp.CreaProfilo("Casa", 1, 1);
                Assert.Contains("* analytics event: PROFILO_EDIT / SALVATAGGIO / OK / 0", lScreen);
                Assert.Contains("* analytics screen: CALENDARIO", lScreen);
                if (lScreen.Contains("== vProssimoRitiro"))
                {
                    Assert.Contains("* analytics screen: PROSSIMO_RITIRO", lScreen);
                    lApp.Touch("back");
                }

                // Each step lists its touches and ends with the screen name expected in the
                // report; Take drops that last entry to get the touches. The map step opens office
                // 0, and the next step starts with "back" to leave the map.
                foreach (string[] lPasso in new[] {
                    new[] { "tap btnMenu", "tap btnInfo", "SERVIZIO_CLIENTI" }, new[] { "tab 1", "item listViewSportelli 0", "MAPPA" },
                    new[] { "back", "tap btnMenu", "tap btnConfig", "CONFIGURAZIONE" }, new[] { "tap btnMenu", "tap btnCredits", "CREDITI" },
                    new[] { "tap btnProfili", "PROFILI_LISTA" } })
                    Assert.Contains("* analytics screen: " + lPasso.Last(), lApp.Touch(lPasso.Take(lPasso.Length - 1).ToArray()));
            }
        }
    }
}
