/*
 * Holds one map point: an id, texts, coordinates, a pin colour, and two sets of opening hours,
 * each with start and end dates. Most string setters drop null and keep the prior value. Their
 * backing fields start empty, so those getters return an empty string rather than null. Two string
 * members do not follow that rule and may read as null: convertiGpsToDecimal and the public field
 * orarioCorrente.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BaseLib.Database
{
    public class cGeoLocation
    {
        public int id { 
            set => _id = value;
            get => _id; }

        public String title { 
            set => _title = (value != null) ? value : _title;
            get => _title; }

        public String subtitle { 
            set => _subtitle = (value != null) ? value : _subtitle;
            get => _subtitle; }

        public double latitude { 
            set => _latitude = value;
            get => _latitude; }

        public double longitude { 
            set => _longitude = value;
            get => _longitude; }

        public String pincolor { 
            set => _pincolor = (value != null) ? value : _pincolor;
            get => _pincolor; }

        public String external_url { 
            set => _external_url = (value != null) ? value : _external_url;
            get => _external_url; }

        public String note { 
            set => _note = (value != null) ? value : _note;
            get => _note; }

        public String type { 
            set => _type = (value != null) ? value : _type;
            get => _type; }

        /// <summary>
        /// This setter has no null check, so assigning null does store null, unlike the other
        /// string properties.
        /// </summary>
        public String convertiGpsToDecimal { 
            set => _convertiGpsToDecimal = value;
            get => _convertiGpsToDecimal; }

        /// <summary>
        /// A public field, not a property, with no initializer or null guard, so it reads null
        /// until something assigns it.
        /// </summary>
        public String orarioCorrente;

        public String orarioInvernale { 
            set => _orarioInvernale = (value != null) ? value : _orarioInvernale;
            get => _orarioInvernale; }

        public String orarioEstivo { 
            set => _orarioEstivo = (value != null) ? value : _orarioEstivo;
            get => _orarioEstivo; }

        public String dataInizioEst { 
            set => _dataInizioEst = (value != null) ? value : _dataInizioEst;
            get => _dataInizioEst; }

        public String dataFineEst { 
            set => _dataFineEst = (value != null) ? value : _dataFineEst;
            get => _dataFineEst; }

        public String dataInizioInv { 
            set => _dataInizioInv = (value != null) ? value : _dataInizioInv;
            get => _dataInizioInv; }

        public String dataFineInv { 
            set => _dataFineInv = (value != null) ? value : _dataFineInv;
            get => _dataFineInv; }
        
        /// <summary>
        /// Starts at -1, so reading -1 means the setter was never called or was given -1; the
        /// setter accepts any int.
        /// </summary>
        private int _id = -1;
        private String _title = "";
        private String _subtitle = "";

        /// <summary>
        /// Coordinates default to 0.0 and their setters take any double, so unset coordinates
        /// cannot be told apart from a real point at 0,0.
        /// </summary>
        private double _latitude;
        private double _longitude;

        private String _pincolor = "";
        private String _external_url = "";
        private String _note = "";
        private String _type = "";        
        private String _convertiGpsToDecimal = "";
        private String _orarioInvernale = "";
        private String _orarioEstivo = "";
        
        private String _dataInizioEst = "";
        private String _dataFineEst = "";
        private String _dataInizioInv = "";
        private String _dataFineInv = "";
    }
}
