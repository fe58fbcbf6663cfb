/*
 * Holds one user profile: an id, an email, a comune name and id, utenza, nome, two zone values, a
 * zone description, a profile name and two int values. String setters ignore null and keep the
 * previous value. Their fields start empty, so the string getters never read as null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BaseLib.Database
{
    public class cUtente
    {
        public int id { 
            set => _id = value;
            get => _id; }

        public String email { 
            set => _email = (value != null) ? value : _email;
            get => _email; }

        public String comune { 
            set => _comune = (value != null) ? value : _comune;
            get => _comune; }

        public String idcomune { 
            set => _idcomune = (value != null) ? value : _idcomune;
            get => _idcomune; }

        public String utenza { 
            set => _utenza = (value != null) ? value : _utenza;
            get => _utenza; }

        public String nome { 
            set => _nome = (value != null) ? value : _nome;
            get => _nome; }

        public String zona { 
            set => _zona = (value != null) ? value : _zona;
            get => _zona; }

        public String zona2 { 
            set => _zona2 = (value != null) ? value : _zona2;
            get => _zona2; }

        // string describing all zones which this user can be identified
        public String zoneDescr { 
            set => _zoneDescr = (value != null) ? value : _zoneDescr;
            get => _zoneDescr; }

        public String nomeProfilo { 
            set => _nomeProfilo = (value != null) ? value : _nomeProfilo;
            get => _nomeProfilo; }

        /// <summary>
        /// The int setters take any value with no range check, and both fields start at 0.
        /// </summary>
        public int privacy { 
            set => _privacy = value;
            get => _privacy; }

        public int marketing { 
            set => _marketing = value;
            get => _marketing; }
        
        /// <summary>
        /// Starts at -1, so -1 means no id has been set yet or -1 was assigned; the setter accepts
        /// any int.
        /// </summary>
        private int _id = -1;
        private String _email = "";
        private String _comune = "";
        private String _idcomune = "";
        private String _utenza = "";
        private String _nome = "";
        private String _zona = "";
        private String _zona2 = "";
        private String _zoneDescr = "";
        private String _nomeProfilo = "";
        private int _privacy = 0;
        private int _marketing = 0;
    }
}
