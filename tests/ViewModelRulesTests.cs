using System;
using System.Collections.Generic;
using System.Linq;
using BaseLib.Database;
using BaseLib.ViewModel;
using UtilityLib.General;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on, through cWelnofenViewModel over the bundled database, on the app
    /// as the device starts it.
    /// </summary>
    public class ViewModelRulesTests : IDisposable
    {
        private readonly AppDevice _app = new AppDevice();
        private readonly cWelnofenViewModel _vm = cWelnofenViewModel.Instance;

        public void Dispose()
        {
            _app.Dispose();
        }

        private bool Salva(string aComune, string aZona, string aZona2 = "", string aNome = "Casa")
        {
            return _vm.salvaProfiloUtente(-1, "", aComune, aZona, aZona2, "", "domestiche", aNome, true, false);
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

            // Title word matches come first, in title order, keyword matches after
            Assert.Equal(new[] { "Bottiglia di plastica", "Bottiglia di vetro", "Bottiglie del detersivo [Flacone del detersivo]" },
                _vm.getRifiuti("bott").Select(p => p.tableDescr));
            // Several words: a substring of the title or of one keyword
            Assert.Equal(new[] { "Barattolo di vetro", "Bottiglia di vetro", "Lastre di vetro [Specchio]" },
                _vm.getRifiuti("di vetro").Select(p => p.tableDescr));
            // Only word prefixes: "otti" is inside words but starts none
            Assert.Empty(_vm.getRifiuti("otti"));

            List<cProducts> lAll = _vm.getRifiuti("");
            Assert.Equal(lAll.Select(p => p.title).OrderBy(t => t, StringComparer.Ordinal), lAll.Select(p => p.title));

            // No selected profile: an empty list
            _vm.vmSettings.SetSettingStr("elencoProfiliSerialized", "{}");
            _vm.vmSettings.RemoveSetting("idProfiloSelezionato");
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
            Assert.Contains("Altre Zone", _app.Touch("show"));

            // An e-mail with a sub-domain and a hyphen is valid; one ending in a bare dot is not
            Assert.True(_vm.checkProfiloUtente(-1, "", "Borgo Esempio", "Centro", "", "mario.rossi@posta.comune-esempio.info", "domestiche", "Casa", () => { }, false));
            Assert.False(_vm.checkProfiloUtente(-1, "", "Borgo Esempio", "Centro", "", "mario@rossi.", "domestiche", "Casa", () => { }, false));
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

    }
}
