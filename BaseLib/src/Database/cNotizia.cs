/*
 * Holds one news item: an id, a title, a text and two dates kept as strings. String setters ignore
 * null and keep the prior value, and their backing fields start empty.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BaseLib.Database
{
    public class cNotizia
    {
        public int id
        {
            set => _id = value;
            get => _id;
        }

        public String titolo { 
            set => _titolo = (value != null) ? value : _titolo;
            get => _titolo; }

        public String testo { 
            set => _testo = (value != null) ? value : _testo;
            get => _testo; }

        public String dataNotizia { 
            set => _dataNotizia = (value != null) ? value : _dataNotizia;
            get => _dataNotizia; }

        public String dataCreazione { 
            set => _dataCreazione = (value != null) ? value : _dataCreazione;
            get => _dataCreazione; }
        
        /// <summary>
        /// Starts at -1; the id setter accepts any int, including -1, so -1 alone does not prove
        /// the item is new.
        /// </summary>
        private int _id = -1;
        private String _titolo = "";
        private String _testo = "";
        private String _dataNotizia = "";
        private String _dataCreazione = "";
    }
}
