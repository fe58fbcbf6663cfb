/*
 * Builds SQL text for a local SQLite database of towns, zones, collection calendars, disposal
 * methods, map locations, offices, news and user profiles, and runs it on the connections
 * inherited from cBaseDatabase. Private helpers in the Query Strings region only assemble SQL.
 * Public methods check for a connection, call one helper, map rows with sqlite-net and then
 * reshape them: they merge, pick current opening hours or rank search hits. A zone's sub-zone
 * string has the form ";rifiuto=zona2;...". getZone builds it, and the calendar, collection and
 * disposal builders expand it back into OR clauses through getRifiutiApplicabili. Callers pass
 * "tutto il territorio" as a zone, and it is rewritten to "NESSUNA ZONA" before any SQL is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.IO;

using System.Threading.Tasks;
using UtilityLib.Database;
using BaseLib.ViewModel;
using UtilityLib;

namespace BaseLib.Database
{
    /// <summary>
    /// Owns no connection of its own: every query runs on _currentConnection or _asyncConnection,
    /// and each public reader returns null when that connection is missing.
    /// </summary>
    public class cWelnofenDatabase : cBaseDatabase
    {
        #region Query Strings
        /// <summary>
        /// With a profile name, the match ignores case because the argument is lowercased and the
        /// column goes through LOWER. The column is also trimmed but the argument is not. With an
        /// empty or null name, it returns the first user sorted by comune, utenza and email. The
        /// left outer join adds idcomune from zone_comuni, so users whose comune has no zone row
        /// are still returned with idcomune null.
        /// </summary>
        private string getUtenteSql(string aNomeProfilo)
        {
            string lSql;
            if (!String.IsNullOrEmpty(aNomeProfilo))
            {
                // get utente by utenza
                lSql = "select u.*, zc.ID_COMUNE as idcomune from utenti u left outer join zone_comuni zc on zc.comune=u.comune where TRIM(LOWER(u.nomeProfilo))='" + aNomeProfilo.ToLower().Replace("'", "''") + "'";
            }
            else
            {
                // get last utente used
                lSql = "select u.*, zc.ID_COMUNE as idcomune from utenti u left outer join zone_comuni zc on zc.comune=u.comune order by u.comune, u.utenza, u.email LIMIT 1";
            }            
            return lSql;
        }

        private string getUtentiSql()
        {
            // get all utenti
            string lSql = "select * from utenti order by comune, utenza, email";
            return lSql;
        }

        /// <summary>
        /// An id of zero or less selects the insert form, and any positive id selects the update
        /// form. Callers must bind values in the column order shown. The update form takes a tenth
        /// value, the id, last.
        /// </summary>
        private string setUtenteSql(cUtente aUtente)
        {
            String lSql = "";
            if (aUtente.id <= 0)
            {   // new
                lSql =
                    "insert into utenti (email, comune, utenza, nome, zona, zona2, nomeProfilo, privacy, marketing) " +
                    "values (?, ?, ?, ?, ?, ?, ?, ?, ?) ";
            }
            else
            {   // update
                lSql =
                    "update utenti set email=?, comune=?, utenza=?, nome=?, zona=?, zona2=?, nomeProfilo=?, privacy=?, marketing=? " +
                    "where id=?";
            }
            return lSql;
        }

        /// <summary>
        /// COMUNE is selected a second time as valueStr so that each row maps onto
        /// genericDbString.valueStr. Rows whose ELIMINATO is NULL are also left out, since NULL !=
        /// 1 does not evaluate to true in SQL.
        /// </summary>
        private string getComuniListSql()
        {
            string lSql = "select distinct COMUNE, COMUNE as valueStr from ZONE_COMUNI where ELIMINATO != 1 order by COMUNE ";
            
            return lSql;
        }

        private string delUtenteSql()
        {
            string lSql = "delete from utenti where id=?";
            return lSql;
        }

        /// <summary>
        /// aComune must not be null. Its quotes are doubled and it is lowercased to match the
        /// trimmed, lowercased column. A single zona can come back in several rows with different
        /// zona2 and rifiuto values, and getZone merges those rows.
        /// </summary>
        private string getZoneSql(string aComune)
        {
            return string.Format("select distinct zona, zona2, rifiuto from ZONE_COMUNI where TRIM(LOWER(COMUNE))='{0}' order by ZONA ", aComune.ToLower().Replace("'", "''"));
        }

        private string getUfficiSql()
        {
            return "select * from uffici";
        }

        /// <summary>
        /// Rows are sorted newest first, so with aLastNews set, LIMIT 1 keeps only the most recent
        /// item.
        /// </summary>
        private string getNotizieSql(Boolean aLastNews = false)
        {
            string lSql;
            
            lSql = "select * from notizie ";
            lSql += "order by dataNotizia desc";
            if (aLastNews)
                lSql += " LIMIT 1 ";

            return lSql;
        }

        /// <summary>
        /// Parameters are bound by position, so the values passed to Execute must follow the column
        /// order titolo, testo, dataNotizia, dataCreazione.
        /// </summary>
        public string setNotiziaSql(cNotizia aNotizia)
        {
            string lSql = "insert into notizie (titolo, testo, dataNotizia, dataCreazione) " +
                          "values (@titolo, @testo, @dataNotizia, @dataCreazione) ";

            return lSql;
        }


        /// <summary>
        /// The snake_case columns are aliased to the property names of cGeoLocation so that
        /// sqlite-net can fill those properties. aComune must not be null. The zone filter applies
        /// only when a comune is given.
        /// </summary>
        private string getGeoLocationsSql(string aType, string aComune, string aZona)
        {          

            aComune = aComune.ToLower().Replace("'", "''");

            string lSql = "select *, converti_gps_to_decimal as convertiGpsToDecimal, orario_estivo as orarioEstivo, orario_invernale as orarioInvernale, data_inizio_est as dataInizioEst, data_fine_est as dataFineEst, data_inizio_inv as dataInizioInv, data_fine_inv as dataFineInv from geolocations ";
            string lWhereStr = "";
            string lGeoLocation = lSql;
            if (!string.IsNullOrEmpty(aType))
            {
                // The type is compared after trimming and lowercasing, and its quotes are doubled.
                lWhereStr += "where (TRIM(LOWER(type))='" + aType.ToLower().Replace("'", "''") + "') ";

            }
            if (!String.IsNullOrEmpty(aComune))
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                lWhereStr += " (TRIM(LOWER(title))='" + aComune + "') ";
                if (!String.IsNullOrEmpty(aZona))
                {
                    // The zona column is read as a comma list. Wrapping it in commas makes the
                    // LIKE pattern match whole items only. Example: zona "nord,sud" with aZona
                    // "Sud" gives ",nord,sud," LIKE '%,sud,%', which matches, while "sudest" would
                    // not match. A null or blank zona matches every zone.
                    lWhereStr += " AND ((zona is null) OR (TRIM(zona) = '') OR (',' || TRIM(LOWER(zona)) || ',' like '%," + aZona.Trim().ToLower().Replace("'", "''") + ",%')) ";
                }
            }
            
            lGeoLocation += " " + lWhereStr;
            
            // With no type, or with type "ecocentro", the result also includes every ecocentro
            // flagged visibile_tutti_comuni, whatever its title. UNION removes rows that both
            // halves return.
            if (string.IsNullOrEmpty(aType) || aType.Trim().ToLower() == "ecocentro")
            {
                // Both halves start from the same lSql, so the column lists agree as UNION
                // requires.
                lGeoLocation += " UNION " + lSql + " where TRIM(LOWER(type)) = 'ecocentro'  AND visibile_tutti_comuni = 1 ";
            }

            return lGeoLocation;
        }

        /// <summary>
        /// Every filter is optional and starts with "where" or " AND ", depending on whether
        /// lWhereStr is still empty. DateTime.MinValue means no bound on that side. aComune is
        /// lowercased, its quotes are doubled, and it must not be null.
        /// </summary>
        private string getCalendarioSql(string aUtenza, string aRifiuto, string aComune, string aZona, string aZona2, DateTime aDateFrom, DateTime aDateTo)
        {
            string lComune = aComune.ToLower().Replace("'", "''");

            string lSql = "select distinct * from CALENDARI_DI_RACCOLTA_DEI_COMUNI ";
            string lWhereStr = "";
            if (!String.IsNullOrEmpty(aUtenza))
            {
                lWhereStr = "where (TRIM(LOWER(UTENZA))='" + aUtenza.ToLower().Replace("'", "''") + "') ";
            }
            if (!String.IsNullOrEmpty(aRifiuto))
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                lWhereStr += " (TRIM(LOWER(RIFIUTO))='" + aRifiuto.ToLower().Replace("'", "''") + "') ";
            }
            if (!String.IsNullOrEmpty(lComune))
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                lWhereStr += " (TRIM(LOWER(COMUNE))='" + lComune + "') ";
            }
            if (aDateFrom != DateTime.MinValue)
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                // The dates are compared as yyyy-MM-dd text, which sorts in date order, so both
                // bounds are inclusive at that granularity.
                string lDateFromStr = aDateFrom.ToString("yyyy-MM-dd");
                lWhereStr += " (DATA_RACCOLTA>='" + lDateFromStr + "') ";
            }
            if (aDateTo != DateTime.MinValue)
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                string lDateToStr = aDateTo.ToString("yyyy-MM-dd");
                lWhereStr += " (DATA_RACCOLTA<='" + lDateToStr + "') ";
            }
            // A real zone name matches exactly, ignoring case. When aZona2 is present, a
            // parenthesis opens before the zone condition so that the OR clauses added below stay
            // grouped with it.
            if (!String.IsNullOrEmpty(aZona) && aZona != "Tutto il territorio" && aZona.ToLower() != "nessuna zona")
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                if (!string.IsNullOrEmpty(aZona2))
                {
                    lWhereStr += "(";
                }
                lWhereStr += " (TRIM(LOWER(ZONA))='" + aZona.ToLower().Replace("'", "''") + "') ";
            }
            else if (aZona == "Tutto il territorio" || aZona.ToLower() == "nessuna zona")
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                if (!string.IsNullOrEmpty(aZona2))
                {
                    lWhereStr += "(";
                }
                lWhereStr += " ((TRIM(ZONA)='') OR (ZONA is null) OR (TRIM(LOWER(ZONA))='nessuna zona')) ";
            }

            // aZona2 holds ";rifiuto=zona2" pairs. The empty piece before the leading ';' splits
            // to a single item and is skipped. Example: ";Carta=A1" with applicable wastes
            // "carta,cartone" appends OR (RIFIUTO like '%carta%' AND ZONA='a1') OR (RIFIUTO like
            // '%cartone%' AND ZONA='a1').
            if (!string.IsNullOrEmpty(aZona2))
                foreach (string lZona2 in aZona2.Split(';'))
                {
                    string[] lArrRifiuto = lZona2.Split('=');
                    if (lArrRifiuto.Length == 2)
                    {
                        string[] lRifiuti;
                        // The untrimmed town name is passed here because getRifiutiApplicabili
                        // lowercases its arguments itself.
                        lRifiuti = getRifiutiApplicabili(lArrRifiuto[0], aComune, aZona);
                        if (lRifiuti != null)
                            foreach (string lR in lRifiuti)
                            {
                                lWhereStr += " OR ((LOWER(TRIM(RIFIUTO)) like '%" + lR.ToLower().Trim().Replace("'", "''") + "%') AND (TRIM(LOWER(ZONA))='" + lArrRifiuto[1].ToLower().Trim().Replace("'", "''") + "')) ";
                            }
                    }
                }
            // Closes the group that was opened before the zone condition.
            if (!string.IsNullOrEmpty(aZona2))
            {
                lWhereStr += ")";
            }
            

            lSql = lSql + " " + lWhereStr;
            lSql += " order by DATA_RACCOLTA, RIFIUTO";
            return lSql;
        }

        /// <summary>
        /// The column name contains spaces, so it is quoted and aliased to MODALITA_CONFERIMENTO_DB
        /// for mapping. Results are sorted by lowercased RIFIUTO, and getModalita merges rows per
        /// waste. The zone and sub-zone handling is the same as in getCalendarioSql.
        /// </summary>
        private string getModalitaSql(string aUtenza, List<string> aRifiuto, string aComune, string aZona, string aZona2)
        {
            string lComune = aComune.ToLower().Replace("'", "''");
            
            string lSql = "select *, \"MODALITA DI CONFERIMENTO\" as MODALITA_CONFERIMENTO_DB from MODALITA_DI_CONFERIMENTO ";
            string lWhereStr = "";
            if (!String.IsNullOrEmpty(aUtenza))
            {
                lWhereStr += " where (TRIM(LOWER(UTENZA))='" + aUtenza.ToLower().Replace("'", "''") + "') ";
            }
            // The waste names become a parenthesised OR group of exact, case-insensitive matches.
            // Example: ["Carta","Vetro"] gives ( (RIFIUTO='carta') OR (RIFIUTO='vetro') ).
            if (aRifiuto != null)
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                string lWhereRifiuti = "";
                foreach (string lRifiuto in aRifiuto)
                {
                    if (lWhereRifiuti != "")
                        lWhereRifiuti += " OR ";
                    else
                        lWhereRifiuti += "(";
                    lWhereRifiuti += " (TRIM(LOWER(RIFIUTO))='" + lRifiuto.ToLower().Replace("'", "''") + "') ";
                }
                lWhereStr += lWhereRifiuti + ")";
            }
            if (!String.IsNullOrEmpty(lComune))
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                lWhereStr += " (TRIM(LOWER(COMUNE))='" + lComune.ToLower() + "') ";
            }
            if (!String.IsNullOrEmpty(aZona) && aZona != "Tutto il territorio" && aZona.ToLower() != "nessuna zona")
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                if (!string.IsNullOrEmpty(aZona2))
                {
                    lWhereStr += "(";
                }
                lWhereStr += " (TRIM(LOWER(ZONA))='" + aZona.ToLower().Replace("'", "''") + "') ";
            }
            else if (aZona == "Tutto il territorio" || aZona.ToLower() == "nessuna zona")
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                if (!string.IsNullOrEmpty(aZona2))
                {
                    lWhereStr += "(";
                }
                lWhereStr += " ((TRIM(ZONA)='') OR (ZONA is null) OR (TRIM(LOWER(ZONA))='nessuna zona')) ";
            }

            if (!string.IsNullOrEmpty(aZona2))
                foreach (string lZona2 in aZona2.Split(';'))
                {
                    string[] lArrRifiuto = lZona2.Split('=');
                    if (lArrRifiuto.Length == 2)
                    {
                        string[] lRifiuti;
                        lRifiuti = getRifiutiApplicabili(lArrRifiuto[0], aComune, aZona);
                        if (lRifiuti != null)
                            foreach (string lR in lRifiuti)
                            {
                                lWhereStr += " OR ((LOWER(TRIM(RIFIUTO)) like '%" + lR.ToLower().Trim().Replace("'", "''") + "%') AND (TRIM(LOWER(ZONA))='" + lArrRifiuto[1].ToLower().Trim().Replace("'", "''") + "')) ";
                            }
                    }
                }
            if (!string.IsNullOrEmpty(aZona2))
            {
                lWhereStr += ")";
            }
            lSql = lSql + " " + lWhereStr;
            lSql += " ORDER BY LOWER(RIFIUTO)";
            return lSql;
        }

        /// <summary>
        /// The three ? placeholders are bound by getRifiutiApplicabili in the order rifiuto,
        /// comune, zona, already lowercased. rifiuti_interessati is repeated as valueStr so that
        /// each row maps onto genericDbString.
        /// </summary>
        private string getRifiutiApplicabiliSql(string aRifiuto, string aComune, string aZona)
        {
            string lSql = "select rifiuti_interessati, rifiuti_interessati as valueStr from zone_comuni where (LOWER(TRIM(rifiuto))=?)  and (LOWER(TRIM(comune))=?)  and (LOWER(TRIM(zona))=?) ";

            return lSql;
        }

        /// <summary>
        /// Selects the collections on one day. The day is a half-open window, from aData's date up
        /// to but not including the next date, so it holds whatever time part DATA_RACCOLTA
        /// carries. Here only "Tutto il territorio" is excluded from the zone match.
        /// </summary>
        private string getRitiroRifiutiSql(string aUtenza, string aComune, string aZona, string aZona2, DateTime aData)
        {
            string lComune = aComune.ToLower().Replace("'", "''");

            string lSql = "select * from CALENDARI_DI_RACCOLTA_DEI_COMUNI ";
            string lWhereStr = "";
            if (!String.IsNullOrEmpty(aUtenza))
            {
                lWhereStr = "where (TRIM(LOWER(UTENZA))='" + aUtenza.ToLower().Replace("'", "''") + "') ";
            }
            if (!String.IsNullOrEmpty(lComune))
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                lWhereStr += " (TRIM(LOWER(COMUNE))='" + lComune.ToLower() + "') ";
            }
            if (aData != DateTime.MinValue)
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                string lDateFromStr = aData.ToString("yyyy-MM-dd");
                string lDateToStr = aData.AddDays(1).ToString("yyyy-MM-dd");
                lWhereStr += " (DATA_RACCOLTA>='" + lDateFromStr + "') AND (DATA_RACCOLTA<'" + lDateToStr + "') ";
            }
            
            if (!String.IsNullOrEmpty(aZona) && aZona != "Tutto il territorio")
            {
                if (lWhereStr == "")
                    lWhereStr += "where ";
                else
                    lWhereStr += " AND ";
                if (!string.IsNullOrEmpty(aZona2))
                {
                    lWhereStr += "(";
                }
                lWhereStr += " (TRIM(LOWER(ZONA))='" + aZona.ToLower().Replace("'", "''") + "') ";
            }

            // The sub-zone pairs are expanded into OR clauses the same way as in getCalendarioSql,
            // and the parenthesis is closed below.
            if (!string.IsNullOrEmpty(aZona2))
                foreach (string lZona2 in aZona2.Split(';'))
                {
                    string[] lArrRifiuto = lZona2.Split('=');
                    if (lArrRifiuto.Length == 2)
                    {
                        string[] lRifiuti;
                        lRifiuti = getRifiutiApplicabili(lArrRifiuto[0], aComune, aZona);
                        if (lRifiuti != null)
                            foreach (string lR in lRifiuti)
                            {
                                lWhereStr += " OR ((LOWER(TRIM(RIFIUTO)) like '%" + lR.ToLower().Trim().Replace("'", "''") + "%') AND (TRIM(LOWER(ZONA))='" + lArrRifiuto[1].ToLower().Trim().Replace("'", "''") + "')) ";
                            }
                    }
                }

            if (!string.IsNullOrEmpty(aZona2))
            {
                lWhereStr += ")";
            }

            lSql = lSql + " " + lWhereStr;
            lSql += " order by RIFIUTO";
            return lSql;
        }


        /// <summary>
        /// comune must not be null. It is matched as a substring of the products' comuni text. Both
        /// branches left-join two locations rows to bring in a display name and an image for each
        /// product's primary and secondary destination.
        /// </summary>
        private string getRifiutiSql(string searchText, string comune)
        {    
            comune = comune.ToLower().Replace("'","''");

            string lSql = string.Empty;
            // An empty search lists every product for the town, grouped by title so that each
            // title appears once.
            if (searchText == "")
            {
                lSql = "select p.*, l1.name as loc1_name, l1.image as loc1_image, l2.name as loc2_name, l2.image as loc2_image from products p left outer join locations l1 on l1.id=p.location1_ids left outer join locations l2 on l2.id=p.location2_ids ";
                if (comune != "")
                {
                    lSql += "where (p.comuni like '%" + comune + "%') ";
                }
                lSql = lSql + " group by title order by p.title";
            }
            else
            {
                string lSearchText = searchText.Replace("'", "''");
                lSql = "select p.*, l1.name as loc1_name, l1.image as loc1_image, l2.name as loc2_name, l2.image as loc2_image from products p left outer join locations l1 on l1.id=p.location1_ids left outer join locations l2 on l2.id=p.location2_ids where ";
                if (comune != "")
                {
                    lSql += "(p.comuni like '%" + comune + "%') and ";
                }
                // The search text is matched as a substring of title, keywords or
                // keywords_singular. getRifiuti then filters these hits again and ranks them.
                lSql = lSql + " ((p.title like '%" + lSearchText + "%') or (p.keywords like '%" + lSearchText + "%') or (p.keywords_singular like '%" + lSearchText + "%')) order by p.title";
            }
            return lSql;
        }
        #endregion

        /// <summary>
        /// Order matters here. The users are read through the view model while the old connection
        /// is still open. Then the connection is closed, the bundled database is copied to the
        /// local file, and _currentConnection is reopened on that file in the Personal folder. Each
        /// user's id is set to -1 so that setUtente runs the insert branch of setUtenteSql on the
        /// new file. The notifications are refreshed last.
        /// </summary>
        protected void alignTableDb(SQLite.SQLiteConnection aSourceConn, string aDbName, string aDbBundleName)
        {
            List<cUtente> lUtenti = cWelnofenViewModel.Instance.getUtenti();
            aSourceConn.Close();
            CopyFromBundleToLocal(aDbBundleName, aDbName);

            string sqliteFilename = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), aDbName);
            _currentConnection = new SQLiteConnection(sqliteFilename);
            foreach(cUtente lUt in lUtenti)
            {
                lUt.id = -1;
                cWelnofenViewModel.Instance.setUtente(lUt);
            }
            cVmNotifiche.Instance.RefreshNotifiche();
        }

        /// <summary>
        /// Returns null when there is no async connection. Otherwise the list starts with the
        /// "-Seleziona-" placeholder, followed by the town names in alphabetical order.
        /// </summary>
        public async Task<IList<string>> GetComuniListAsync()
        {
            if (_asyncConnection == null) return null;
            List<string> comuni = new List<string>();
            comuni.Add("-Seleziona-");
            string lSql = getComuniListSql();
            var queryResults = await _asyncConnection.QueryAsync<genericDbString>(lSql);
            foreach (genericDbString comune in queryResults)
            {
                comuni.Add(comune.valueStr);
            }
            return comuni;
        }

        /// <summary>
        /// This is the synchronous twin of GetComuniListAsync and keeps the same placeholder-first
        /// layout.
        /// </summary>
        public IList<string> GetComuniList()
        {
            if (_currentConnection == null) return null;
            List<string> comuni = new List<string>();
            comuni.Add("-Seleziona-");
            string lSql = getComuniListSql();
            var queryResults = _currentConnection.Query<genericDbString>(lSql);
            foreach (genericDbString comune in queryResults)
            {
                comuni.Add(comune.valueStr);
            }
            return comuni;
        }

        /// <summary>
        /// Turns the zone rows of one town into selectable zones, each with its sub-zones. The
        /// "-Seleziona-" placeholder returns null. Rows with an empty ZONA are skipped.
        /// </summary>
        public List<cZona> getZone(string comune)
        {
            if (_currentConnection == null) return null;
            if (comune == "-Seleziona-")
                return null;
            String lsql = getZoneSql(comune);

            List<cZona> lZones = new List<cZona>();
            var queryResults = _currentConnection.Query<cZona>(lsql);
            foreach (cZona lZona in queryResults)
            {
                if (!string.IsNullOrEmpty(lZona.ZONA))
                {
                    cZona lZonaAdd = null;
                    // Rows with the same zone are merged into one entry. An existing entry is
                    // found by comparing it with the trimmed incoming name.
                    foreach(cZona lzaTmp in lZones)
                    {
                        if (lzaTmp.ZONA == lZona.ZONA.Trim())
                        {
                            lZonaAdd = lzaTmp;
                            break;
                        }
                    }

                    if (lZonaAdd == null)
                    {
                        lZonaAdd = new cZona();
                        lZonaAdd.ZONA = lZona.ZONA;
                        lZones.Add(lZonaAdd);
                    }

                    if (!String.IsNullOrEmpty(lZona.ZONA2))
                    {
                        // Each row with a zona2 appends ";RIFIUTO=ZONA2". Example: rows (Nord, A1,
                        // Carta) and (Nord, B2, Vetro) give ";Carta=A1;Vetro=B2", which is the
                        // aZona2 format the query builders expect.
                        lZonaAdd.subZoneString += ";" + lZona.RIFIUTO.Trim() + "=" + lZona.ZONA2.Trim();

                        lZonaAdd.subZone = CreateSubZoneDictionary(lZonaAdd.subZone, lZona.RIFIUTO.Trim() + "=" + lZona.ZONA2.Trim());
                    }                                
                }

            }
            // One zone or none means the town is not split. The single entry, with its sub-zones
            // kept, or a new blank entry is renamed "Tutto il territorio" and no placeholder is
            // added.
            if (lZones.Count <= 1)
            {
                cZona lZonaUnica;
                if (lZones.Count == 0)
                {
                    lZonaUnica = new cZona();
                    lZones.Add(lZonaUnica);
                }
                else
                    lZonaUnica = lZones[0];
                lZonaUnica.ZONA = "Tutto il territorio";
            }
            else if (lZones.Count > 1)
            {
                // With several zones, "-Seleziona-" is put first so that the user has to choose
                // one.
                cZona lSeleziona = new cZona();
                lSeleziona.ZONA = "-Seleziona-";
                lZones.Insert(0, lSeleziona);
            }
            return lZones;
        }

        /// <summary>
        /// Parses "rifiuto=a,b;rifiuto2=c" into keys mapped to lists, and adds them to the
        /// dictionary passed in when there is one. Example: "Carta=A1,A2" gives {"Carta":
        /// ["A1","A2"]}. A repeated key, or a pair with no value after '=', throws. The exception
        /// is swallowed, so the remaining pairs are dropped and the dictionary is returned as
        /// filled so far.
        /// </summary>
        public Dictionary<string, List<string>> CreateSubZoneDictionary(Dictionary<string, List<string>> list, string subZona)
        {
            Dictionary<string, List<string>> lstRet;
            if (list == null)
                lstRet = new Dictionary<string, List<string>>();
            else
                lstRet = list;
            try
            {
                foreach (string lO in subZona.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {

                    string[] lArrSubZone = lO.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] lArrListSubZone = lArrSubZone[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    lstRet.Add(lArrSubZone[0], new List<string>(lArrListSubZone));
                }
            }
            catch
            {

            }

            return lstRet;
        }

        /// <summary>
        /// sqlite-net fills each cUfficio through its property setters, so the orari setter builds
        /// lstOrari while the rows are being mapped.
        /// </summary>
        public List<cUfficio> getUffici()
        {
            if (_currentConnection == null) return null;
            string lSql = getUfficiSql();
            var queryResults = _currentConnection.Query<cUfficio>(lSql);
            return queryResults;
        }


        public List<cNotizia> getNotizie(Boolean aLastNews = false)
        {
            if (_currentConnection == null) return null;
            string lSql = getNotizieSql(aLastNews);
            var queryResults = _currentConnection.Query<cNotizia>(lSql);
            return queryResults;
        }

        /// <summary>
        /// Any exception from the insert is written to the console and not rethrown.
        /// </summary>
        public cNotizia setNotizia(cNotizia aNotizia)
        {
            try
            {
                string lSql = setNotiziaSql(aNotizia);
                _currentConnection.Execute(lSql, aNotizia.titolo, aNotizia.testo, aNotizia.dataNotizia, aNotizia.dataCreazione);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return null;
        }

        public List<cGeoLocation> getGeoLocations(string aType, string aComune, string aZona)
        {
            if (_currentConnection == null) return null;
            // "tutto il territorio" becomes "NESSUNA ZONA", so the zone pattern looks for that
            // name or for a blank zone.
            if (aZona.ToLower() == "tutto il territorio")
                aZona = "NESSUNA ZONA";
            string lSql = getGeoLocationsSql(aType, aComune, aZona);
            var queryResults = _currentConnection.Query<cGeoLocation>(lSql);
            foreach(cGeoLocation lGeo in queryResults)
            {
                lGeo.orarioCorrente = "";
                try
                {
                    // Only summer hours set: they always apply. Only winter hours set:
                    // orarioCorrente stays empty. Both set: the summer hours apply from the summer
                    // start's month and day up to the day before the winter start, comparing month
                    // and day only. Example: summer start month 4 day 1 and winter start month 10
                    // day 15. A day in month 6 gets summer hours, and day 20 of month 10 gets
                    // winter hours. The window assumes that summer starts earlier in the year than
                    // winter.
                    if (!string.IsNullOrEmpty(lGeo.orarioEstivo))
                    {
                        if (string.IsNullOrEmpty(lGeo.orarioInvernale))
                            lGeo.orarioCorrente = lGeo.orarioEstivo;
                        else
                        {
                            DateTime lInizioEst = Convert.ToDateTime(lGeo.dataInizioEst);
                            DateTime lInizioInv = Convert.ToDateTime(lGeo.dataInizioInv);
                            if ((DateTime.Today.Month == lInizioEst.Month && DateTime.Today.Day >= lInizioEst.Day) || (DateTime.Today.Month > lInizioEst.Month))
                                if ((DateTime.Today.Month < lInizioInv.Month) || (DateTime.Today.Month == lInizioInv.Month && DateTime.Today.Day < lInizioInv.Day))
                                    lGeo.orarioCorrente = lGeo.orarioEstivo;
                                else
                                    lGeo.orarioCorrente = lGeo.orarioInvernale;
                            else
                                lGeo.orarioCorrente = lGeo.orarioInvernale;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Errore geolocations: " + e.Message);
                }

                // "; " is replaced before ";" so that the space after each separator does not
                // begin the next line.
                lGeo.orarioCorrente = lGeo.orarioCorrente.Replace("; ", Environment.NewLine);
                lGeo.orarioCorrente = lGeo.orarioCorrente.Replace(";", Environment.NewLine);
            }
            return queryResults;
        }

        public List<cCalendario> getCalendario(string aUtenza, string aRifiuto, string aComune, string aZona, string aZona2, DateTime aDateFrom, DateTime aDateTo)
        {
            if (_currentConnection == null) return null;
            // This rewrite is what makes getCalendarioSql take its no-zone branch. aZona must not
            // be null.
            if (aZona.ToLower() == "tutto il territorio")
                aZona = "NESSUNA ZONA";
            string lSql = getCalendarioSql(aUtenza, aRifiuto, aComune, aZona, aZona2, aDateFrom, aDateTo);
            var queryResults = _currentConnection.Query<cCalendario>(lSql);
            return queryResults;
        }

        /// <summary>
        /// Collapses the disposal rows into one cModalita per trimmed RIFIUTO. The first row seen
        /// for a waste is kept. Later rows add their method text to it and are then removed. Any
        /// exception returns null.
        /// </summary>
        public List<cModalita> getModalita(string aUtenza, List<string> aRifiuto, string aComune, string aZona, string aZona2)
        {
            try
            {
                if (_currentConnection == null) return null;
                if (aZona.ToLower() == "tutto il territorio")
                    aZona = "NESSUNA ZONA";
                string lSql = getModalitaSql(aUtenza, aRifiuto, aComune, aZona, aZona2);
                var queryResultsInt = _currentConnection.Query<cModalita>(lSql);

                List<cModalita> lDaRimuovere = new List<cModalita>();
                Dictionary<string, cModalita> lAddedTipo = new Dictionary<string, cModalita>();
                foreach (cModalita lObj in queryResultsInt)
                {
                    if (!lAddedTipo.ContainsKey(lObj.RIFIUTO.Trim()))
                    {
                        lObj.MODALITA_CONFERIMENTO = new List<string>();
                        // The text "al centro di raccolta" sets CENTRO_DI_RACCOLTA and is not
                        // added to the list. Example: Carta "Porta a porta" followed by Carta "al
                        // centro di raccolta" gives one Carta with ["Porta a porta"] and the flag
                        // set.
                        if (lObj.MODALITA_CONFERIMENTO_DB.ToLower().Trim() == "al centro di raccolta")
                            lObj.CENTRO_DI_RACCOLTA = true;
                        else
                            lObj.MODALITA_CONFERIMENTO.Add(lObj.MODALITA_CONFERIMENTO_DB);
                        lAddedTipo.Add(lObj.RIFIUTO.Trim(), lObj);
                    }
                    else
                    {
                        cModalita lCurObj = lAddedTipo[lObj.RIFIUTO.Trim()];
                        if (lObj.MODALITA_CONFERIMENTO_DB.ToLower().Trim() == "al centro di raccolta")
                            lCurObj.CENTRO_DI_RACCOLTA = true;
                        else
                            lCurObj.MODALITA_CONFERIMENTO.Add(lObj.MODALITA_CONFERIMENTO_DB.Trim());
                        lDaRimuovere.Add(lObj);
                    }
                }

                // A waste whose only method is the collection centre gets the default sentence, so
                // its list is never empty. This loop also visits rows that are about to be
                // removed, which does no harm.
                foreach (cModalita lObj in queryResultsInt)
                {
                    if (lObj.CENTRO_DI_RACCOLTA && lObj.MODALITA_CONFERIMENTO.Count == 0)
                        lObj.MODALITA_CONFERIMENTO.Add("Conferimento al Centro di Raccolta.");
                }

                foreach (cModalita lObj in lDaRimuovere)
                {
                    queryResultsInt.Remove(lObj);
                }

                return queryResultsInt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first matching row's rifiuti_interessati split on ','. The pieces are left
        /// untrimmed, and callers trim them. Returns null with no connection or no matching row.
        /// </summary>
        private string[] getRifiutiApplicabili(string aRifiuto, string aComune, string aZona)
        {
            if (_currentConnection == null) return null;
            if (aZona.ToLower() == "tutto il territorio")
                aZona = "NESSUNA ZONA";
            string[] lArrRifiuti = null;
            string lSql = getRifiutiApplicabiliSql(aRifiuto, aComune, aZona);
            var queryResultsInt = _currentConnection.Query<genericDbString>(lSql, aRifiuto.ToLower(), aComune.ToLower(), aZona.ToLower());
            genericDbString lO = queryResultsInt.FirstOrDefault();
            if (lO != null)
                lArrRifiuti = lO.valueStr.Split(',');

            return lArrRifiuti;
        }

        public List<cCalendario> getRitiroRifiuti(string aUtenza, string aComune, string aZona, string aZona2, DateTime aData)
        {
            if (_currentConnection == null) return null;
            if (aZona.ToLower() == "tutto il territorio")
                aZona = "NESSUNA ZONA";
            string lSql = getRitiroRifiutiSql(aUtenza, aComune, aZona, aZona2, aData);
            var queryResultsInt = _currentConnection.Query<cCalendario>(lSql);
            return queryResultsInt;
        }

        /// <summary>
        /// Re-filters the SQL hits in memory and ranks them. Titles with a word-start match come
        /// first, and keyword matches follow. Hits that match neither are dropped.
        /// </summary>
        public List<cProducts> getRifiuti(string aSearchText, string aComune)
        {
            if (_currentConnection == null) return null;
            String lSql = getRifiutiSql(aSearchText, aComune);

            List<cProducts> lRifiuti = _currentConnection.Query<cProducts>(lSql);

            List<cProducts> retRifiuti = new List<cProducts>();
            int lNumFullWord = 0;

            foreach (cProducts lRobj in lRifiuti)
            {
                // An existing location text gets the location name appended. Without a text, a
                // default phrase is built from the name alone.
                if (!String.IsNullOrEmpty(lRobj.location1_text))
                    lRobj.location1_text = lRobj.location1_text + " " + lRobj.loc1_name;
                else if (!String.IsNullOrEmpty(lRobj.loc1_name))
                    lRobj.location1_text = "Da smaltire come " + lRobj.loc1_name;
                if (!String.IsNullOrEmpty(lRobj.location2_text))
                    lRobj.location2_text = lRobj.location2_text + " " + lRobj.loc2_name;
                else if (!String.IsNullOrEmpty(lRobj.loc2_name))
                    lRobj.location2_text = "Da smaltire come " + lRobj.loc2_name;
                // A null search text throws here. The list is otherwise kept in title order, and
                // full-word title matches are moved to the front, in their title order.
                aSearchText = aSearchText.ToLower();
                bool lTrovato = false;
                bool lFullWord = false;
                if (aSearchText == "")
                {
                    lRobj.tableDescr = lRobj.title;
                    lTrovato = true;
                }
                else
                {
                    string lKeywordsT = "";
                    // A single-word search must be the prefix of a word in the title. Example:
                    // "car" matches "Carta da pacchi" but not "Scarpe", even though SQL matched
                    // "Scarpe" as a substring. A search with spaces only needs to be a substring
                    // of the title.
                    if (aSearchText.IndexOf(' ') == -1)
                    {
                        string[] lArrTitle = lRobj.title.Split(' ');
                        foreach(string lTitleT in lArrTitle)
                        {
                            if ((lTitleT.Length >= aSearchText.Length) && (lTitleT.ToLower().Substring(0, aSearchText.Length) == aSearchText))
                            {
                                lRobj.tableDescr = lRobj.title;
                                lTrovato = true;
                                lFullWord = true;
                                break;
                            }
                        }
                    }
                    else if (lRobj.title.ToLower().IndexOf(aSearchText.Trim().ToLower()) != -1)
                    {
                        lRobj.tableDescr = lRobj.title;
                        lTrovato = true;
                        lFullWord = true;
                    }
                    // With no title match, the comma-separated keywords are tried with the same
                    // rule, then keywords_singular. The first match is shown as "keyword [title]".
                    if (!lTrovato)
                    {
                        string[] lArrKeywords = lRobj.keywords.Split(',');
                        foreach (string lKeywordsTs in lArrKeywords)
                        {
                            if (aSearchText.IndexOf(' ') == -1)
                            {
                                string[] lArrKeywordsT = lKeywordsTs.Split(' ');
                                foreach (string lArrKeyT in lArrKeywordsT)
                                {
                                    if ((lArrKeyT.Length >= aSearchText.Length) && (lArrKeyT.ToLower().Substring(0, aSearchText.Length) == aSearchText))
                                    {
                                        lKeywordsT = lKeywordsTs;
                                        break;
                                    }
                                }
                            }
                            else if (lKeywordsTs.ToLower().IndexOf(aSearchText.Trim().ToLower()) != -1)
                            {
                                lKeywordsT = lKeywordsTs;
                                break;
                            }
                        }
                        if (lKeywordsT == "")
                        {
                            string[] lArrKeywordsSingular = lRobj.keywords_singular.Split(',');

                            foreach (string lKeywordsSTs in lArrKeywordsSingular)
                            {
                                if (aSearchText.IndexOf(' ') == -1)
                                {
                                    string[] lArrKeySE = lKeywordsSTs.Split(' ');
                                    foreach (string lKeySE in lArrKeySE)
                                    {
                                        if ((lKeySE.Length >= aSearchText.Length) && (lKeySE.ToLower().Substring(0, aSearchText.Length) == aSearchText))
                                        {
                                            lKeywordsT = lKeywordsSTs;
                                            break;
                                        }
                                    }
                                }
                                else if (lKeywordsSTs.ToLower().IndexOf(aSearchText.Trim().ToLower()) != -1)
                                {
                                    lKeywordsT = lKeywordsSTs;
                                    break;
                                }
                            }
                        }
                        if (lKeywordsT != "")
                        {
                            lTrovato = true;
                            lRobj.tableDescr = lKeywordsT + " [" + lRobj.title + "]";
                        }
                    }
                }

                if (lTrovato)
                {
                    lRobj.tableDescr = lRobj.tableDescr[0].ToString().ToUpper() + lRobj.tableDescr.Substring(1); // upper first letter
                    if (lFullWord)
                    {
                        // Title matches are inserted at lNumFullWord, so they stay in the SQL
                        // title order ahead of all keyword matches.
                        retRifiuti.Insert(lNumFullWord++, lRobj);
                    }
                    else
                    {
                        retRifiuti.Add(lRobj);
                    }
                }
            }
            return retRifiuti;
        }

        /// <summary>
        /// Checks that the user's town and zone still exist. It first reads any ZONE_COMUNI row
        /// whose COMUNE equals the user's comune exactly. If the town is missing or flagged
        /// ELIMINATO, and also if the narrowed lookup finds nothing, the user is deleted through
        /// the view model and false is returned. The message is set only for ELIMINATO.
        /// </summary>
        public bool checkComuneZona(cUtente aUtente, out String lMessageOut)
        {
            lMessageOut = "";

            String lWhereString = " COMUNE='" + aUtente.comune.Replace("'", "''") + "'";

            Zone_Comuni lZone_Comuni = getTableRecord<Zone_Comuni>(null, "ZONE_COMUNI", lWhereString, null);
            if (lZone_Comuni != null)
            {
                if (lZone_Comuni.ELIMINATO == 1)
                {
                    lMessageOut = "Nel Comune da Lei selezionato il servizio rifiuti non è più gestito da Welnofen spa";
                    lZone_Comuni = null;
                }
                else
                {
                    if (aUtente.zona != "")
                    {
                        // "tutto il territorio" or "nessuna zona" accept rows whose zone is one of
                        // those texts, null or blank. Any other zona must match exactly. A null
                        // zona produces ZONA=''.
                        if (!String.IsNullOrEmpty(aUtente.zona) && (aUtente.zona.ToLower() == "tutto il territorio" || aUtente.zona.ToLower() == "nessuna zona"))
                        {
                            lWhereString += " and ((LOWER(ZONA)='tutto il territorio') or (LOWER(ZONA)='nessuna zona') or (ZONA is null) or (ZONA ='')) ";
                        }
                        else
                            lWhereString += " and (ZONA='" + (aUtente.zona == null ? null : aUtente.zona.Replace("'", "''")) + "')";
                    }

                    if (aUtente.zona2 != "")
                    {
                        // zona2 has the form "rifiuto=value". Only the part after '=' is matched
                        // as a substring of ZONA2.
                        string[] lZona2Str = aUtente.zona2.Split('=');
                        lWhereString += " and (ZONA2 like '%" + lZona2Str[1].Replace("'", "''") + "%')";
                    }
                    lZone_Comuni = getTableRecord<Zone_Comuni>(null, "ZONE_COMUNI", lWhereString, null);
                }
            }

            if (lZone_Comuni == null)
                cWelnofenViewModel.Instance.delUtente(aUtente.id);

            return (lZone_Comuni != null);

        }
    }



    /// <summary>
    /// Holds one office row from the uffici table. The nome, comune and indirizzo setters ignore
    /// null, so those strings start empty and never become null.
    /// </summary>
    public class cUfficio
    {
        private int _id = -1;
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private String _nome = "";
        public String nome
        {
            get
            {
                return _nome;
            }
            set
            {
                if (value != null)
                    _nome = value;
            }
        }
        

        private String _comune = "";
        public String comune
        {
            get
            {
                return _comune;
            }
            set
            {
                if (value != null)
                    _comune= value;
            }
        }

        private String _indirizzo = "";
        public String indirizzo
        {
            get
            {
                return _indirizzo;
            }
            set
            {
                if (value != null)
                    _indirizzo = value;
            }
        }

        private double _latitude;
        public double latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
            }
        }

        private double _longitude;
        public double longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
            }
        }

        /// <summary>
        /// Assigning orari rebuilds lstOrari. Each ';' item of the form "label:a,b" becomes {label:
        /// ["a","b"]}, and an item without ':' becomes {item: [""]}. Example: "Lun:8-12,14-18;Sab
        /// chiuso" gives two dictionaries. Null or empty text leaves the list empty.
        /// </summary>
        private String _orari;

        public String orari
        {
            get
            {
                return _orari;
            }
            set
            {
                _orari = value;
                if (lstOrari != null)
                    lstOrari.Clear();
                if (_orari != null && _orari != "")
                    foreach (String lStr in _orari.Split(';'))
                    {
                        if (lStr.Contains(":"))
                        {
                            Dictionary<String, String[]> lDict = new Dictionary<String, String[]>();
                            lDict[lStr.Split(':')[0]] = lStr.Split(':')[1].Split(',');
                            lstOrari.Add(lDict);
                        }
                        else
                        {
                            Dictionary<String, String[]> lDict = new Dictionary<String, String[]>();
                            lDict[lStr] = new String[] { "" };
                            lstOrari.Add(lDict);
                        }
                    }
            }
        }
        /// <summary>
        /// Each entry is a dictionary with a single key, so the day order from orari is kept.
        /// </summary>
        public List<Dictionary<String, String[]>> lstOrari { set; get; }

        /// <summary>
        /// The list is created here so that the orari setter, which runs during mapping after
        /// construction, can add to it.
        /// </summary>
        public cUfficio()
        {
            lstOrari = new List<Dictionary<String, String[]>>();
        }
    }
}
