/*
 * Walks the waste screens through AppDevice: the calendar, drop-off, glossary and map tabs, and
 * the next-day panel. Centro and Monte each start a device with one profile and hand it to the
 * test, which disposes it in a using block. A Centro start brings up the next-day panel, so most
 * Centro tests begin with back. Rows, Row and Marker cut a screen dump into list rows, a row index
 * or a map marker number, so steps can tap items found by their text. Giorni and the database
 * edits change stored data mid-test, and a new AppDevice on the same Storage shows how the next
 * start reacts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BaseLib.ViewModel;
using UtilityLib.General;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The waste section (jobs 4-9) through the device. Borgo Esempio, Centro (town 1, zone 1) has a
    /// door-to-door collection every day of the week, so tomorrow always has one; Monte Esempio
    /// (town 2, zone 0 "Tutto il territorio") has none.
    /// </summary>
    public class RifiutiJobTests
    {
        /// <summary>
        /// Town 1, zone 1 has collections every day, so this device opens on the next-day panel.
        /// </summary>
        static AppDevice Centro()
        {
            var lApp = new AppDevice();
            lApp.CreaProfilo("Casa", 1, 1);
            return lApp;
        }

        /// <summary>
        /// Town 2 has no calendar, so it gets no panel and no Calendario tab.
        /// </summary>
        static AppDevice Monte()
        {
            var lApp = new AppDevice();
            lApp.CreaProfilo("Monte", 2, 0);
            return lApp;
        }

        // The rows of the shown list, each as its block of screen lines.
        static string[] Rows(string aScreen)
        {
            // Splits on each "row N:" header line, and Skip(1) drops the text before the first
            // row. For example, "head\n row 0:\nA\n row 1:\nB" gives ["A", "B"]; a screen with no
            // rows gives an empty array.
            return Regex.Split(aScreen, @"\n *row \d+:\n").Skip(1).ToArray();
        }

        static int Row(string aScreen, string aText)
        {
            // Returns -1 when no row contains the text; the tests pass the index straight to an
            // item command.
            return Array.FindIndex(Rows(aScreen), r => r.Contains(aText));
        }

        static string Marker(string aScreen, string aText)
        {
            // Returns the number of the first marker line containing the text, or an empty string
            // when none does; Regex.Escape keeps brackets such as [pinEcoCentro] literal.
            return Regex.Match(aScreen, @"marker (\d+): [^\n]*" + Regex.Escape(aText)).Groups[1].Value;
        }

        // The stored days of the panel, as the app keeps them, before a restart
        static void Giorni(string aUltimaApertura, string aUltimoControllo, bool aAbilita)
        {
            // Only writes the settings; a new AppDevice on the same Storage is what reads them.
            // The days use the dd-MM-yyyy form that the tests build.
            ISettings lSettings = cWelnofenViewModel.Instance.vmSettings;
            lSettings.SetSettingStr("UltimaAperturaPannelloProssimoRitiro", aUltimaApertura);
            lSettings.SetSettingStr("UltimoControlloData", aUltimoControllo);
            lSettings.SetSettingBool("abilitaProssimoRitiro", aAbilita);
        }

        [Fact]
        public void Job4_tabs_follow_the_town_and_segnalazioni_goes_to_the_browser()
        {
            using (AppDevice lApp = Centro())
            {
                // Back closes the next-day panel and leaves the main screen with its tabs.
                string lScreen = lApp.Touch("back");
                Assert.Contains("tab 0: Calendario [calendar_menu]", lScreen);
                Assert.Contains("tab 1: Conferimento [rifiuti_menu]", lScreen);
                Assert.Contains("tab 2: Glossario [book_menu]", lScreen);
                Assert.Contains("tab 3: Mappa [map_menu]", lScreen);
                // Segnalazioni leaves the app: the screen records a VIEW intent with an https
                // address.
                Assert.Contains("* intent: android.intent.action.VIEW https://", lApp.Touch("tap btnSegnalazioni"));
            }
            using (AppDevice lApp = Monte())
            {
                // Without a calendar, the drop-off tab moves to 0 and the map to 2.
                Assert.Contains("tab 0: Conferimento [rifiuti_menu]", lApp.Screen);
                Assert.Contains("tab 2: Mappa [map_menu]", lApp.Screen);
                Assert.DoesNotContain("Calendario", lApp.Screen);
            }
        }

        [Fact]
        public void Job5_calendar_60_days_tomorrow_white_and_a_row_opens_that_waste()
        {
            using (AppDevice lApp = Centro())
            {
                // There are 61 rows: row 0 is today and row 1 is tomorrow, as the date check on
                // row 1 shows.
                string[] lRows = Rows(lApp.Touch("back"));
                Assert.Equal(61, lRows.Length);
                Assert.Contains("#rowTabLay bg=#FFFFFF", lRows[1]);
                Assert.Contains("#dayTv \"" + DateTime.Today.AddDays(1).ToString("dd") + "\"", lRows[1]);
                // Only tomorrow's row is white.
                Assert.Equal(1, lRows.Count(r => r.Contains("#rowTabLay bg=#FFFFFF")));
                // The waste of tomorrow's row is reused to check the detail.
                string lRifiuto = Regex.Match(lRows[1], "#descTip \"([^\"]*)\"").Groups[1].Value;

                string[] lDett = Rows(lApp.Touch("item tabRitiri 1"));
                Assert.Contains("== vCalendarioDett", lApp.Screen);
                // The detail lists only that waste's collections, and the count is checked to lie
                // between 8 and 18 rows.
                Assert.InRange(lDett.Length, 8, 18);
                Assert.All(lDett, r => Assert.Contains("#descTip \"" + lRifiuto + "\"", r));
                // The detail's button shows the drop-off rule for that waste.
                Assert.Contains("Porta a porta", lApp.Touch("tap btnModCalendario"));
            }
        }

        [Fact]
        public void Job6_drop_off_types_detail_and_collection_centre_map()
        {
            using (AppDevice lApp = Centro())
            {
                string lScreen = lApp.Touch("back", "tab 1");
                // Matches the row's exact layout: the dark background, then the icon and the name
                // on lines indented as the dump prints them.
                Assert.Contains("bg=#231F20\n          ImageView #imgIcon [ico_ingombranti]\n          TextView #Rifiuto \"Ingombranti\"", lScreen);
                // The line break inside the name appears in the dump as a backslash followed by n.
                Assert.Contains("(RAEE)\\n(Raee)", lScreen);

                // The row is looked up by its text, so the list order does not matter.
                lScreen = lApp.Touch("item tabConferimento " + Row(lScreen, "\"Ingombranti\""));
                Assert.Contains("== vConferimentoDett", lScreen);
                Assert.Contains("Ritiro a domicilio su prenotazione", lScreen);

                // The device position is set before the tap, and the map centres on it and the
                // nearest collection centre.
                lScreen = lApp.Touch("location 44.45 11.28", "tap btnCentroRaccolta");
                Assert.Contains("== vMappa", lScreen);
                Assert.Contains("Centro di raccolta - Via delle Industrie 5 [pinEcoCentro]", lScreen);
                Assert.DoesNotContain("Via del Fiume", lScreen);
                // The camera shows the person and the nearest centre, not the whole country
                Assert.DoesNotContain("zoom 5.0", lScreen);

                lScreen = lApp.Touch("back", "back");
                // Two backs return from the map and the detail to the drop-off list, which is read
                // again for the Vetro row.
                lScreen = lApp.Touch("item tabConferimento " + Row(lScreen, "\"Vetro\""));
                Assert.Contains("#lblConferimentoDescRif \"Vetro\"", lScreen);
                // The Vetro detail has no collection-centre button.
                Assert.DoesNotContain("btnCentroRaccolta", lScreen);
            }
        }

        [Fact]
        public void Job7_glossary_filters_as_typed_and_opens_one_or_two_destinations()
        {
            using (AppDevice lApp = Centro())
            {
                // The unfiltered glossary has 34 rows.
                Assert.Equal(34, Rows(lApp.Touch("back", "tab 2")).Length);
                // Typing filters at once: pi matches words after the first one, such as pizza, as
                // well as the title word Pile.
                string lScreen = lApp.Touch("type search pi");
                Assert.Contains("\"Piastrelle\"", lScreen);
                Assert.Contains("\"Cartone della pizza\"", lScreen);
                Assert.Contains("\"Pile [Batterie]\"", lScreen);
                // One more letter leaves a single row.
                Assert.Single(Rows(lApp.Touch("type search pil")));

                // Enter, then the first row, opens Pile, whose page is headed BATTERIE.
                lScreen = lApp.Touch("key search enter", "item table 0");
                Assert.Contains("#lblRifiutoNome \"BATTERIE\"", lScreen);
                // A single destination uses the Single layout with one icon.
                Assert.Contains("#layoutLoc1Single bg=#FFA500\n    ImageView #imgLoc1Single [ico_rup]", lScreen);
                // This button shows the destination's rule in a dialog, which the next step closes
                // with ok.
                Assert.Contains("Nei contenitori presso farmacie", lApp.Touch("tap btnStampaModalitaRaccolta1"));

                lScreen = lApp.Touch("ok", "back", "type search ceramica", "item table 0");
                // Ceramica has two destinations, each with its own colour and icon.
                Assert.Contains("#layoutLoc2color bg=#5E6E66\n    ImageView #imgLoc1 [ico_secco]", lScreen);
                Assert.Contains("#layoutLoc2McRis bg=#AEB6B8\n    ImageView #imgLoc2 [ico_generico]", lScreen);
                // Button 3 gives the second destination's rule.
                Assert.Contains("Conferimento al Centro di Raccolta.", lApp.Touch("tap btnStampaModalitaRaccolta3"));
            }
        }

        [Fact]
        public void Job8_map_pins_by_group_filter_and_pin_info()
        {
            using (AppDevice lApp = Centro())
            {
                // The map tab shows pins by their group icon, and one point that the drop-off map
                // also leaves out is missing here too.
                string lScreen = lApp.Touch("back", "tab 3");
                Assert.Contains("[pinEcoCentro]", lScreen);
                Assert.Contains("[pinPressContainer]", lScreen);
                Assert.Contains("Via Roma 10 [pinUffici]", lScreen);
                Assert.DoesNotContain("Via del Fiume", lScreen);

                // The menu lists each group with its tick; PRESS CONTAINER is first and ticked.
                Assert.Contains("0: [x] PRESS CONTAINER", lApp.Touch("menu"));
                // menu 0 unticks that group, which hides its pins and leaves the others.
                lScreen = lApp.Touch("menu 0");
                Assert.DoesNotContain("[pinPressContainer]", lScreen);
                Assert.Contains("[pinEcoCentro]", lScreen);

                // The info of an office pin opens vSportelliActivity.
                Assert.Contains("== vSportelliActivity", lApp.Touch("info " + Marker(lScreen, "Via Roma 10")));
                lScreen = lApp.Touch("back");
                // The centre's info shows its hours, closed on Sunday.
                Assert.Contains("Dom chiuso", lApp.Touch("info " + Marker(lScreen, "[pinEcoCentro]")));
            }
        }

        [Fact]
        public void Job9_next_day_panel_once_a_day_and_only_when_tomorrow_has_a_collection()
        {
            using (AppDevice lApp = Centro())
            {
                // The panel shows tomorrow's date in Italian long form, upper-cased.
                string lDomani = DateTime.Today.AddDays(1).ToString("dddd dd MMMM yyyy", new CultureInfo("it-IT")).ToUpper();
                Assert.Contains("== vProssimoRitiro", lApp.Screen);
                Assert.Contains("#lblProssimoRitiroData \"" + lDomani + "\"", lApp.Screen);
                // The panel shows at least one waste icon on a coloured background.
                Assert.Matches(@"#pnlRifiuti\n  ImageView \[ico_\w+\] bg=#", lApp.Screen);

                // A restart on the same day skips the panel.
                using (AppDevice lRiavvio = new AppDevice(lApp.Storage))
                    Assert.DoesNotContain("vProssimoRitiro", lRiavvio.Screen);
            }
            // Monte has no collection tomorrow, so the panel does not open.
            using (AppDevice lApp = Monte())
                Assert.DoesNotContain("vProssimoRitiro", lApp.Screen);
        }

        [Fact]
        public void Next_day_panel_opens_again_on_a_new_day_and_trusts_the_days_check()
        {
            using (AppDevice lApp = Centro())
            {
                // These are the dd-MM-yyyy strings that Giorni stores.
                string lIeri = DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy");
                string lOggi = DateTime.Today.ToString("dd-MM-yyyy");

                // The panel was opened and checked yesterday, so today is a new day and the
                // restart shows it.
                Giorni(lIeri, lIeri, false);
                using (AppDevice lDomani = new AppDevice(lApp.Storage))
                    Assert.Contains("== vProssimoRitiro", lDomani.Screen);

                // Already checked today with no collection tomorrow: the stored answer stands
                Giorni(lIeri, lOggi, false);
                // abilitaProssimoRitiro set to false, with the check dated today, keeps the panel
                // shut even though Centro has a collection tomorrow.
                using (AppDevice lRiavvio = new AppDevice(lApp.Storage))
                    Assert.DoesNotContain("vProssimoRitiro", lRiavvio.Screen);
            }
        }

        [Fact]
        public void Empty_results_show_their_messages()
        {
            using (AppDevice lApp = Centro())
            {
                // telvevex is the database file in the device's storage, the one these deletes
                // change.
                string lDb = Path.Combine(lApp.Storage, "telvevex");
                string[] lRows = Rows(lApp.Touch("back"));
                string lRifiuto = Regex.Match(lRows[1], "#descTip \"([^\"]*)\"").Groups[1].Value;
                // Row 1's waste loses its collections, and row 2's waste loses its drop-off rules.
                string lSenzaModalita = Regex.Match(lRows[2], "#descTip \"([^\"]*)\"").Groups[1].Value;
                using (var lConn = new SQLite.SQLiteConnection(lDb))
                {
                    lConn.Execute("delete from CALENDARI_DI_RACCOLTA_DEI_COMUNI where RIFIUTO = ?", lRifiuto);
                    // Valle Esempio loses every drop-off rule, for the empty drop-off tab checked
                    // below.
                    lConn.Execute("delete from MODALITA_DI_CONFERIMENTO where COMUNE = ?", "Valle Esempio");
                    lConn.Execute("delete from MODALITA_DI_CONFERIMENTO where RIFIUTO = ?", lSenzaModalita);
                }

                // The calendar detail with no collection left: its button still gives the drop-off rule
                Assert.Empty(Rows(lApp.Touch("item tabRitiri 1")));
                // The list on screen was read before the deletes, so row 1 still offers the waste
                // whose collections are gone.
                Assert.Contains("Porta a porta", lApp.Touch("tap btnModCalendario"));
                // A waste with no drop-off rule: its button tells so
                Assert.Contains("Nessuna Modalità è stata trovata", lApp.Touch("ok", "back", "item tabRitiri 2", "tap btnModCalendario"));

                // A profile in a town with no drop-off rules: the empty label
                lApp.Touch("ok", "back", "tap btnProfili", "tap btnAddUser", "type edtNomeProfilo Valle", "pick edtComune 3",
                    "tap btnSave", "check chkPrivacy", "tap btnIndietro", "back", "back");
                // The chain made Valle Esempio, town 3, the selected profile, and the two backs
                // reached the main screen.
                string lScreen = lApp.Touch("tab 1");
                Assert.Contains("Nessuna modalità di conferimento per la zona selezionata.", lScreen);
            }
        }
    }
}
