using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BaseLib.Database;
using BaseLib.ViewModel;
using UtilityLib.General;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on, through cWelnofenViewModel over the bundled database. Each test
    /// gets fresh settings and a fresh copy of the database in a storage folder (HOME) of its own
    /// for this class; the view model's previous environment is put back afterwards. The folder
    /// stays, since the singleton keeps its connection to the copy.
    /// </summary>
    public class ViewModelRulesTests : IDisposable
    {
        private readonly cWelnofenViewModel _vm = cWelnofenViewModel.Instance;
        private readonly MemorySettings _settings = new MemorySettings();
        private readonly RecordedMessages _messages = new RecordedMessages();
        private readonly RecordedNotifications _notifications = new RecordedNotifications();
        private static readonly string _home = Path.Combine(Path.GetTempPath(), "vmrules-" + Guid.NewGuid().ToString("N"));
        private readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly string _oldDocuments = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
        private readonly ISettings _oldSettings;
        private readonly IShowMessage _oldMessage;
        private readonly ILocalNotification _oldNotification;
        private readonly IDispatchOnUIThread _oldDispatcher;
        private readonly IWaitPanel _oldWaitPanel;

        public ViewModelRulesTests()
        {
            _oldSettings = _vm.vmSettings;
            _oldMessage = _vm.vmMessage;
            _oldNotification = _vm.vmLocalNotification;
            _oldDispatcher = _vm.Dispatcher;
            _oldWaitPanel = _vm.WaitPanel;

            // As on the device: MyDocuments (XDG_DOCUMENTS_DIR on Linux) is the storage folder
            Directory.CreateDirectory(_home);
            Environment.SetEnvironmentVariable("HOME", _home);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _home);

            _vm.vmSettings = _settings;
            _vm.vmMessage = _messages;
            _vm.vmLocalNotification = _notifications;
            _vm.Dispatcher = new InlineDispatcher();
            _vm.WaitPanel = new NoWaitPanel();
            // An empty profile list: without the setting the view model keeps the list it read last
            _settings.SetSettingStr("elencoProfiliSerialized", "{}");
            _vm.openDb(true);
            _vm.getUtenti(true);
        }

        public void Dispose()
        {
            _vm.vmSettings = _oldSettings;
            _vm.vmMessage = _oldMessage;
            _vm.vmLocalNotification = _oldNotification;
            _vm.Dispatcher = _oldDispatcher;
            _vm.WaitPanel = _oldWaitPanel;
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _oldDocuments);
        }

        private bool Salva(string aComune, string aZona, string aZona2 = "", string aNome = "Casa")
        {
            return _vm.salvaProfiloUtente(-1, "", aComune, aZona, aZona2, "", "domestiche", aNome, true, false);
        }

        [Fact]
        public void Calendar_covers_60_days_and_colours_only_tomorrow()
        {
            Assert.True(Salva("Borgo Esempio", "Centro"));

            string lError;
            List<cCalendario> lst = _vm.getCalendario("", out lError);
            DateTime lTomorrow = DateTime.Today.AddDays(1);

            // Centro has one collection every day of the week
            Assert.Equal("", lError);
            Assert.Equal(61, lst.Count);
            Assert.Equal(DateTime.Today, Convert.ToDateTime(lst.First().DATA_RACCOLTA));
            Assert.Equal(DateTime.Today.AddDays(60), Convert.ToDateTime(lst.Last().DATA_RACCOLTA));
            foreach (cCalendario c in lst)
            {
                bool lIsTomorrow = Convert.ToDateTime(c.DATA_RACCOLTA) == lTomorrow;
                ColoreRifiuto lColour = _vm.getRifiutoInfo(c.RIFIUTO).colore;
                Assert.Equal(lIsTomorrow, c.prossimoRitiro);
                Assert.Equal(lColour.r + ";" + lColour.g + ";" + lColour.b, c.coloreRifiuto);
                Assert.Equal(lIsTomorrow ? c.coloreRifiuto : "230;230;230", c.coloreRiga);
            }
        }

        [Fact]
        public void Calendar_follows_sub_zone_and_whole_territory()
        {
            // Frazioni: paper only on the sub-zone's day (Giro A: Tuesday), the rest of the zone's days kept
            Assert.True(Salva("Borgo Esempio", "Frazioni", ";Carta e Cartone=Giro A"));
            string lError;
            List<cCalendario> lst = _vm.getCalendario("", out lError);
            Assert.Contains(lst, c => c.RIFIUTO == "Carta e Cartone");
            Assert.All(lst.Where(c => c.RIFIUTO == "Carta e Cartone"), c => Assert.Equal(DayOfWeek.Tuesday, Convert.ToDateTime(c.DATA_RACCOLTA).DayOfWeek));
            Assert.Contains(lst, c => c.RIFIUTO == "Umido" && c.ZONA == "Frazioni");

            // One-zone town: "Tutto il territorio" reads the rows without a zone
            Assert.True(Salva("Valle Esempio", "Tutto il territorio"));
            Assert.Equal(61, _vm.getCalendario("", out lError).Count);
            Assert.True(_vm.checkComuneConRitiroRifiuti());
        }

        [Fact]
        public void Modalita_reads_synonyms_and_prefers_the_exact_name()
        {
            string lError;
            Assert.True(Salva("Monte Esempio", "Tutto il territorio"));

            // Monte Esempio stores Carta and Cartone apart: exact name first, otherwise the first synonym
            Assert.Equal(new[] { "Piegato, nei cassonetti stradali bianchi." }, _vm.getModalita("Cartone", out lError));
            Assert.Equal(new[] { "Nelle campane stradali blu." }, _vm.getModalita("Carta settimanale", out lError));
            Assert.Equal(new[] { "Nelle campane stradali blu." }, _vm.getModalita("Carta e Cartone", out lError));
            Assert.Equal(new[] { "Nei contenitori presso farmacie e tabaccherie." }, _vm.getModalita("RUP (farmaci scaduti, pile, contenitori per TF)", out lError));

            Assert.Null(_vm.getModalita("Sconosciuto", out lError));
            Assert.NotEqual("", lError);

            // Door-to-door zone: the sub-zone's paper
            Assert.True(Salva("Borgo Esempio", "Frazioni", ";Carta e Cartone=Giro B"));
            Assert.StartsWith("Porta a porta", _vm.getModalita("Cartone", out lError)[0]);
        }

        [Fact]
        public void Glossary_search_puts_title_words_first_then_keywords()
        {
            Assert.True(Salva("Borgo Esempio", "Centro"));

            // Title word matches come first (in reverse title order), keyword matches after
            Assert.Equal(new[] { "Bottiglia di vetro", "Bottiglia di plastica", "Bottiglie del detersivo [Flacone del detersivo]" },
                _vm.getRifiuti("bott").Select(p => p.tableDescr));
            // Several words: a substring of the title or of one keyword
            Assert.Equal(new[] { "Bottiglia di vetro", "Barattolo di vetro", "Lastre di vetro [Specchio]" },
                _vm.getRifiuti("di vetro").Select(p => p.tableDescr));
            // Only word prefixes: "otti" is inside words but starts none
            Assert.Empty(_vm.getRifiuti("otti"));

            List<cProducts> lAll = _vm.getRifiuti("");
            Assert.Equal(lAll.Select(p => p.title).OrderBy(t => t, StringComparer.Ordinal), lAll.Select(p => p.title));

            // No selected profile: an empty list
            _settings.SetSettingStr("elencoProfiliSerialized", "{}");
            _settings.RemoveSetting("idProfiloSelezionato");
            _vm.getUtenti(true);
            Assert.Empty(_vm.getRifiuti("bott"));
        }

        [Fact]
        public void Towns_and_zones_with_placeholder_and_whole_territory()
        {
            Assert.Equal(new[] { "-Seleziona-", "Borgo Esempio", "Monte Esempio", "Valle Esempio" }, _vm.GetComuniList());

            List<cZona> lBorgo = _vm.getZone("Borgo Esempio");
            Assert.Equal(new[] { "-Seleziona-", "Centro", "Frazioni", "Periferia" }, lBorgo.Select(z => z.ZONA));
            cZona lFrazioni = lBorgo[2];
            Assert.Equal(";Carta e Cartone=Giro A,Giro B", lFrazioni.subZoneString);
            Assert.Equal(new[] { "Giro A", "Giro B" }, lFrazioni.subZone["Carta e Cartone"]);
            Assert.Null(lBorgo[1].subZone);

            Assert.Equal(new[] { "Tutto il territorio" }, _vm.getZone("Valle Esempio").Select(z => z.ZONA));
            Assert.Empty(_vm.getZone("-Seleziona-"));
        }

        [Fact]
        public void Profile_check_refuses_a_sub_zone_left_on_the_placeholder()
        {
            // A sub-zone left on the placeholder is missing, as one never chosen is
            Assert.False(_vm.checkProfiloUtente(-1, "", "Borgo Esempio", "Frazioni", ";Carta e Cartone=-Seleziona-", "", "domestiche", "Casa", () => { }, false));
            Assert.Contains("Altre Zone", _messages.Last);
        }

        [Fact]
        public void Save_selects_the_profile_and_deleting_the_selected_one_selects_another()
        {
            Assert.True(Salva("Borgo Esempio", "Frazioni", ";Carta e Cartone=Giro A", aNome: "Casa"));
            Assert.True(Salva("Valle Esempio", "Tutto il territorio", aNome: "Nonna"));
            Assert.Equal(2, _settings.GetSettingInt("idProfiloSelezionato"));
            Assert.Equal("Valle Esempio", _vm.ProfiloSelezionato.comune);

            // The list starts with the selected profile; zoneDescr names the sub-zone
            List<cUtente> lst = _vm.getUtenti(true);
            Assert.Equal(new[] { 2, 1 }, lst.Select(u => u.id));
            Assert.Equal("Zona: Frazioni,Giro A", lst[1].zoneDescr);

            // Delete the selected one: the other becomes selected
            Assert.True(_vm.eliminaProfiloUtente(2));
            Assert.Equal(1, _vm.ProfiloSelezionato.id);
        }

        [Fact]
        public void Office_and_point_hours()
        {
            // Summer hours from 1 April to 30 September, winter hours otherwise; "; " starts a new line
            bool lSummer = DateTime.Today.Month >= 4 && DateTime.Today.Month <= 9;
            Assert.True(Salva("Borgo Esempio", "Centro"));
            List<cGeoLocation> lGeo = _vm.getGeoLocations("");
            Assert.Equal(new[] { 1, 3 }, lGeo.Select(g => g.id).OrderBy(i => i));
            cGeoLocation lCentre = lGeo.Single(g => g.id == 1);
            Assert.Equal((lSummer ? "Lun-Sab 8.00-12.00 15.00-19.00" : "Lun-Sab 8.00-12.00 14.00-17.00") + Environment.NewLine + "Dom chiuso", lCentre.orarioCorrente);
            // Summer hours only: shown all year
            Assert.Equal("Tutti i giorni 0.00-24.00", lGeo.Single(g => g.id == 3).orarioCorrente);

            // Points of another zone, and the collection centre visible in every town
            Assert.True(Salva("Borgo Esempio", "Periferia"));
            Assert.Equal(new[] { 1, 5 }, _vm.getGeoLocations("").Select(g => g.id).OrderBy(i => i));
            Assert.True(Salva("Monte Esempio", "Tutto il territorio"));
            Assert.Equal(new[] { 1 }, _vm.getGeoLocations("EcoCentro").Select(g => g.id));
            Assert.Equal(new[] { 1, 6, 8 }, _vm.getGeoLocations("").Select(g => g.id).OrderBy(i => i));

            // The map's groups: only those with pins, and the offices always
            List<cPinGroupItem> lGroups;
            List<cPinItem> lPins;
            _vm.getAllPinItems(out lGroups, out lPins);
            Assert.Equal(new[] { "EcoCentro", "IsolaEcologica", "uffici", "PuntoRaccoltaVerde" }, lGroups.Select(g => g.Code));
            Assert.Equal(5, lPins.Count);
        }

        [Fact]
        public void Notifications_one_per_collection_day_the_evening_before()
        {
            cVmNotifiche lNotifiche = cVmNotifiche.Instance;
            Assert.InRange(lNotifiche.NotificheOraIndex, 0, lNotifiche.lstOrariStr.Count - 1);
            _settings.SetSettingInt("notificheOraIndex", 99);
            Assert.InRange(lNotifiche.NotificheOraIndex, 0, lNotifiche.lstOrariStr.Count - 1);

            Assert.True(Salva("Borgo Esempio", "Centro"));
            Assert.Empty(_notifications.Scheduled);

            lNotifiche.NotificheOraIndex = 1;
            lNotifiche.NotificheAbilitate = true;
            int lHour = int.Parse(lNotifiche.lstOrariStr[1].Substring(0, 2));

            // Centro collects every day: one alarm per coming day, codes 1..N
            string lError;
            List<DateTime> lDays = _vm.getCalendario("", out lError).Select(c => Convert.ToDateTime(c.DATA_RACCOLTA))
                .Where(d => d.AddDays(-1).AddHours(lHour) > DateTime.Now).Distinct().ToList();
            List<localNotification> lst = _notifications.Scheduled;
            Assert.Equal(lDays.Count, lst.Count);
            Assert.Equal(Enumerable.Range(1, lst.Count).Select(i => i.ToString()), lst.Select(n => n.Code));
            Assert.Equal(lDays.Select(d => d.AddDays(-1).AddHours(lHour)), lst.Select(n => n.AlarmDate));
            DateTime lFirstDay = lst[0].AlarmDate.Date.AddDays(1);
            Assert.All(_vm.getCalendario("", out lError).Where(c => Convert.ToDateTime(c.DATA_RACCOLTA) == lFirstDay),
                c => Assert.Contains(_vm.getRifiutoInfo(c.RIFIUTO).descrizione, lst[0].Body));

            // A new profile replaces them
            Assert.True(Salva("Monte Esempio", "Tutto il territorio"));
            Assert.Empty(_notifications.Scheduled);
            Assert.True(Salva("Valle Esempio", "Tutto il territorio"));
            Assert.NotEmpty(_notifications.Scheduled);
        }

        #region Environment for the view model

        private class MemorySettings : ISettings
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public void RemoveSetting(string text) { _values.Remove(text); }
            public bool Contains(string text) { return _values.ContainsKey(text); }
            public void SetSettingStr(string text, string value) { _values[text] = value; }
            public void SetSettingInt(string text, int value) { _values[text] = value; }
            public void SetSettingFloat(string text, float value) { _values[text] = value; }
            public void SetSettingBool(string text, bool value) { _values[text] = value; }
            public void SetSettingDateTime(string text, DateTime value) { _values[text] = value; }
            // Missing keys read as androSettings reads them
            public string GetSettingStr(string text) { return _values.TryGetValue(text, out object v) ? (string)v : ""; }
            public int GetSettingInt(string text) { return _values.TryGetValue(text, out object v) ? (int)v : -1; }
            public float GetSettingFloat(string text) { return _values.TryGetValue(text, out object v) ? (float)v : -1; }
            public bool GetSettingBool(string text) { return _values.TryGetValue(text, out object v) && (bool)v; }
            public DateTime GetSettingDateTime(string text) { return _values.TryGetValue(text, out object v) ? (DateTime)v : DateTime.MinValue; }
        }

        private class RecordedMessages : IShowMessage
        {
            public string Last = "";

            public void ShowToastMessage(string message, Action aAction = null) { aAction?.Invoke(); }
            public void ShowMessage(string title, string message, Action action = null) { Last = message; }
            public void ShowConfirmMessage(string title, string message, string okLabel, string cancelLabel, Action action = null)
            {
                Last = message;
            }
        }

        private class RecordedNotifications : ILocalNotification
        {
            public List<localNotification> Scheduled = new List<localNotification>();

            public void addLocalNotification(localNotification aNotification) { Scheduled.Add(aNotification); }
            public void addLocalNotifications(List<localNotification> aNotifications) { Scheduled.AddRange(aNotifications); }
            public void deleteAllLocalNotifications(int aNotificationNumber = -1)
            {
                Scheduled.RemoveAll(n => aNotificationNumber == -1 ? n.Code == "0" : int.Parse(n.Code) >= 1 && int.Parse(n.Code) <= aNotificationNumber);
            }
            public void deleteAllLocalNotificationsByCode(List<int> lstCodes) { Scheduled.RemoveAll(n => lstCodes.Contains(int.Parse(n.Code))); }
            public int getAllNotifications(int aNotificationNumber = -1) { return Scheduled.Count; }
        }

        private class InlineDispatcher : IDispatchOnUIThread
        {
            public void Invoke(Action action) { action(); }
        }

        private class NoWaitPanel : IWaitPanel
        {
            public bool IsActive { get { return false; } }
            public void Show(string message) { }
            public void Hide() { }
        }

        #endregion
    }
}
