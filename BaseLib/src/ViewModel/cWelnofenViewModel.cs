/*
 * Acts as the one shared view model for a waste-collection app. It keeps user profiles as a JSON
 * dictionary in settings and tracks the selected profile. It answers calendar, disposal-method,
 * map-pin and news queries from a local SQLite database, filtered by that profile's comune, zona
 * and zona2. Setting ProfiloSelezionato stores the profile id, refreshes notifications and calls
 * refreshAllData, which raises refresh flags and clears settings cached for the day. Daily checks
 * compare a stored dd-MM-yyyy string with today so they run at most once per day. Network work
 * runs on a background task and comes back through Dispatcher.Invoke to hide the wait panel and
 * call the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BaseLib.Database;
using Android.Content.Res;
using UtilityLib.General;
using UtilityLib.ViewModel;
using System.Text.RegularExpressions;
using UtilityLib.Network;

namespace BaseLib.ViewModel
{
    public class cWelnofenViewModel : cBaseViewModel
    {
        /// <summary>
        /// Cached map pins. getAllPinItems rebuilds them when the mapForceRefresh setting is true
        /// or the cache is still null, and otherwise returns this same list.
        /// </summary>
        private List<cPinItem> _mapPinItems;
        /// <summary>
        /// Pin groups that match _mapPinItems, already filtered down to the groups that have at
        /// least one pin. getAllPinItems hands it out together with the pins.
        /// </summary>
        private List<cPinGroupItem> _mapPinGroupItem;
        /// <summary>
        /// Profiles keyed by id. The real store is the elencoProfiliSerialized settings string.
        /// This dictionary is rebuilt from that string before profiles are read or edited, and
        /// written back as JSON after each edit.
        /// </summary>
        private Dictionary<int, cUtente> _dictionaryUtenti = null;
        /// <summary>
        /// Holds the JSON most recently read from the elencoProfiliSerialized setting by getUtenti,
        /// setUtente or delUtente.
        /// </summary>
        private string _elencoProfiliSerialized = null;

        /// <summary>
        /// Holds the profiles with the selected one moved to index 0 by getUtenti(bool).
        /// canAddUtente, eliminaProfiloUtente and the fallback in refreshProfiloSelezionato read
        /// it.
        /// </summary>
        private List<cUtente> _lstUtenti;
        /// <summary>
        /// Holds the offices after getUffici loads them the first time. No code in this class
        /// resets it, so later getUffici calls reuse the first result.
        /// </summary>
        private List<cUfficio> _lstUffici;
        /// <summary>
        /// News cache. getNotizie fills it from the database the first time, and
        /// refreshNotizieCompletato replaces it only after a successful feed refresh.
        /// </summary>
        private List<cNotizia> _lstNotizie;
        /// <summary>
        /// Holds the result of the last successful getRifiuti search. A search that throws returns
        /// a new empty list and leaves this field unchanged.
        /// </summary>
        public List<cProducts> lstRifiuti;
        /// <summary>
        /// Static, so the single notification refresh in checkRitiriProssimoGiorno happens once for
        /// the life of the process.
        /// </summary>
        private static bool IsLoaded = false;

        /// <summary>
        /// The currently selected profile. Most database queries in this class read its utenza,
        /// comune, zona and zona2, so it must be non-null before they run.
        /// </summary>
        public cUtente ProfiloSelezionato
        {
            get
            {
                // Reloads when nothing is cached, or when the idProfiloSelezionato setting now
                // points at another profile. openDb runs first because refreshProfiloSelezionato
                // calls _database directly.
                if (_profiloSelezionato == null || _profiloSelezionato.id != vmSettings.GetSettingInt("idProfiloSelezionato"))
                {
                    openDb();
                    Instance?.refreshProfiloSelezionato();
                }

                // Can still be null: there may be no profiles at all, or checkComuneZona may have
                // rejected the profile.
                return _profiloSelezionato;
            }
            set
            {
                // Assigning null clears only the cached field. The stored id, the notifications
                // and the refresh flags are left as they are.
                _profiloSelezionato = value;
                if(value!=null)
                {
                    // The id is stored before refreshAllData runs, so the
                    // refreshProfiloSelezionato call inside it reloads this same profile by id.
                    vmSettings.SetSettingInt("idProfiloSelezionato", _profiloSelezionato.id);
                    cVmNotifiche.Instance.RefreshNotifiche();
                    Instance.refreshAllData();
                }
            }
        }

        private cUtente _profiloSelezionato = null;
        private bool _comuneConRitiroRifiuti = false;

        /// <summary>
        /// Tells whether the selected profile's area has any collection dates. The answer is cached
        /// in settings. refreshAllData removes the cached key, so the first read after a profile
        /// change queries the calendar again.
        /// </summary>
        public bool comuneConRitiroRifiuti
        {
            get
            {
                // Returns false while settings are not yet available, instead of failing on the
                // lookups below.
                if (vmSettings == null)
                    return false;

                if (Instance.vmSettings.Contains("comuneConRitiroRifiuti"))
                    _comuneConRitiroRifiuti = Instance.vmSettings.GetSettingBool("comuneConRitiroRifiuti");
                else
                {
                    // On a cache miss it asks checkComuneConRitiroRifiuti, which returns false on
                    // any exception. That false is then also cached until the key is removed.
                    _comuneConRitiroRifiuti = Instance.checkComuneConRitiroRifiuti();

                    Instance.vmSettings.SetSettingBool("comuneConRitiroRifiuti", _comuneConRitiroRifiuti);
                }

                return _comuneConRitiroRifiuti;
            }
        }

        /// <summary>
        /// Database name passed to OpenDbConnection in openDb, together with the embedded resource
        /// path of the bundled SQLite file.
        /// </summary>
        public const string DbName = "telvevex";
        private cWelnofenDatabase _database = null;

        public cWelnofenDatabase databaseWelnofen
        {
            get
            {
                // Every read of this property forces openDb(true), so OpenDbConnection is called
                // again even when the wrapper already exists. The plain openDb() calls in the
                // query methods skip this.
                openDb(true);

                return _database;
            }

        }

        #region Dati Statici

        /// <summary>
        /// Font names. Instance copies fontNameMedium into appFontName when the singleton is
        /// created.
        /// </summary>
        public string fontTitoliRegular = "LeagueGothic-Regular";
        public string fontNameMedium = "Roboto-Medium";


        #region Rifiuti

        /// <summary>
        /// Display titles returned as descrizione by getRifiutoInfo. Each one matches a lowercase,
        /// trimmed waste code; for example "vetro settimanale" gives titoloVetroSett.
        /// </summary>
        public string titoloSecco = "Secco";
        public string titoloSeccoNonRiciclabile = "Secco non riciclabile";
        public string titoloSeccoResiduo = "Secco residuo";
        public string titoloPlastica = "Plastica";
        public string titoloPlasticaMetalli = "Plastica e Metalli";
        public string titoloMetalli = "Metalli";
        public string titoloCartaCartone = "Carta e Cartone";
        public string titoloVetro = "Vetro";
        public string titoloElettrodomestici = "Elettrodomestici di grandi e piccole dimensioni (RAEE)";
        public string titoloIngombrantiElettro = "Ingombranti ed Elettrodomestici";
        public string titoloIngombranti = "Ingombranti";
        public string titoloOlio = "Olio";
        public string titoloOlioEsausto = "Olio vegetale esausto";
        public string titoloRup = "RUP (farmaci scaduti, pile, contenitori per TF)";
        public string titoloVerde = "Verde e Ramaglie";
        public string titoloVerdeAderenti = "Verde e Ramaglie solo aderenti al servizio";
        public string titoloCartaSett = "Carta settimanale";
        public string titoloVetroSett = "Vetro settimanale";
        public string titoloCarta = "Carta";
        public string titoloCartone = "Cartone";
        public string titoloUmido = "Umido";
        public string titoloInerti = "Inerti";

        /// <summary>
        /// RGB colours for each waste type. getCalendario turns them into "r;g;b" strings; for
        /// example coloreSecco becomes "94;110;102". getRifiutoInfo uses coloreGenerico for codes
        /// it does not know.
        /// </summary>
        public ColoreRifiuto coloreGenerico = new ColoreRifiuto { r = 0, g = 0, b = 0 };
        public ColoreRifiuto coloreCartaCartone = new ColoreRifiuto { r = 19, g = 181, b = 234 };
        public ColoreRifiuto coloreUmido = new ColoreRifiuto { r = 167, g = 96, b = 12 };
        public ColoreRifiuto coloreSecco = new ColoreRifiuto { r = 94, g = 110, b = 102 };
        public ColoreRifiuto colorePlastica = new ColoreRifiuto { r = 207, g = 207, b = 1 };
        public ColoreRifiuto coloreVerde = new ColoreRifiuto { r = 209, g = 188, b = 138 };
        public ColoreRifiuto coloreVetro = new ColoreRifiuto { r = 0, g = 143, b = 57 };
        public ColoreRifiuto coloreIngombranti = new ColoreRifiuto { r = 35, g = 31, b = 32 };
        public ColoreRifiuto coloreRaee = new ColoreRifiuto { r = 170, g = 96, b = 191 };
        public ColoreRifiuto coloreInerti = new ColoreRifiuto { r = 174, g = 182, b = 184 };
        public ColoreRifiuto coloreOlio = new ColoreRifiuto { r = 193, g = 182, b = 83 };
        public ColoreRifiuto coloreRup = new ColoreRifiuto { r = 255, g = 165, b = 0 }; // Arancio
        #endregion
        #region Uffici

        public string telIdro = "800000001";
        public string telRifiuti = "800000002";
        public string telGuasti = "800000003";

        public string emailAddress = "info@servizio-rifiuti.example";
        public string emailSubject = "Richiesta Informazioni";
        public string emailBody = "Per potervi fornire delle risposte, e' indispensabile indicare il Comune di riferimento, completo di indirizzo. Diversamente non sarà possibile garantire alcun riscontro. Grazie della collaborazione.";

        public string urlSegnalazioniReclami = "https://www.servizio-rifiuti.example/contatti/segnalazioni-e-reclami";

        #endregion

        #region Notizie
        /// <summary>
        /// Feed address that refreshNotizieAsync passes to cBaseNetwork.getRssFeedList.
        /// </summary>
        private string _newsRssUrl = "http://www.emiliaromagnastartup.it/rss-push.xml";
        #endregion

        #endregion

        /// <summary>
        /// refreshProfiloSelezionato sets this to the non-empty message from checkComuneZona when
        /// it rejects the profile. Nothing in this class clears it.
        /// </summary>
        public string messaggioProfilo = "";

        #region Instance

        /// <summary>
        /// Backing field of the lazily created singleton.
        /// </summary>
        private static cWelnofenViewModel instance;

        /// <summary>
        /// The constructor is private, so the Instance property is the only way to get this view
        /// model.
        /// </summary>
        private cWelnofenViewModel()
        {
        }

        /// <summary>
        /// Creates the instance on first access and applies the medium font at size 14 just once,
        /// at creation. Later calls return the same object.
        /// </summary>
        public static cWelnofenViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new cWelnofenViewModel();
                    instance.appFontName = instance.fontNameMedium;
                    instance.appFontSize = 14;
                }
                return instance;
            }
        }
        #endregion

        #region Data Refresh

        /// <summary>
        /// Called after the selected profile changes or a profile is saved, so that data tied to
        /// the old profile is recomputed.
        /// </summary>
        public void refreshAllData()
        {
            // Sets three flags that other code reads. Inside this class only mapForceRefresh is
            // read, by getAllPinItems.
            vmSettings.SetSettingBool("forceRefresh", true);
            vmSettings.SetSettingBool("reloadTab", true);
            vmSettings.SetSettingBool("mapForceRefresh", true);
            // Removing these cached keys makes comuneConRitiroRifiuti, showRitiriProssimoGiorno
            // and checkRitiriProssimoGiorno compute again for the current profile, instead of
            // reusing an answer already stored for today.
            vmSettings.RemoveSetting("comuneConRitiroRifiuti");
            vmSettings.RemoveSetting("UltimoControlloData");
            vmSettings.RemoveSetting("UltimaAperturaPannelloProssimoRitiro");
            vmSettings.RemoveSetting("abilitaProssimoRitiro");

            // Re-resolves only when a profile is cached. When it is null, the next read of
            // ProfiloSelezionato loads it anyway.
            if (_profiloSelezionato != null)
                Instance?.refreshProfiloSelezionato();
        }

        /// <summary>
        /// Loads the profile whose id is in idProfiloSelezionato, falls back to the first stored
        /// profile, and keeps it only if checkComuneZona accepts it. It writes the field directly
        /// rather than the property, so the setter's refresh side effects do not run.
        /// </summary>
        private void refreshProfiloSelezionato()
        { 
            int id = vmSettings.GetSettingInt("idProfiloSelezionato");
            // getUtente returns null for ids of 0 or less and for unknown ids. Along the way it
            // reloads _lstUtenti with the selected profile first.
            _profiloSelezionato = getUtente(id);

            // Falls back to the first profile when the stored id no longer exists, for example
            // after that profile was deleted.
            if (_profiloSelezionato == null && _lstUtenti != null && _lstUtenti.Any())
                _profiloSelezionato = _lstUtenti[0];

            if (_profiloSelezionato != null)
            {
                string messaggio;
                // Uses _database without calling openDb. The callers, ProfiloSelezionato's getter
                // and refreshAllData, reach here only after the database has been opened.
                if (_database.checkComuneZona(_profiloSelezionato, out messaggio))
                {
                    // The id is stored only on success, so a fallback choice from _lstUtenti[0]
                    // becomes the stored selection.
                    vmSettings.SetSettingInt("idProfiloSelezionato", _profiloSelezionato.id);
                }
                else
                {
                    // A rejected profile leaves no selection. The stored id stays unchanged, so
                    // the next read of ProfiloSelezionato tries the same id again.
                    _profiloSelezionato = null;
                    if (messaggio != "")
                        messaggioProfilo = messaggio;
                }
            }
        }

        /// <summary>
        /// Marks a forced refresh at most once per calendar day. It compares the stored dd-MM-yyyy
        /// string with today's; an empty or older value raises forceRefresh and stores today.
        /// </summary>
        public void checkIfNeedDataRefresh()
        {
            if (vmSettings.GetSettingStr("UltimoRefreshDati") == "" || vmSettings.GetSettingStr("UltimoRefreshDati") != DateTime.Today.ToString("dd-MM-yyyy"))
            {
                vmSettings.SetSettingBool("forceRefresh", true);
                vmSettings.SetSettingStr("UltimoRefreshDati", DateTime.Today.ToString("dd-MM-yyyy"));
            }
        }
        /// <summary>
        /// Creates the database wrapper once. It opens the connection only on the first call or
        /// when forceReload is true. The many openDb() calls before queries are therefore cheap
        /// once the database is open.
        /// </summary>
        public void openDb(bool forceReload = false)
        {
            if (_database == null || forceReload)
            {
                if (_database == null)
                    _database = new cWelnofenDatabase();

                _database.OpenDbConnection(DbName, "BaseLib.Andro.Resources.telvevex.sqlite", true, false);
            }
        }

        /// <summary>
        /// Turns a zona2 string into a dictionary through the database, passing null as the first
        /// argument. getUtenti uses the first value of each key to build zoneDescr.
        /// </summary>
        public Dictionary<string, List<string>> CreateSubZoneDictionary(string aSubZona)
        {
            openDb();
            return _database.CreateSubZoneDictionary(null, aSubZona);
        }

        /// <summary>
        /// Looks up a key in a string of "key=value" pairs separated by semicolons. The match
        /// ignores case and trims the key. For example, "A=1;B=2" with aZona " b " returns "2".
        /// </summary>
        public string FindZonaValue(string aSubZones, string aZona)
        {
            try
            {
                foreach (string s in aSubZones.Split(';'))
                {
                    string[] v = s.Split('=');
                    // Parts without exactly one '=' are skipped, so "A=1=x" never matches. The
                    // value is returned untrimmed.
                    if (v.Length == 2 && v[0].Trim().ToLower() == aZona.Trim().ToLower())
                        return v[1];
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Opens the database if needed and returns the version string reported by the wrapper.
        /// </summary>
        public string getDbVersion()
        {
            openDb();
            return _database.GetDBVersion();
        }

        /// <summary>
        /// Searches waste items for the selected profile's comune. Any failure, including a null
        /// ProfiloSelezionato, is caught and turned into an empty list.
        /// </summary>
        public List<cProducts> getRifiuti(string aSearchText)
        {
            openDb();
            try
            {
                lstRifiuti = _database.getRifiuti(aSearchText, ProfiloSelezionato.idcomune);
                return lstRifiuti;
            }catch(Exception e)
            {
                return new List<cProducts>();
            }
        }

        /// <summary>
        /// Both the async and the synchronous comune list open the database first and pass the
        /// wrapper's result through unchanged.
        /// </summary>
        public async Task<IList<string>> GetComuniListAsync()
        {
            openDb();
            return await _database.GetComuniListAsync();
        }

        public IList<string> GetComuniList()
        {
            openDb();
            return  _database.GetComuniList();
        }

        /// <summary>
        /// Turns a null result from the database into an empty list, so callers can enumerate zones
        /// without a null check.
        /// </summary>
        public List<cZona> getZone(string aComune)
        {
            openDb();
            var res = _database.getZone(aComune);

            if (res == null)
                res = new List<cZona>();

            return res;
        }

        /// <summary>
        /// Loads the offices on the first call and returns the same cached list afterwards.
        /// </summary>
        public List<cUfficio> getUffici()
        {
            if (_lstUffici == null)
            {
                openDb();
                _lstUffici = _database.getUffici();
            }

            return (_lstUffici);
        }

        /// <summary>
        /// Returns map locations of the given type. It converts coordinates to decimal degrees
        /// where a row asks for it. The rows are changed in place, and the same objects are
        /// returned.
        /// </summary>
        public List<cGeoLocation> getGeoLocations(string type, bool showAll = false)
        {
            openDb();

            List<cGeoLocation> res;
            // Filters by the comune and zona of the _profiloSelezionato field, not the property.
            // Without showAll, that field must already be loaded or this throws
            // NullReferenceException. showAll passes empty comune and zona instead.
            res = !showAll ? _database.getGeoLocations(type, _profiloSelezionato.comune, _profiloSelezionato.zona) : _database.getGeoLocations(type, "" , "");

            foreach (var item in res)
            {
                // Converts only when the row's convertiGpsToDecimal flag is "1". It also skips the
                // row with id 215 and every PuntoRaccoltaVerde row, whatever their flag says.
                if (item.id != 215 && item.type != "PuntoRaccoltaVerde" && item.convertiGpsToDecimal == "1")
                {
                    item.latitude = convertGpsToDecimal(item.latitude);
                    item.longitude = convertGpsToDecimal(item.longitude);
                }
            }

            return res;
        }
        /// <summary>
        /// Reads a coordinate whose digits are laid out as degrees, minutes and seconds packed into
        /// one number: two digits each for degrees and minutes, then seconds. It returns decimal
        /// degrees. Zero is passed through unchanged.
        /// </summary>
        private double convertGpsToDecimal(double coordinate)
        {
            if (coordinate == 0)
                return coordinate;

            string sep = ",";
            if (coordinate.ToString().IndexOf(".") != -1)
                sep = ".";

            string newCoord = coordinate.ToString().Replace(sep, "");
            // Example: 44.302512 becomes "44302512", giving degrees "44", minutes "30" and seconds
            // "2512", which is rewritten as "25.12". Fewer than six digits makes Substring throw
            // ArgumentOutOfRangeException.
            string sInt = newCoord.Substring(0, 2);
            string sMin = newCoord.Substring(2, 2);
            string sSec = newCoord.Substring(4);
            sSec = sSec.Substring(0, 2) + sep + sSec.Substring(2);

            // Continuing the example: 44 + 30/60 + 25.12/3600 = 44 + 0.5 + 0.006978, which is
            // about 44.506978.
            return Convert.ToDouble(sInt) + Convert.ToDouble(sMin) / 60 + Convert.ToDouble(sSec) / 3600;
        }

        /// <summary>
        /// Collection calendar for one waste type, from today through the next 60 days, for the
        /// selected profile. Each row is coloured, and aError holds a message when there are no
        /// rows.
        /// </summary>
        public List<cCalendario> getCalendario(string aRifiuto, out string aError)
        {
            openDb();
            DateTime lStartDate = DateTime.Today;

            DateTime lEndDate = DateTime.Today.AddDays(60);
            // Reads ProfiloSelezionato five times. A null profile throws NullReferenceException
            // here, which this method does not catch.
            List<cCalendario> lst = _database.getCalendario(ProfiloSelezionato.utenza, aRifiuto, ProfiloSelezionato.comune, ProfiloSelezionato.zona, ProfiloSelezionato.zona2, lStartDate, lEndDate);
            foreach (var itm in lst)
            {
                // Convert.ToDateTime parses DATA_RACCOLTA using the current culture's date format.
                DateTime lData = Convert.ToDateTime(itm.DATA_RACCOLTA);
                sRifiutoInfo lInfo = Instance.getRifiutoInfo(itm.RIFIUTO);
                // lData must be exactly midnight tomorrow, so DATA_RACCOLTA is expected to hold a
                // date with no time part.
                if (lData == lStartDate.AddDays(1))// Colore del rifiuto per il ritiro di domani
                {
                    // Tomorrow's rows take the waste type's own colour; for example secco gives
                    // "94;110;102". prossimoRitiro marks them for the view.
                    itm.coloreRiga = lInfo.colore.r + ";" + lInfo.colore.g + ";" + lInfo.colore.b;
                    itm.prossimoRitiro = true;
                }
                else // Grigio chiaro per tutte le altre date
                {
                    // Every other date gets the same light grey row colour.
                    itm.coloreRiga = "230;230;230";
                    itm.prossimoRitiro = false;
                }

                // coloreRifiuto always holds the waste type's colour, whatever the date, so the
                // view can show it even on grey rows.
                itm.coloreRifiuto = lInfo.colore.r + ";" + lInfo.colore.g + ";" + lInfo.colore.b;
            }

            // An empty calendar is not an error to the caller. The list is still returned, and
            // aError carries the explanation.
            if (lst.Count == 0)
                aError = "Per questa tipologia di rifiuto non è previsto il ritiro porta a porta nella tua zona, consulta le note conferimento per verificare alla corretta modalità di smaltimento.";
            else
                aError = "";

            return lst;
        }

        /// <summary>
        /// Returns the disposal methods for one waste type. It searches every synonym of that type,
        /// then prefers the row whose name matches exactly. It returns null, with aError set, when
        /// nothing is found.
        /// </summary>
        public List<string> getModalita(string aRifiuto, out string aError)
        {
            aError = "";
            openDb();
            // Synonyms widen the database filter. For example, "Carta" also matches rows stored as
            // "carta e cartone", "carta settimanale" and "cartone".
            List<string> lstNomeRifiuto = getRifiutoSinonimi(aRifiuto);
            List<cModalita> lst = _database.getModalita(ProfiloSelezionato.utenza, lstNomeRifiuto, ProfiloSelezionato.comune, ProfiloSelezionato.zona, ProfiloSelezionato.zona2);
            if (lst != null && lst.Count > 0)
            {
                // Cercare l'elemento con il rifiuto piu' simile a quello da trattare
                int itemIndex = 0;
                // Example: for aRifiuto "Carta" with rows ["carta e cartone", "carta"], index 1 is
                // chosen. With no exact match, the first row, index 0, is used.
                for (int i = 0; i < lst.Count; i++)
                {
                    if (lst[i].RIFIUTO.ToLower().Trim() == aRifiuto.ToLower().Trim())
                    {
                        itemIndex = i;
                        break;
                    }
                }

                return lst[itemIndex].MODALITA_CONFERIMENTO;
            }

            aError = "Nessuna Modalità è stata trovata per la tipologia di rifiuto selezionata";

            return null;
        }

        /// <summary>
        /// Returns every disposal method for the selected profile. It returns null, with aError
        /// set, when the database has none.
        /// </summary>
        public List<cModalita> getAllModalita(out string aError)
        {
            openDb();
            aError = "";
            // A null name list asks the database for all waste types rather than a filtered set.
            var lst = _database.getModalita(ProfiloSelezionato.utenza, null, ProfiloSelezionato.comune, ProfiloSelezionato.zona, ProfiloSelezionato.zona2);
            if (lst != null && lst.Count > 0)
            {
                return lst;
            }

            aError = "Nessuna Modalità di Conferimento Presente";

            return null;
        }

#region Utente

        /// <summary>
        /// Allows at most 10 profiles, so adding the eleventh is refused with a message. _lstUtenti
        /// must already be loaded, or Count throws.
        /// </summary>
        public bool canAddUtente()
        {
            if (_lstUtenti.Count >= 10)
            {
                vmMessage.ShowMessage("Profilo Utente", "Numero massimo di profili utente raggiunto.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a profile form in a fixed order and stops at the first failure. That failure
        /// shows its own message and returns false. aAction is the confirm action offered on the
        /// two zone prompts.
        /// </summary>
        public bool checkProfiloUtente(int aID, string aNome, string aComune, string aZona, string aZona2, string aEMail, string aUtenza, string aNomeProfilo, Action aAction, bool aRequired = true)
        {
            openDb();

            // Allows only word characters (letters, digits, underscore) and whitespace between
            // them. An empty string also matches, which is why the required check comes next.
            Regex rgex = new Regex("^\\w*(\\s\\w*)*$");
            if (rgex.IsMatch(aNomeProfilo) == false)
            {  //controlla se ci sono caratteri speciali
                vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: il nome profilo può contenere solamente numeri e lettere.");
                return false;
            }
            
            if (aNomeProfilo.Trim() == "")
            {
                vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: il nome profilo è un'informazione obbligatoria.");
                return false;
            }

            if (rgex.IsMatch(aNome) == false)
            {  //controlla se ci sono caratteri speciali
                vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: il nome può contenere solamente numeri e lettere.");
                return false;
            }

            // aRequired makes the name and email mandatory. Comune, zona and the secondary zones
            // are checked in every case.
            if (aRequired && aNome.Trim() == "")
            {
                vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: il nome è un'informazione obbligatoria.");
                return false;
            }

            if (aComune.Trim() == "")
            {
                vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: il comune è un'informazione obbligatoria.");
                return false;
            }

            // A zona that is empty or still on the placeholder "-seleziona-" (compared ignoring
            // case) is refused with a confirm prompt instead of a plain message.
            if (aZona.Trim() == "" || aZona.ToLower() == "-seleziona-")
            {
                vmMessage.ShowConfirmMessage("Salvataggio Profilo", "Attenzione: la zona è un'informazione obbligatoria. Se non sai in quale zona abiti chiama Welnofen al numero verde 800-000002.",
                    "Chiama", "Annulla", aAction);
                return false;
            }

            // Each secondary zone in zona2 must have a chosen value. An empty zona2 passes.
            if (VerificaZoneSecondarie(aZona2.Trim()) == false)
            {
                vmMessage.ShowConfirmMessage("Salvataggio Profilo", "Attenzione: è necessario specificare le informazioni aggiuntive premendo il pulsante \"Altre Zone\". "+
                    "Se non sai come compilare queste informazioni chiama Welnofen al numero verde 800-000002.",
                    "Chiama", "Annulla", aAction);
                return false;
            }

            if (aRequired && aEMail.Trim() == "")
            {
                vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: l'email è un'informazione obbligatoria.");
                return false;
            }

            // A non-empty email is validated even when aRequired is false.
            if (aEMail.Trim() != "")
            {
                rgex = new Regex("^[\\w_\\.]+@([\\w\\-]+\\.)+[\\w]{2,}$");

                if (rgex.IsMatch(aEMail) == false || aEMail.IndexOf("@") == -1 || aEMail.IndexOf(".") == -1)
                {  //controlla se ci sono caratteri speciali
                    vmMessage.ShowMessage("Salvataggio Profilo", "Attenzione: è necessario inserire un indirizzo email valido.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a cUtente from the form values and stores it with setUtente. On success it
        /// refreshes notifications and all data. An id of 0 or less creates a new profile, and any
        /// other id replaces the stored one.
        /// </summary>
        public bool salvaProfiloUtente(int aID, string aNome, string aComune, string aZona, string aZona2, string aEMail, string aUtenza, string aNomeProfilo, bool aPrivacy, bool aMarketing)
        {
            cUtente ut = new cUtente();
            ut.id = aID;
            ut.nomeProfilo = aNomeProfilo;
            ut.nome = aNome;
            ut.email = aEMail;
            ut.zona = aZona;
            ut.zona2 = aZona2;
            ut.comune = aComune;
            ut.utenza = aUtenza;
            // The flags are stored as 1 or 0 on the profile, the same encoding the registration
            // request uses.
            if (aPrivacy)
                ut.privacy = 1;
            else
                ut.privacy = 0;

            if (aMarketing)
                ut.marketing = 1;
            else
                ut.marketing = 0;

            // setUtente also assigns ProfiloSelezionato, so the saved profile becomes the selected
            // one before the refresh below.
            if(setUtente(ut))
            {
                cVmNotifiche.Instance.RefreshNotifiche();
                Instance.refreshAllData();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the wait panel and builds the registration form fields on the calling thread, then
        /// hands the rest to a background task. The wait panel is hidden in segnalazioneInviata.
        /// </summary>
        public void inviaRegistrazioneUtenteAsync(string aNome, string aComune, string aZona, string aZona2, string aEMail, string aUtenza, string aNomeProfilo, bool aPrivacy, bool aMarketing, Action aCallBack)
        {
            WaitPanel.Show("Invio registrazione in corso..");
            Dictionary<string, string> lParams = new Dictionary<string, string>();
            lParams.Add("profilo", aNomeProfilo);
            lParams.Add("nominativo", aNome);
            lParams.Add("email", aEMail);
            lParams.Add("comune", aComune);
            // With secondary zones, zona is sent as "zona,zona2". For example, zona "3" and zona2
            // "Via=Nord" send "3,Via=Nord".
            if (aZona2 == "")
            {
                lParams.Add("zona", aZona);
            }
            else
            {
                lParams.Add("zona", (aZona + "," + aZona2));
            }
            if (aPrivacy)
                lParams.Add("privacy", "1");
            else
                lParams.Add("privacy", "0");
            if (aMarketing)
                lParams.Add("marketing", "1");
            else
                lParams.Add("marketing", "0");

            // Device and app details come from Info and are added to the same form fields.
            lParams.Add("device_id", Info.DeviceId);
            lParams.Add("device_type", Info.DeviceType);
            lParams.Add("device_model", Info.Model);
            lParams.Add("app_version", Info.AppVersion);

            // The task is not awaited. Completion is reported only through aCallBack, via
            // segnalazioneInviata.
            Task.Factory.StartNew(() => inviaRegistrazioneUtente(lParams, aCallBack));
        }
        /// <summary>
        /// Runs on the background task. isError becomes true only if the try body throws, and the
        /// outcome is always passed to segnalazioneInviata on the dispatcher.
        /// </summary>
        private void inviaRegistrazioneUtente(Dictionary<string, string> aParams, Action aCallBack)
        {
            bool isError = false;

            try
            {
                string lResult = string.Empty;
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
                isError = true;
            }
            // Dispatcher.Invoke moves the completion onto the dispatcher, so the wait panel and
            // messages are handled there, not on the worker thread.
            Dispatcher.Invoke(() => segnalazioneInviata(isError, aCallBack));
        }
        /// <summary>
        /// Hides the wait panel first in both cases. On error it shows a message and never calls
        /// aCallBack. On success aCallBack runs from the toast's completion action.
        /// </summary>
        private void segnalazioneInviata(bool aErrore, Action aCallBack)
        {
            WaitPanel.Hide();
            if (aErrore)
            {
                vmMessage.ShowMessage("Attenzione", "Si è verificato un errore durante la registrazione del profilo, verificare la copertura internet e riprovare.");
                return;
            }
            vmMessage.ShowToastMessage("Registrazione completata.", () => { aCallBack(); });
        }


        /// <summary>
        /// Checks that every "key=value" segment in a zona2 string has a real value. Examples: ""
        /// and "A=1;B=2" pass; "A" fails because it has no '='; "A=-seleziona-" fails.
        /// </summary>
        private bool VerificaZoneSecondarie(string aZone)
        {
            try
            {
                foreach (string s in aZone.Split(';'))
                {
                    // Empty segments, such as the one after a trailing ';', are ignored rather
                    // than rejected.
                    if (s != "")
                    {
                        string[] v = s.Split('=');
                        if (v.Length == 1 || v[1].Trim().ToLower() == "" || v[1].Trim().ToLower() == "-seleziona-")
                            return false;
                    }
                }
                return true;
            }
            catch
            {
                // A null aZone throws inside the try and is treated as a failure here.
                return false;
            }
        }

        /// <summary>
        /// Returns a fixed HTML document with the privacy text; it depends on no state.
        /// </summary>
        public string getHtmlPolicy()
        {
            string html = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><html><head> <p> " +
                "<strong style='color:yellowgreen;'>Privacy Policy di Welnofen – servizio rifiuti </strong> </p> <p> <strong style='color:yellowgreen;'>INFORMATIVA AI SENSI DELL'ART. 13 " +
                "REG.UE 2016 / 679</strong> </p> <p> Ai sensi del degli artt. 13 e 14  Reg. UE 2016/679 la Società Welnofen S.p.A., con sede legale a Città Esempio, " +
                "Via Esempio 1, in qualità di \"Titolare\" del trattamento, informa che per permettere l'installazione dell'applicazione sul Vostro dispositivo mobile necessita " +
                "dell'acquisizione di Vostri dati personali.<br/> Con particolare riferimento ai dati da Voi forniti Vi informiamo che:</p> <p> <br/> <strong style='color:yellowgreen;'>Tipologie di dati " +
                "trattati</strong> </p> <p> Al fine di dare esecuzione al contratto sottoscritto verranno trattati i seguenti dati personali:<br/>- cognome, nome e luogo di nascita<br/>- indirizzo e-mail" +
                "</p> <p> <br/> <strong style='color:yellowgreen;'>Base giuridica</strong> </p> <p> Il trattamento dei Suoi dati personali si fonda sulle seguenti basi giuridiche:" +
                "<br/>1) il consenso espresso da Lei prestato, per una o più specifiche finalità.</p> <p> <br/> <strong style='color:yellowgreen;'>Finalità e modalità</strong> </p> <p> La presente applicazione " +
                "raccoglie alcuni dati personali dei propri utenti che possono essere inseriti volontariamente (es. nome, cognome, indirizzo e-mail), senza che il mancato inserimento possa precludere," +
                " in ogni caso, la registrazione all'applicazione.<br/>I dati dell'utente sono raccolti per consentire all'applicazione di fornire i propri servizi e per comunicazioni puntuali su novità e aggiornamenti" +
                " sul servizio erogato da Welnofen SpA.<br/>Il trattamento dei dati da Lei forniti avviene mediante strumenti manuali ed informatici, con logiche e modalità strettamente correlate alla finalità di fornire i" +
                " servizi di Welnofen e per comunicazioni puntuali sulle novità e aggiornamenti sul servizio erogato.I dati saranno trattati nel rispetto delle regole di riservatezza e sicurezza previsti dalla legge; i " +
                "dati raccolti saranno in ogni caso conservati e trattati per il periodo necessario al raggiungimento della finalità.<br/>I dati personali degli utenti verranno trattati adottando le opportune misure di sicurezza" +
                " volte ad impedire l'accesso, la divulgazione, la modifica o la distruzione non autorizzate dei dati personali.Il trattamento viene effettuato presso le sedi operative del Titolare e in ogni altro luogo " +
                "in cui le parti coinvolte nel trattamento siano localizzate attraverso strumenti automatizzati e/ o manualmente per il tempo strettamente necessario a conseguire gli scopi per i quali i dati sono stati " +
                "raccolti e comunque, in conformità alle disposizioni normative vigenti in materia.</p> <p> <br/> <strong style='color:yellowgreen;'>Natura del conferimento</strong> </p> <p> I dati da Lei conferiti hanno" +
                " natura facoltativa, finalizzata a migliorare il servizio offerto e a fornire informazioni sullo stesso. La mancata accettazione non preclude la registrazione all'applicazione di Welnofen.</p> <p> <br/>" + 
                " <strong style='color:yellowgreen;'>Comunicazione e diffusione dei dati</strong> </p> <p> I Suoi dati potranno eventualmente essere comunicati a personale dipendente, debitamente incaricato al relativo trattamento," +
                " coinvolto nell'organizzazione dell'applicazione ovvero soggetti esterni, sempre nei limiti delle finalità sopra indicate, a cui il titolare dovesse affidare delle attività in outsourcing, appositamente nominati" +
                " Responsabili esterni al trattamento.<br/>I suoi dati non verranno ulteriormente diffusi.</p> <p> <br/> <strong style='color:yellowgreen;'>Trasferimento dei dati all'estero</strong> </p> <p> La gestione e la conservazione" +
                " dei dati personali avverrà su server ubicati all'interno dell'Unione Europea. I dati non saranno oggetto di trasferimento al di fuori dell'Unione Europea. Resta in ogni caso inteso che il Titolare, ove si rendesse" +
                " necessario, avrà facoltà di mutare l'ubicazione dei server in Italia e/o Unione Europea e/o Paesi extra-UE. In tal caso, il Titolare assicura sin d'ora che il trasferimento dei dati extra-UE avverrà in conformità" +
                " alle disposizioni di legge applicabili stipulando, se necessario, accordi che garantiscano un livello di protezione adeguato e/o adottando le clausole contrattuali standard previste dalla Commissione Europea.</p> <p> <br/>" +
                " <strong style='color:yellowgreen;'>Periodo di conservazione</strong> </p> <p> Il trattamento dei dati personali avverrà sino all'esplicita richiesta di cancellazione, a seguito della quale i dati saranno completamente" +
                " cancellati. </p> <p> <br/> <strong style='color:yellowgreen;'>Diritti degli interessati</strong> </p> <p> il soggetto interessato ha facoltà di esercitare i diritti previsti dal Capo III Reg. UE 2016/679, rivolgendo le richieste ad Welnofen S.p.A. " +
                "tramite posta all'indirizzo di via Esempio 2 – 00000 Città Esempio o alla mail: dpo@servizio-rifiuti.example.<br/>In particolare potrà esercitare i seguenti diritti:<br/>a) ottenere la conferma dell'esistenza o meno di" +
                " dati personali che lo riguardano, anche se non ancora registrati, e la loro comunicazione in forma intelligibile;<br/>b) l'indicazione dell'origine dei dati personali, della finalità e modalità del loro trattamento," +
                " della logica applicata in caso di trattamento effettuato con l'ausilio di strumenti elettronici; gli estremi identificativi del Titolare e dei soggetti o categorie di soggetti ai quali i dati possono essere comunicati" +
                " o che possono venirne a conoscenza in qualità di Responsabile o Incaricato;<br/>c) ottenere l'aggiornamento, la rettificazione ovvero, quando vi ha interesse, l'integrazione dei dati;<br/>d) ottenere la cancellazione," +
                " la trasformazione in forma anonima, la limitazione o il blocco dei dati trattati in violazione di legge, compresi quelli di cui non è necessaria la conservazione in relazione agli scopi per i quali " +
                "i dati sono stati raccolti o successivamente trattati;<br/>e) ottenere l'attestazione che le operazioni di cui alle lettere a) e b) sono state portate a conoscenza, anche per quanto riguarda il loro contenuto," +
                " di coloro ai quali i dati sono stati comunicati o diffusi, eccettuato il caso in cui tale adempimento si riveli impossibile o comporti un impiego di mezzi manifestamente sproporzionato rispetto al diritto tutelato;" +
                "<br/>g) opporsi, in tutto o in parte al trattamento dei dati, compresa la profilazione, salvo che il Titolare abbia motivi legittimi per procedere al trattamento che prevalgano interessi, diritti e libertà dell'interessato;" +
                "<br/>h) portabilità dei dati in altra azienda;<br/>i) revocare il consenso, salvo i limiti derivanti dalla normativa di legge o per obblighi contrattuali.<br/>In qualità d'interessato ha, infine, diritto di proporre ricorso alla Autorità Garante per la protezione dei dati personali," +
                " con sede in Piazza di Monte Citorio n. 121, 00186, Roma – protocollo@pec.gdpd.it</p> <p> <br/> <strong style='color:yellowgreen;'>Titolare e Responsabile della Protezione dei Dati</strong> </p> <p> Titolare del trattamento dei Suoi dati personali è la " +
                "Società WELNOFEN S.p.A. nella persona del Presidente del Consiglio di Gestione, il Responsabile della Protezione dei Dati può essere contattato al seguente indirizzo e-mail: dpo@servizio-rifiuti.example.</p> </body></html>";

            return html;
        }

        /// <summary>
        /// The same marketing consent text as getStringMarketing, but as HTML with a &lt;br/&gt;
        /// where the plain version has \n.
        /// </summary>
        public string getHtmlMarketing()
        {
            string html = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><html><head> <p> I dati dell'utente sono raccolti per consentire l'invio di messaggi via e-mail per fini commerciali, " +
                "di marketing e per indagini di customer. <br/> Si informa che, a tale scopo, oltre al Titolare, in alcuni casi, potrebbero avere accesso ai dati altre categorie di incaricati coinvoltinell'organizzazione" +
                " della applicazione. Di seguito Le sarà richiesta l'autorizzazione digitando il tasto \"conferma\". </p></body></html>";
            return html;
        }

        /// <summary>
        /// Plain-text version of the marketing consent, for places that cannot render HTML.
        /// </summary>
        public string getStringMarketing()
        {
            return "I dati dell'utente sono raccolti per consentire l'invio di messaggi via e-mail per fini commerciali, " +
                "di marketing e per indagini di customer. \nSi informa che, a tale scopo, oltre al Titolare, in alcuni casi, potrebbero avere accesso ai dati altre categorie di incaricati coinvoltinell'organizzazione" +
                " della applicazione. Di seguito Le sarà richiesta l'autorizzazione digitando il tasto \"conferma\". ";
        }

        #endregion

        #region Rifiuto

        /// <summary>
        /// Expands one waste name, compared lowercased and trimmed, into every name its group may
        /// be stored under. getModalita uses the result as a database filter. Unknown names give an
        /// empty list, and a null name throws.
        /// </summary>
        public List<string> getRifiutoSinonimi(string aRifiuto)
        {

            List<string> lstNomeRifiuto = new List<string>();
            switch (aRifiuto.ToLower().Trim())
            {
                case "secco":
                case "secco residuo":
                case "secco non riciclabile":
                    lstNomeRifiuto.Add("secco");
                    lstNomeRifiuto.Add("secco non riciclabile");
                    lstNomeRifiuto.Add("secco residuo");
                    break;
                case "inerti":
                    lstNomeRifiuto.Add("inerti");
                    break;
                case "olio":
                case "olio vegetale esausto":
                case "cisterna olio vegetale":
                    lstNomeRifiuto.Add("olio");
                    lstNomeRifiuto.Add("olio vegetale esausto");
                    lstNomeRifiuto.Add("cisterna olio vegetale");
                    break;
                case "rup (farmaci scaduti, pile, contenitori per tf)":
                case "rup":
                    lstNomeRifiuto.Add("rup (farmaci scaduti, pile, contenitori per tf)");
                    lstNomeRifiuto.Add("rup");
                    break;
                case "carta e cartone":
                case "carta":
                case "carta settimanale":
                case "cartone":
                    lstNomeRifiuto.Add("carta e cartone");
                    lstNomeRifiuto.Add("carta");
                    lstNomeRifiuto.Add("carta settimanale");
                    lstNomeRifiuto.Add("cartone");
                    break;
                case "plastica":
                case "plastica e metalli":
                case "metalli":
                    lstNomeRifiuto.Add("plastica e metalli");
                    lstNomeRifiuto.Add("metalli");
                    lstNomeRifiuto.Add("plastica");
                    break;
                // Unlike the other groups, every green-waste variant expands to the single name
                // "verde e ramaglie".
                case "verde":
                case "ramaglie":
                case "verde e ramaglie":
                case "verde e ramaglie solo aderenti al servizio":
                    lstNomeRifiuto.Add("verde e ramaglie");
                    break;
                case "umido":
                    lstNomeRifiuto.Add("umido");
                    break;
                case "vetro":
                case "vetro settimanale":
                    lstNomeRifiuto.Add("vetro");
                    lstNomeRifiuto.Add("vetro settimanale");
                    break;
                case "ingombranti":
                    lstNomeRifiuto.Add("ingombranti");
                    break;
                case "elettrodomestici":
                case "elettrodomestici di grandi e piccole dimensioni (raee)":
                case "ingombranti ed elettrodomestici":
                case "raee":
                    lstNomeRifiuto.Add("elettrodomestici di grandi e piccole dimensioni (raee)");
                    lstNomeRifiuto.Add("ingombranti ed elettrodomestici");
                    lstNomeRifiuto.Add("raee");
                    break;
            }

            return lstNomeRifiuto;
        }
        /// <summary>
        /// Gives display data for a waste code: title, icon, image and colour. Matching ignores
        /// case and surrounding spaces. For example, " Vetro Settimanale" gives titoloVetroSett,
        /// ico_vetro.png, rif_vetro.png and coloreVetro.
        /// </summary>
        public sRifiutoInfo getRifiutoInfo(string aRifiutoCode)
        {
            sRifiutoInfo ret = new sRifiutoInfo();
            switch (aRifiutoCode.ToLower().Trim())
            {
                case "secco":
                case "secco residuo":
                case "secco non riciclabile":
                    // Inside a shared group, each exact code picks its own title. The group's
                    // icon, image and colour are shared by all members.
                    if (aRifiutoCode.ToLower().Trim() == "secco")
                        ret.descrizione = titoloSecco;
                    else if (aRifiutoCode.ToLower().Trim() == "secco non riciclabile")
                        ret.descrizione = titoloSeccoNonRiciclabile;
                    else if (aRifiutoCode.ToLower().Trim() == "secco residuo")
                        ret.descrizione = titoloSeccoResiduo;
                    else
                        ret.descrizione = aRifiutoCode.ToLower().Trim();
                    ret.icoName = "ico_secco.png";
                    ret.imgName = "rif_secco.png";
                    ret.colore = coloreSecco;
                    break;
                case "inerti":
                    ret.descrizione = titoloInerti;
                    ret.icoName = "ico_generico.png";
                    ret.imgName = "rif_generico.png";
                    ret.colore = coloreInerti;
                    break;
                case "olio":
                case "olio vegetale esausto":
                case "cisterna olio vegetale":
                    if (aRifiutoCode.ToLower().Trim() == "olio")
                        ret.descrizione = titoloOlio;
                    else if (aRifiutoCode.ToLower().Trim() == "olio vegetale esausto" || aRifiutoCode.ToLower().Trim() == "cisterna olio vegetale")
                        ret.descrizione = titoloOlioEsausto;
                    ret.icoName = "ico_olio.png";
                    ret.imgName = "rif_olio.png";
                    ret.colore = coloreOlio;
                    break;
                case "rup (farmaci scaduti, pile, contenitori per tf)":
                case "rup":
                    ret.descrizione = titoloRup;
                    ret.icoName = "ico_rup.png";
                    ret.imgName = "rif_rup.png";
                    ret.colore = coloreRup;
                    break;
                case "carta e cartone":
                case "carta":
                case "carta settimanale":
                case "cartone":
                    if (aRifiutoCode.ToLower().Trim() == "carta e cartone")
                        ret.descrizione = titoloCartaCartone;
                    else if (aRifiutoCode.ToLower().Trim() == "carta") ret.descrizione = titoloCarta;
                    else if (aRifiutoCode.ToLower().Trim() == "carta settimanale") ret.descrizione = titoloCartaSett;
                    else if (aRifiutoCode.ToLower().Trim() == "cartone") ret.descrizione = titoloCartone;
                    ret.icoName = "ico_cartacartone.png";
                    ret.imgName = "rif_cartacartone.png";
                    ret.colore = coloreCartaCartone;
                    break;
                case "plastica":
                case "plastica e metalli":
                case "metalli":
                    if (aRifiutoCode.ToLower().Trim() == "plastica")
                        ret.descrizione = titoloPlastica;
                    else if (aRifiutoCode.ToLower().Trim() == "metalli")
                        ret.descrizione = titoloMetalli;
                    else if (aRifiutoCode.ToLower().Trim() == "plastica e metalli")
                        ret.descrizione = titoloPlasticaMetalli;
                    ret.icoName = "ico_plastica.png";
                    ret.imgName = "rif_plastica.png";
                    ret.colore = colorePlastica;
                    break;
                case "verde":
                case "ramaglie":
                case "verde e ramaglie":
                case "verde e ramaglie solo aderenti al servizio":
                    ret.descrizione = titoloVerde;
                    ret.icoName = "ico_verde.png";
                    ret.imgName = "rif_verde.png";
                    ret.colore = coloreVerde;
                    break;
                case "umido":
                    ret.descrizione = titoloUmido;
                    ret.icoName = "ico_umido.png";
                    ret.imgName = "rif_umido.png";
                    ret.colore = coloreUmido;
                    break;
                case "vetro":
                case "vetro settimanale":
                    if (aRifiutoCode.ToLower().Trim() == "vetro")
                        ret.descrizione = titoloVetro;
                    else if (aRifiutoCode.ToLower().Trim() == "vetro settimanale")
                        ret.descrizione = titoloVetroSett;
                    else
                        ret.descrizione = titoloVetro;
                    ret.icoName = "ico_vetro.png";
                    ret.imgName = "rif_vetro.png";
                    ret.colore = coloreVetro;
                    break;
                case "ingombranti":
                    ret.descrizione = titoloIngombranti;
                    ret.icoName = "ico_ingombranti.png";
                    ret.imgName = "rif_ingombranti.png";
                    ret.colore = coloreIngombranti;
                    break;
                // The two RAEE subcategory codes fall through to the else branch, which keeps the
                // trimmed code with its original case as the title.
                case "elettrodomestici di grandi e piccole dimensioni (raee)":
                case "elettrodomestici di grandi dimensioni raee (r1 e r2)":
                case "elettrodomestici di piccole dimensioni raee (r3, r4, r5)":
                case "elettrodomestici":
                case "ingombranti ed elettrodomestici":
                case "raee":
                    if (aRifiutoCode.ToLower().Trim() == "elettrodomestici di grandi e piccole dimensioni (raee)" || aRifiutoCode.ToLower().Trim() == "raee" || aRifiutoCode.ToLower().Trim() == "elettrodomestici")
                        ret.descrizione = titoloElettrodomestici;
                    else if (aRifiutoCode.ToLower().Trim() == "ingombranti ed elettrodomestici")
                        ret.descrizione = titoloIngombrantiElettro;
                    else ret.descrizione = aRifiutoCode.Trim();
                    ret.icoName = "ico_raee.png";
                    ret.imgName = "rif_raee.png";
                    ret.colore = coloreRaee;
                    break;
                // Unknown codes keep their lowercased, trimmed text as the title and use the
                // generic assets with coloreGenerico, which is black.
                default:
                    ret.descrizione = aRifiutoCode.ToLower().Trim();
                    ret.icoName = "ico_generico.png";
                    ret.imgName = "rif_generico.png";
                    ret.colore = coloreGenerico;
                    break;

            }
            return ret;
        }
        #endregion

        #region Mappa

        /// <summary>
        /// Builds the five map filter groups in a fixed order, all selected at first. Each group's
        /// Code must equal a location type, or "uffici", for getAllPinItems to keep it.
        /// </summary>
        private List<cPinGroupItem> getAllPinGroups()
        {
            List<cPinGroupItem> lGroupDef = new List<cPinGroupItem>();
            cPinGroupItem itm = new cPinGroupItem();
            itm.Title = "   PRESS CONTAINER   ";
            itm.imgButton = "btnContainerNonSelezionato_andro";
            itm.imgButtonSelected = "btnContainerSelezionato_andro";
            itm.Code = "PressContainer";
            itm.Selected = true;
            lGroupDef.Add(itm);
            itm = new cPinGroupItem();
            itm.Title = "   CENTRI DI RACCOLTA   ";
            itm.imgButton = "btnCentriNonSelezionato_andro";
            itm.imgButtonSelected = "btnCentriSelezionato_andro";
            itm.Code = "EcoCentro";
            itm.Selected = true;
            lGroupDef.Add(itm);
            itm = new cPinGroupItem();
            itm.Title = "   ISOLE ECOLOGICHE   ";
            itm.imgButton = "btnIsoleNonSelezionato_andro";
            itm.imgButtonSelected = "btnIsoleSelezionato_andro";
            itm.Code = "IsolaEcologica";
            itm.Selected = true;
            lGroupDef.Add(itm);
            itm = new cPinGroupItem();
            itm.Title = "   SPORTELLI WELNOFEN   ";
            itm.imgButton = "btnUfficiNonSelezionato_andro";
            itm.imgButtonSelected = "btnUfficiSelezionato_andro";
            itm.Code = "uffici";
            itm.Selected = true;
            lGroupDef.Add(itm);
            itm = new cPinGroupItem();
            itm.Title = "   PUNTO DI RACCOLTA VERDE   ";
            itm.imgButton = "btnRaccoltaVerdeNonSelezionato_andro";
            itm.imgButtonSelected = "btnRaccoltaVerdeSelezionato_andro";
            itm.Code = "PuntoRaccoltaVerde";
            itm.Selected = true;
            lGroupDef.Add(itm);
            return lGroupDef;
        }


        /// <summary>
        /// Returns the map pins and the groups that have pins, rebuilding both from the database
        /// when asked to. Both out values are the cached lists themselves, so callers share them
        /// with later calls.
        /// </summary>
        public void getAllPinItems(out List<cPinGroupItem> oPinGroups, out List<cPinItem> oPinItems)
        {
            // This method never clears mapForceRefresh, so while that flag stays true every call
            // rebuilds.
            if (vmSettings.GetSettingBool("mapForceRefresh") || _mapPinItems == null)
            {
                openDb();

                var pinNames = new List<string>();

                // An empty type with showAll false filters by the selected profile's comune and
                // zona, and needs _profiloSelezionato to be loaded.
                var lstGeoLocations = getGeoLocations("");

                // Offices are read fresh from the database here instead of through the getUffici
                // cache.
                var lstUffici = _database.getUffici();

                if (_mapPinGroupItem != null)
                    _mapPinGroupItem.Clear();
                _mapPinGroupItem = new List<cPinGroupItem>();

                if (_mapPinItems != null)
                    _mapPinItems.Clear();
                _mapPinItems = new List<cPinItem>();

                // Each location becomes one pin. Locations with opening hours also get an info
                // button whose long text holds those hours.
                foreach (cGeoLocation itm in lstGeoLocations)
                {
                    cPinItem pin = new cPinItem
                    {
                        Title = itm.title,
                        SubTitle = itm.subtitle,
                        Latitude = itm.latitude,
                        Longitude = itm.longitude,
                        ItemGroup = itm.type,
                    };

                    if (!string.IsNullOrEmpty(itm.orarioCorrente))
                    {
                        pin.LongDescription = itm.orarioCorrente;
                        pin.InfoButtonImage = "Info";
                    }

                    // pinNames records each location type seen, at most once, so groups without
                    // pins can be dropped below. Types outside these four cases keep no PinImage
                    // and add no group.
                    switch (pin.ItemGroup)
                    {
                        case "PressContainer":
                            if (pinNames.IndexOf("PressContainer") == -1)
                                pinNames.Add("PressContainer");
                            pin.PinImage = "pinPressContainer.png";
                            break;
                        case "EcoCentro":
                            if (pinNames.IndexOf("EcoCentro") == -1)
                                pinNames.Add("EcoCentro");
                            pin.PinImage = "pinEcoCentro.png";
                            break;
                        case "IsolaEcologica":
                            if (pinNames.IndexOf("IsolaEcologica") == -1)
                                pinNames.Add("IsolaEcologica");
                            pin.PinImage = "pinIsola.png";
                            break;
                        case "PuntoRaccoltaVerde":
                            if (pinNames.IndexOf("PuntoRaccoltaVerde") == -1)
                                pinNames.Add("PuntoRaccoltaVerde");
                            pin.PinImage = "pinRaccoltaVerde.png";
                            break;
                    }
                    _mapPinItems.Add(pin);
                }

                // Uffici
                pinNames.Add("uffici");
                foreach (cUfficio itm in lstUffici)
                {
                    cPinItem pin = new cPinItem
                    {
                        Title = itm.comune,
                        SubTitle = itm.indirizzo,
                        Latitude = itm.latitude,
                        Longitude = itm.longitude,
                        ItemGroup = "uffici",
                        PinImage = "pinUffici.png",
                        InfoButtonImage = "Info"
                    };
                    _mapPinItems.Add(pin);
                }

                _mapPinGroupItem = getAllPinGroups();
                // Removes from the end of the list, so each RemoveAt shifts only entries already
                // checked.
                for (int i = _mapPinGroupItem.Count - 1; i >= 0; i--)
                {
                    if (pinNames.IndexOf(_mapPinGroupItem[i].Code) == -1)
                        _mapPinGroupItem.RemoveAt(i);
                }
            }
            oPinGroups = _mapPinGroupItem;
            oPinItems = _mapPinItems;
        }

        /// <summary>
        /// Builds pins for one location type, without caching and without group tracking. aAll
        /// ignores the profile's comune and zona.
        /// </summary>
        public List<cPinItem> getPin(string aType, bool aAll = false)
        {
            openDb();
            var lst = getGeoLocations(aType, aAll);

            List<cPinItem> lstItem = new List<cPinItem>();
            foreach (var itm in lst)
            {
                cPinItem p = new cPinItem();
                p.Title = itm.title;
                p.SubTitle = itm.subtitle;
                if (!string.IsNullOrEmpty(itm.orarioCorrente))
                {
                    p.LongDescription = itm.orarioCorrente;
                    p.InfoButtonImage = "Info";
                }
                p.Latitude = itm.latitude;
                p.Longitude = itm.longitude;
                p.ItemGroup = itm.type;
                switch (p.ItemGroup)
                {
                    case "PressContainer":
                        p.PinImage = "pinPressContainer.png";
                        break;
                    case "EcoCentro":
                        p.PinImage = "pinEcoCentro.png";
                        break;
                    case "IsolaEcologica":
                        p.PinImage = "pinIsola.png";
                        break;
                    case "PuntoRaccoltaVerde":
                        p.PinImage = "pinRaccoltaVerde.png";
                        break;
                }
                lstItem.Add(p);
            }
            return lstItem;
        }

        /// <summary>
        /// Office pins without the info button that getAllPinItems adds. It uses _database
        /// directly, so the database must already be open.
        /// </summary>
        public List<cPinItem> getPinUffici()
        {
            var lst = _database.getUffici();

            List<cPinItem> lstItem = new List<cPinItem>();
            foreach (var itm in lst)
            {
                cPinItem p = new cPinItem();
                p.Title = itm.comune;
                p.SubTitle = itm.indirizzo;
                p.Latitude = itm.latitude;
                p.Longitude = itm.longitude;
                p.ItemGroup = "uffici";
                p.PinImage = "pinUffici.png";

                lstItem.Add(p);
            }
            return lstItem;
        }
        #endregion

        #region Ritiro Domani

        /// <summary>
        /// Decides whether to show tomorrow's collection panel. It shows it at most once per day:
        /// after a true result, today's date is stored, and further calls that day return false.
        /// </summary>
        public bool showRitiriProssimoGiorno()
        {
            string lData = "";

            if (vmSettings.Contains("UltimaAperturaPannelloProssimoRitiro"))
                lData = vmSettings.GetSettingStr("UltimaAperturaPannelloProssimoRitiro");

            // Example: if the panel was already opened today, this is false and the method returns
            // false without checking collections.
            if (lData != DateTime.Today.ToString("dd-MM-yyyy"))
            {
                string lDataControllo = "";

                if (vmSettings.Contains("UltimoControlloData"))
                    lDataControllo = vmSettings.GetSettingStr("UltimoControlloData");
                
                bool lShowPannello = false;
                // The collection check runs only when it has not already run today. Otherwise the
                // stored abilitaProssimoRitiro answer is reused.
                if (lDataControllo != DateTime.Today.ToString("dd-MM-yyyy"))
                {
                    lShowPannello = checkRitiriProssimoGiorno();
                }
                else
                {
                    lShowPannello = vmSettings.GetSettingBool("abilitaProssimoRitiro");
                }

                // Today is recorded only when the panel will be shown, so a false result lets
                // later calls the same day check again.
                if (lShowPannello)
                {
                    vmSettings.SetSettingStr("UltimaAperturaPannelloProssimoRitiro", DateTime.Today.ToString("dd-MM-yyyy"));
                }

                return lShowPannello;
            }

            return false;
        }
        /// <summary>
        /// Checks whether the selected profile has any collection tomorrow. The answer is stored in
        /// abilitaProssimoRitiro and the database is queried at most once per day.
        /// </summary>
        public bool checkRitiriProssimoGiorno()
        {
            string lDataControllo = string.Empty;

            if (vmSettings.Contains("UltimoControlloData"))
                lDataControllo = vmSettings.GetSettingStr("UltimoControlloData");
            
            // The first call in the process also refreshes notifications, whatever the date check
            // below decides.
            if (IsLoaded == false)
            {
                cVmNotifiche.Instance.RefreshNotifiche();
                IsLoaded = true;
            }

            // Controlla i ritiri del giorno dopo una sola volta al giorno
            if (lDataControllo != DateTime.Today.ToString("dd-MM-yyyy"))
            {
                // Today's date is stored before the query. If the query throws, later calls today
                // skip it and read abilitaProssimoRitiro instead.
                vmSettings.SetSettingStr("UltimoControlloData", DateTime.Today.ToString("dd-MM-yyyy"));

                openDb();
                DateTime tomorrow = DateTime.Today.AddDays(1);
                // Any row for tomorrow counts. The rows are only counted here;
                // getMessaggiProssimoRitiro fetches them again to build the text.
                if (_database.getRitiroRifiuti(
                        ProfiloSelezionato.utenza,
                        ProfiloSelezionato.comune,
                        ProfiloSelezionato.zona,
                        ProfiloSelezionato.zona2,
                        tomorrow
                    ).Count > 0)
                {
                    vmSettings.SetSettingBool("abilitaProssimoRitiro", true);
                    return true;
                }
                else
                {
                    vmSettings.SetSettingBool("abilitaProssimoRitiro", false);
                    return false;
                }
            }
            else
                return vmSettings.Contains("abilitaProssimoRitiro") && vmSettings.GetSettingBool("abilitaProssimoRitiro");

        }

        /// <summary>
        /// Builds the text for tomorrow's collection panel. oData is the date, oRifiuti the
        /// comma-joined titles, and oListaRifiuti holds the display data in the same order as
        /// oRifiuti.
        /// </summary>
        public void getMessaggiProssimoRitiro(out string oData, out string oRifiuti, out string oMessaggio, out List<sRifiutoInfo> oListaRifiuti)
        {
            openDb();
            oListaRifiuti = new List<sRifiutoInfo>();
            DateTime tomorrow = DateTime.Today.AddDays(1);
            // The day name and then day, month name and year, formatted in the current culture and
            // uppercased on the next line.
            oData = tomorrow.ToString("dddd") + tomorrow.ToString(" dd MMMM yyyy");
            oData = oData.ToUpper();
            oRifiuti = "";
            var lst = _database.getRitiroRifiuti(ProfiloSelezionato.utenza, ProfiloSelezionato.comune,
                                                 ProfiloSelezionato.zona, ProfiloSelezionato.zona2,
                                                 tomorrow);
            // Each title comes from getRifiutoInfo. For example, rows "vetro" and "umido" give
            // "Vetro, Umido".
            foreach (var itm in lst)
            {
                if (oRifiuti != "")
                {
                    oRifiuti = oRifiuti + ", ";
                }
                var info = getRifiutoInfo(itm.RIFIUTO);
                oRifiuti = oRifiuti + info.descrizione;
                oListaRifiuti.Add(info);
            }

            oMessaggio = "Puoi esporre ";
            // Only a count above 1 switches to the plural wording. Zero rows still give the
            // singular sentence, with an empty oRifiuti.
            if (lst.Count > 1)
                oMessaggio = oMessaggio + "i tuoi rifiuti ";
            else
                oMessaggio = oMessaggio + "il tuo rifiuto ";
            oMessaggio = oMessaggio + "entro le 24 di oggi.";
        }

        #endregion
        /// <summary>
        /// Reports whether the calendar has any row for the selected profile from today on. Any
        /// failure, including a null profile, counts as false.
        /// </summary>
        public bool checkComuneConRitiroRifiuti()
        {
            openDb();
            try
            {
                DateTime lStartDate = DateTime.Today;

                // An empty waste type and DateTime.MinValue as the end date are passed to the same
                // getCalendario that the dated calendar view uses.
                if (_database.getCalendario(ProfiloSelezionato.utenza, "", ProfiloSelezionato.comune, ProfiloSelezionato.zona, ProfiloSelezionato.zona2, lStartDate, DateTime.MinValue).Count > 0)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Loads stored news on the first call and then serves the cache until
        /// refreshNotizieCompletato replaces it.
        /// </summary>
        public List<cNotizia> getNotizie()
        {
            if (_lstNotizie == null)
            {
                openDb();
                _lstNotizie = _database.getNotizie(false);
            }

            return (_lstNotizie);
        }

        /// <summary>
        /// Callback for refreshNotizie. On failure it gets a null list and true.
        /// </summary>
        public delegate void refreshNotizieCallBack(List<cNotizia> aNotizie, bool aErrore);

        /// <summary>
        /// Starts a background feed refresh. aShow controls only whether the wait panel appears,
        /// and refreshNotizieCompletato hides it in every case.
        /// </summary>
        public void refreshNotizie(refreshNotizieCallBack aCallBack, bool aShow)
        {
            // The database is opened here only when news was never loaded. Otherwise it is assumed
            // to be already open from getNotizie.
            if (_lstNotizie == null)
                openDb();
            if (aShow)
                WaitPanel.Show("Aggiornamento Notizie in corso.");
            Task.Factory.StartNew(() => refreshNotizieAsync(aCallBack));

        }

        /// <summary>
        /// Runs on the background task. It downloads the feed, stores the new items, reloads all
        /// stored news and reports back through the dispatcher. Any exception takes the error path.
        /// </summary>
        private void refreshNotizieAsync(refreshNotizieCallBack aCallBack)
        {
            try
            {
                List<cRssItem> lst = cBaseNetwork.getRssFeedList(_newsRssUrl);
                // A null feed is turned into an exception so it goes through the same error path
                // as a network failure.
                if (lst == null)
                    throw new Exception("Feed RSS non disponibile");
                if (lst != null && lst.Count > 0)
                {
                    string lLastNews = "";
                    // Feed items are inserted in feed order until the title of the stored newest
                    // item is reached, so only new items at the head of the feed are added.
                    List<cNotizia> lstUnread = _database.getNotizie(true);
                    if (lstUnread.Count > 0)
                        lLastNews = lstUnread[0].titolo;
                    foreach (var rssitm in lst)
                    {
                        // Titles are compared exactly. If the stored newest title is no longer in
                        // the feed, every feed item is inserted.
                        if (rssitm.title == lLastNews)
                            break;
                        cNotizia itm = new cNotizia();
                        itm.titolo = rssitm.title;
                        itm.testo = rssitm.description;
                        itm.dataNotizia = rssitm.pubDate.ToString("yyyy-MM-dd");
                        _database.setNotizia(itm);
                    }
                }
                // The full stored list, read after the inserts, is what the caller receives, not
                // only the new items.
                List<cNotizia> lRes = _database.getNotizie(false);
                Dispatcher.Invoke(() => refreshNotizieCompletato(lRes, false, aCallBack));
            }
            catch
            {
                // On error no list is passed. refreshNotizieCompletato then keeps the old cache.
                Dispatcher.Invoke(() => refreshNotizieCompletato(null, true, aCallBack));
            }
        }

        /// <summary>
        /// Runs on the dispatcher. It hides the wait panel, then either shows the error and calls
        /// back with null, or replaces the news cache and calls back with it.
        /// </summary>
        private void refreshNotizieCompletato(List<cNotizia> aNotizie, bool aErrore, refreshNotizieCallBack aCallBack)
        {
            WaitPanel.Hide();
            if (aErrore)
            {
                vmMessage.ShowMessage("Aggiornamento Notizie", "Si è verificato un errore durante l'aggiornamento delle notizie. Verificare che la connessione ad internet sia attiva e riprovare.");
                aCallBack(null, aErrore);
                return;
            }

            _lstNotizie = aNotizie;
            aCallBack(_lstNotizie, aErrore);

        }

        #region Utente Singolo        
        
        /// <summary>
        /// Finds a profile by id. Ids of 0 or less return null at once.
        /// </summary>
        public cUtente getUtente(int aID)
        {
            openDb();

            if (aID <= 0)
                return null;

            // Every lookup reloads all profiles from settings. getUtenti(true) can also change the
            // selection when the stored id is missing.
            _lstUtenti = getUtenti(true);
            foreach(var u in _lstUtenti)
            {
                if (u.id == aID)
                    return u;                
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Rebuilds the profile list from the JSON dictionary in settings, and fills each profile's
        /// zoneDescr for display.
        /// </summary>
        public List<cUtente> getUtenti()
        {
            _lstUtenti = new List<cUtente>();

            // Prendere la lista serializzata dai settings

            _elencoProfiliSerialized = vmSettings.GetSettingStr("elencoProfiliSerialized");

            if (!string.IsNullOrEmpty(_elencoProfiliSerialized))
            {
                _dictionaryUtenti = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, cUtente>>(_elencoProfiliSerialized);
            }

            // With no stored dictionary the list is empty, never null.
            if (_dictionaryUtenti == null)
                return _lstUtenti;

            foreach (KeyValuePair<int, cUtente> ut in _dictionaryUtenti)
            {

                // Example: zona "3" whose zona2 yields one sub-zone with the value "Nord" gives
                // "Zona: 3,Nord". The first value of each dictionary entry is appended after a
                // comma.
                ut.Value.zoneDescr = "Zona: " + ut.Value.zona;

                if (ut.Value.zona2 != "")
                {
                    var lSubZone = Instance.CreateSubZoneDictionary(ut.Value.zona2);
                    foreach (string lKey in lSubZone.Keys)
                    { 
                        ut.Value.zoneDescr += "," + lSubZone[lKey][0];
                    }
                }
            
                _lstUtenti.Add(ut.Value);
            }

            return _lstUtenti;
        }

        /// <summary>
        /// Returns the profiles with the selected one first, reloading from settings when
        /// aReloadAll is true or nothing is loaded. It selects the first profile when the stored id
        /// is not found.
        /// </summary>
        public List<cUtente> getUtenti(bool aReloadAll)
        {
            openDb();
            if (aReloadAll || _lstUtenti == null)
                _lstUtenti = getUtenti();

            bool idSelFound = false;
            int itemIndex = 0;
            for (int i = 0; i < _lstUtenti.Count; i++)
            {
                var ut = _lstUtenti[i];

                // Example: ids [1, 4, 7] with 4 selected become [4, 1, 7]. If the selected profile
                // is already first, the list is left as it is.
                if (ut.id == vmSettings.GetSettingInt("idProfiloSelezionato"))
                {
                    idSelFound = true;
                    if (i == 0)
                        break;

                    _lstUtenti.Remove(ut);
                    _lstUtenti.Insert(0, ut);

                    break;
                }
            }

            // When the stored id is missing, the first profile is selected through the property
            // setter. That setter stores the id, refreshes notifications and calls refreshAllData.
            if (!idSelFound && _lstUtenti.Count > 0)
            {
                vmSettings.SetSettingInt("idProfiloSelezionato", _lstUtenti[0].id);
                ProfiloSelezionato = _lstUtenti[0];
            }

            return _lstUtenti;
        }


        /// <summary>
        /// Adds or replaces a profile in the JSON dictionary in settings, then makes it the
        /// selected profile. It returns false if anything throws.
        /// </summary>
        public bool setUtente(cUtente aUtente)
        {
            try
            {
                _elencoProfiliSerialized = vmSettings.GetSettingStr("elencoProfiliSerialized");

                if (!string.IsNullOrEmpty(_elencoProfiliSerialized))
                {
                    _dictionaryUtenti = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, cUtente>>(_elencoProfiliSerialized);
                }

                // A new profile gets the next id: 1 when the dictionary is empty, otherwise the
                // largest key plus 1. For example, keys {1, 3} give 4. Ids freed by deletion are
                // never reused below the maximum.
                int newKey = 1;
                if (aUtente.id <= 0)
                {
                    if (_dictionaryUtenti == null || !_dictionaryUtenti.Any())
                    {
                        _dictionaryUtenti = new Dictionary<int, cUtente>();
                        aUtente.id = newKey;
                        _dictionaryUtenti.Add(newKey, aUtente);
                    }
                    else
                    {
                        newKey = (_dictionaryUtenti.Keys.Max() + 1);
                        aUtente.id = newKey;
                        _dictionaryUtenti.Add(newKey, aUtente);
                    }
                }
                else
                {
                    // A positive id replaces the stored profile or adds it under that key. If
                    // nothing is stored yet the dictionary is null, the indexer throws, and the
                    // method returns false.
                    newKey = aUtente.id;
                    _dictionaryUtenti[newKey] = aUtente;
                }
                // The whole dictionary is written back as one JSON string, which is the only
                // persistent copy of the profiles.
                vmSettings.SetSettingStr("elencoProfiliSerialized", Newtonsoft.Json.JsonConvert.SerializeObject(_dictionaryUtenti));

                // Selecting through the property stores the id, refreshes notifications and calls
                // refreshAllData for the saved profile.
                ProfiloSelezionato = aUtente; // Selezione il profilo salvato

            }
            catch (Exception err)
            {
                Console.WriteLine("Errore set Utente: " + err.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refuses to delete when the cached list holds exactly one profile, so at least one always
        /// remains. Otherwise it deletes and shows a completion toast.
        /// </summary>
        public bool eliminaProfiloUtente(int aId)
        {
            if (_lstUtenti != null && _lstUtenti.Count == 1)
            {
                vmMessage.ShowMessage("Eliminazione Profilo", "Impossibile eliminare il profilo, per utilizzare l'applicazione è necessario che sia presente almeno un profilo.");
                return false;
            }
            delUtente(aId);
            vmMessage.ShowToastMessage("Eliminazione completata");
            return true;
        }

        /// <summary>
        /// Removes a profile from the stored JSON dictionary and reloads the list. It returns false
        /// if the setting is empty or anything else throws.
        /// </summary>
        public bool delUtente(int aId)
        {
            try
            {
                _elencoProfiliSerialized = vmSettings.GetSettingStr("elencoProfiliSerialized");
                _dictionaryUtenti = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, cUtente>>(_elencoProfiliSerialized);
                // Removing an id that does not exist changes nothing; the dictionary is still
                // written back.
                _dictionaryUtenti.Remove(aId);

                vmSettings.SetSettingStr("elencoProfiliSerialized", Newtonsoft.Json.JsonConvert.SerializeObject(_dictionaryUtenti));
                // If the deleted profile was the selected one, getUtenti(true) selects the first
                // remaining profile through the property setter.
                _lstUtenti = getUtenti(true);
            }
            catch (Exception err)
            {
                Console.WriteLine("Errore del Utente: " + err.Message);
                return false;
            }
            return true;
        }

        #endregion
    }
}
