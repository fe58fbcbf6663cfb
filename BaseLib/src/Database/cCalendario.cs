/*
 * Holds one collection calendar entry as string properties plus a bool flag. Each string setter
 * ignores null and keeps the previous value. Every string backing field starts as an empty string,
 * so those getters never return null. Copying from a partly filled source that passes null
 * therefore leaves the earlier values untouched rather than clearing them.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BaseLib.Database
{
    public class cCalendario
    {       
        public String NOME_CALENDARIO { 
            set => _NOME_CALENDARIO = (value != null) ? value : _NOME_CALENDARIO;
            get => _NOME_CALENDARIO; }

        public String DATA_RACCOLTA { 
            set => _DATA_RACCOLTA = (value != null) ? value : _DATA_RACCOLTA;
            get => _DATA_RACCOLTA; }

        public String COMUNE { 
            set => _COMUNE = (value != null) ? value : _COMUNE;
            get => _COMUNE; }

        public String RIFIUTO { 
            set => _RIFIUTO = (value != null) ? value : _RIFIUTO;
            get => _RIFIUTO; }

        public String UTENZA { 
            set => _UTENZA = (value != null) ? value : _UTENZA;
            get => _UTENZA; }

        public String ZONA { 
            set => _ZONA = (value != null) ? value : _ZONA;
            get => _ZONA; }

        public String NOTE_RACCOLTA { 
            set => _NOTE_RACCOLTA = (value != null) ? value : _NOTE_RACCOLTA;
            get => _NOTE_RACCOLTA; }

        public String coloreRiga { 
            set => _coloreRiga = (value != null) ? value : _coloreRiga;
            get => _coloreRiga; }

        public String coloreRifiuto { 
            set => _coloreRifiuto = (value != null) ? value : _coloreRifiuto;
            get => _coloreRifiuto; }

        /// <summary>
        /// Unlike the string properties, this bool setter takes any value, and its field defaults
        /// to false.
        /// </summary>
        public bool prossimoRitiro { 
            set => _prossimoRitiro = value;
            get => _prossimoRitiro; }

        /// <summary>
        /// Empty-string defaults let a fresh instance read as empty text rather than null before
        /// any setter runs.
        /// </summary>
        private String _NOME_CALENDARIO = "";
        private String _DATA_RACCOLTA = "";
        private String _COMUNE = "";
        private String _RIFIUTO = "";
        private String _UTENZA = "";
        private String _ZONA = "";
        private String _NOTE_RACCOLTA = "";
        
        private String _coloreRiga = "";
        private String _coloreRifiuto = "";

        private bool _prossimoRitiro;
    }
}
