/*
 * Holds a zone record: two zone strings and a waste type, each guarded against null, plus a
 * sub-zone map and its string form.
 */
using System;
using System.Collections.Generic;

namespace BaseLib.Database
{
    public class cZona
    {       
        public String ZONA { 
            set => _ZONA = (value != null) ? value : _ZONA;
            get => _ZONA; }

        public String ZONA2 { 
            set => _ZONA2 = (value != null) ? value : _ZONA2;
            get => _ZONA2; }

        public String RIFIUTO { 
            set => _RIFIUTO = (value != null) ? value : _RIFIUTO;
            get => _RIFIUTO; }

        /// <summary>
        /// Both public fields have no initializer and read null until assigned. Nothing here keeps
        /// the dictionary and the string in step.
        /// </summary>
        public Dictionary<String, List<String>> subZone;
        public String subZoneString;

        private String _ZONA = "";
        private String _ZONA2 = "";
        private String _RIFIUTO = "";
    }
}
