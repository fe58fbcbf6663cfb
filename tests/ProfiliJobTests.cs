/*
 * Drives the profile screens through AppDevice, whose Touch runs text commands in order and
 * returns the screen text that the assertions read. Each test checks the outcome both on screen
 * and in cWelnofenViewModel.Instance. Principale and Selezionato turn a screen dump into the main
 * screen or into the single selected name. The third test restarts the app by opening a new
 * AppDevice on the same Storage folder, so settings written in one block are what the next start
 * reads. Two tests also change the telvevex database or the stored profile JSON directly between
 * steps.
 */
using System.Text.RegularExpressions;
using BaseLib.Database;
using BaseLib.ViewModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 2 (create a profile) and 3 (manage profiles) through the device, and the profile rules
    /// they rest on that the view-model tests leave out.
    /// </summary>
    public class ProfiliJobTests
    {
        /// <summary>The main screen, once the next-day panel (shown at most once a day) is closed.</summary>
        private static string Principale(AppDevice aApp)
        {
            // Back is pressed for as long as the panel is on screen; without this, the caller
            // would read the panel instead of the main screen.
            string lScreen = aApp.Screen;
            while (lScreen.Contains("== vProssimoRitiro"))
                lScreen = aApp.Touch("back");
            return lScreen;
        }

        /// <summary>The name of the profile row marked as selected in vProfili, the only white row.</summary>
        private static string Selezionato(string aScreen)
        {
            // Requires exactly one selection label on screen, so a second marked profile fails
            // here rather than one of them being returned.
            Assert.Single(Regex.Matches(aScreen, "PROFILO SELEZIONATO"));
            // The selected row's #rowbkgnd views are the white ones, three of them; any extra
            // white background means another row is highlighted too.
            Assert.Equal(3, Regex.Matches(aScreen, "#rowbkgnd\\d bg=#FFFFFF").Count);
            // Captures the name shown just before the selection label; if no row matches,
            // Groups[1].Value is an empty string and the caller's Equal fails.
            return Regex.Match(aScreen, "#proNome \"([^\"]*)\"\\s+TextView #selectedPro \" PROFILO SELEZIONATO \"").Groups[1].Value;
        }

        [Fact]
        public void New_profile_refuses_wrong_input_then_registers_after_the_consent()
        {
            using (AppDevice lApp = new AppDevice())
            {
                Assert.Contains("il nome profilo è un'informazione obbligatoria", lApp.Touch("tap btnSave"));
                Assert.Contains("solamente numeri e lettere", lApp.Touch("ok", "type edtNomeProfilo Casa!", "tap btnSave"));
                Assert.Contains("la zona è un'informazione obbligatoria", lApp.Touch("ok", "type edtNomeProfilo Casa Mia", "pick edtComune 1", "tap btnSave"));
                // Confirming the missing-zone message starts a dial intent; only the intent text
                // is checked.
                Assert.Contains("intent: android.intent.action.DIAL tel:800000002", lApp.Touch("ok"));
                // Frazioni has sub-zones: saving asks for them, "Altre Zone" gives the choice back
                Assert.Contains("\"Altre Zone\"", lApp.Touch("pick edtZona 2", "tap btnSave"));
                // Cancel keeps the form; btnPrivacy then opens vProfiloZone, where the sub-zone
                // spinners are.
                Assert.Contains("== vProfiloZone", lApp.Touch("cancel", "tap btnPrivacy"));
                // Picking entry 2 and going back completes the form, so saving moves to the
                // consent screen vPrivacy instead of storing the profile.
                Assert.StartsWith("== vPrivacy", lApp.Touch("pick Spinner 2", "tap btnIndietro", "tap btnSave"));
                // Nothing is stored before consent, so the profile list is still empty.
                Assert.Empty(cWelnofenViewModel.Instance.getUtenti(true));

                // Leaving vPrivacy with the first consent unticked is refused with a message.
                Assert.Contains("necessario autorizzare il primo trattamento", lApp.Touch("tap btnIndietro"));
                Assert.Contains("toast: Registrazione completata.", lApp.Touch("ok", "check chkPrivacy", "tap btnIndietro"));
                cUtente lProfilo = cWelnofenViewModel.Instance.ProfiloSelezionato;
                // The sub-zone is kept as ";waste=choice", so entry 2 of the spinner is stored as
                // Giro B. Privacy is 1 and marketing 0 because only chkPrivacy was ticked.
                Assert.Equal(("Casa Mia", "Borgo Esempio", "Frazioni", ";Carta e Cartone=Giro B", 1, 0),
                    (lProfilo.nomeProfilo, lProfilo.comune, lProfilo.zona, lProfilo.zona2, lProfilo.privacy, lProfilo.marketing));
                // After registration the next-day panel may come first, so it is closed before the
                // tabs are checked.
                string lScreen = Principale(lApp);
                Assert.StartsWith("== MainActivity", lScreen);
                Assert.Contains("tab 0: Calendario", lScreen);
                Assert.Contains("Carta e Cartone", lScreen);

                // A sub-zone with no choices is left out; the others are still asked
                using (var lConn = new SQLite.SQLiteConnection(System.IO.Path.Combine(lApp.Storage, "telvevex")))
                {
                    // Frazioni's sub-zone field becomes a bare comma, a list with no choices.
                    lConn.Execute("update ZONE_COMUNI set ZONA2 = ? where ZONA = ?", ",", "Frazioni");
                    // A further Frazioni row naming Giro C and Vetro keeps one sub-zone that still
                    // has a choice.
                    lConn.Execute("insert into ZONE_COMUNI values ('1', 'Borgo Esempio', 'Frazioni', 'Giro C', 'Vetro', 'vetro', 0)");
                }
                // Opening the sub-zone screen for Frazioni now has to cope with the empty list.
                lScreen = lApp.Touch("tap btnProfili", "tap btnAddUser", "type edtNomeProfilo Nuovo", "pick edtComune 1", "pick edtZona 2", "tap btnPrivacy");
                Assert.DoesNotContain("exception", lScreen);
                // The empty sub-zone does not block the save, which reaches the consent screen.
                Assert.StartsWith("== vPrivacy", lApp.Touch("tap btnIndietro", "tap btnSave"));
            }
        }

        [Fact]
        public void Profiles_list_selects_edits_deletes_but_not_the_last_and_adds_up_to_ten()
        {
            using (AppDevice lApp = new AppDevice())
            {
                // Town 1, zone 1 is Borgo Esempio, Centro, as the waste tests note.
                lApp.CreaProfilo("Casa", 1, 1);
                Principale(lApp);
                string lScreen = lApp.Touch("tap btnProfili", "tap btnAddUser");
                // A form opened from the list has no delete button, since the profile does not
                // exist yet.
                Assert.DoesNotContain("#btnCancel", lScreen);
                lScreen = lApp.CreaProfilo("Lavoro", 2, 0);
                Assert.StartsWith("== vProfili", lScreen);
                Assert.Equal("Lavoro", Selezionato(lScreen));
                // In these steps the selected profile sits at row 0, so row 1 is the other one:
                // here Casa, then Lavoro, then Casa again, as the later checks bear out.
                Assert.Equal("Casa", Selezionato(lApp.Touch("item lstprofili 1")));
                lApp.Touch("back");
                // Back on the main screen with Casa, a Borgo Esempio profile, selected, the
                // calendar tab returns.
                Assert.Contains("tab 0: Calendario", Principale(lApp));

                // Edit: the profile's data, saved without asking the consent again
                lScreen = lApp.Touch("tap btnProfili", "tap btnModifica:1");
                Assert.Contains("EditText #edtNomeProfilo \"Lavoro\"", lScreen);
                // Lavoro was made with town 2, shown here as Monte Esempio.
                Assert.Contains("Spinner #edtComune \"Monte Esempio\"", lScreen);
                lScreen = lApp.Touch("type edtNomeProfilo Ufficio", "tap btnSave");
                Assert.StartsWith("== vProfili", lScreen);
                // The edited profile stays selected under its new name.
                Assert.Equal("Ufficio", Selezionato(lScreen));

                // A profile whose town is no longer in the list opens with no town chosen, and a
                // town can be chosen again
                string lProfili = cWelnofenViewModel.Instance.vmSettings.GetSettingStr("elencoProfiliSerialized");
                // Casa's town is renamed in the stored JSON to one missing from the town list; the
                // original string stays in lProfili and is written back below.
                cWelnofenViewModel.Instance.vmSettings.SetSettingStr("elencoProfiliSerialized", lProfili.Replace("Borgo Esempio", "Paese Sparito"));
                Assert.DoesNotContain("exception", lApp.Touch("tap btnModifica:1"));
                // Choosing a town again fills the zone spinner, which is left on the placeholder.
                Assert.Contains("Spinner #edtZona \"-Seleziona-\"", lApp.Touch("pick edtComune 1"));
                cWelnofenViewModel.Instance.vmSettings.SetSettingStr("elencoProfiliSerialized", lProfili);
                // Leaves the form without saving, so the restored JSON stands.
                lApp.Touch("back");

                // Delete asks first; the last profile stays
                Assert.Contains("Eliminare il profilo selezionato?", lApp.Touch("tap btnModifica:1", "tap btnCancel"));
                // Cancelling the confirmation keeps Casa in the list.
                Assert.Contains("#proNome \"Casa\"", lApp.Touch("cancel", "back"));
                lScreen = lApp.Touch("tap btnModifica:1", "tap btnCancel", "ok");
                Assert.Contains("toast: Eliminazione completata", lScreen);
                Assert.DoesNotContain("#proNome \"Casa\"", lScreen);
                // Ufficio, now the only profile and at row 0, cannot be deleted.
                Assert.Contains("almeno un profilo", lApp.Touch("tap btnModifica:0", "tap btnCancel", "ok"));
                Assert.Contains("#proNome \"Ufficio\"", lApp.Touch("ok", "back"));

                // Up to 10: eight more stored as the save stores them, the tenth through the screen,
                // with the name of another: only the new one is marked
                for (int i = 2; i <= 9; i++)
                    cWelnofenViewModel.Instance.salvaProfiloUtente(-1, "", "Valle Esempio", "Tutto il territorio", "", "", "domestiche", "Profilo " + i, true, false);
                // Ufficio plus the eight stored profiles make nine, so this add is allowed, and
                // the profile it creates makes ten.
                lApp.Touch("tap btnAddUser");
                // Profilo 9 now names two rows, yet Selezionato still finds one selection label,
                // so only the new profile is marked.
                Assert.Equal("Profilo 9", Selezionato(lApp.CreaProfilo("Profilo 9", 3, 0)));
                lScreen = lApp.Touch("tap btnAddUser");
                Assert.StartsWith("== vProfili", lScreen);
                // The eleventh add is refused on the list screen itself.
                Assert.Contains("Numero massimo di profili utente raggiunto.", lScreen);
                Assert.Equal(10, Regex.Matches(lScreen, "#proNome").Count);
            }
        }

        [Fact]
        public void Stored_profile_without_consent_asks_it_on_save_and_one_whose_zone_is_gone_is_dropped_on_start()
        {
            // Kept outside the using block so that later starts open the same storage.
            string lStorage;
            using (AppDevice lApp = new AppDevice())
            {
                // As an older version stored it: no consent fields
                lStorage = lApp.Storage;
                // Stored JSON with no privacy or marketing fields, with id 1 selected below.
                cWelnofenViewModel.Instance.vmSettings.SetSettingStr("elencoProfiliSerialized",
                    "{\"1\":{\"id\":1,\"nome\":\"\",\"email\":\"\",\"comune\":\"Borgo Esempio\",\"zona\":\"Frazioni\",\"zona2\":\";Carta e Cartone=Giro A\",\"utenza\":\"domestiche\",\"nomeProfilo\":\"Casa\"}}");
                cWelnofenViewModel.Instance.vmSettings.SetSettingInt("idProfiloSelezionato", 1);
            }
            using (AppDevice lApp = new AppDevice(lStorage))
            {
                // The profile loads as stored, and the app starts on the main screen.
                Assert.StartsWith("== MainActivity", Principale(lApp));
                // The stored sub-zone Giro A is shown on the sub-zone screen.
                Assert.Contains("Spinner \"Giro A\"", lApp.Touch("tap btnProfili", "tap btnModifica:0", "tap btnPrivacy"));
                // Saving asks for consent because the stored profile has none.
                Assert.StartsWith("== vPrivacy", lApp.Touch("back", "tap btnSave"));
                Assert.Contains("toast: Registrazione completata.", lApp.Touch("check chkPrivacy", "check chkMarketing", "tap btnIndietro"));
                // Both ticks are stored as 1 on profile id 1.
                Assert.Equal((1, 1), (cWelnofenViewModel.Instance.getUtente(1).privacy, cWelnofenViewModel.Instance.getUtente(1).marketing));

                // The town no longer has that zone
                cWelnofenViewModel.Instance.vmSettings.SetSettingStr("elencoProfiliSerialized",
                    cWelnofenViewModel.Instance.vmSettings.GetSettingStr("elencoProfiliSerialized").Replace("Frazioni", "Quartiere Sparito"));
            }
            // On this start Casa's zone no longer exists for its town, so the profile is dropped.
            // The app opens the new-profile form with no delete button, and no profile remains.
            using (AppDevice lApp = new AppDevice(lStorage))
            {
                Assert.Contains("== vProfilo", lApp.Screen);
                Assert.DoesNotContain("#btnCancel", lApp.Screen);
                Assert.Empty(cWelnofenViewModel.Instance.getUtenti(true));
            }
        }
    }
}
