/*
 * Holds one delivery-method record for a comune, waste type, utenza and zona, plus a bool for
 * CENTRO_DI_RACCOLTA. String setters keep the old value when given null, and their backing fields
 * start empty.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace BaseLib.Database
{
    public class cModalita
    {       
        public String COMUNE { 
            set => _COMUNE = (value != null) ? value : _COMUNE;
            get => _COMUNE; }

        public String RIFIUTO { 
            set => _RIFIUTO = (value != null) ? value : _RIFIUTO;
            get => _RIFIUTO; }

        public String MODALITA_CONFERIMENTO_DB { 
            set => _MODALITA_CONFERIMENTO_DB = (value != null) ? value : _MODALITA_CONFERIMENTO_DB;
            get => _MODALITA_CONFERIMENTO_DB; }

        /// <summary>
        /// Public list field with no initializer, so it is null until assigned. It is stored apart
        /// from the string MODALITA_CONFERIMENTO_DB, and nothing here keeps the two in step.
        /// </summary>
        public List<String> MODALITA_CONFERIMENTO;

        public String UTENZA { 
            set => _UTENZA = (value != null) ? value : _UTENZA;
            get => _UTENZA; }

        public String ZONA { 
            set => _ZONA = (value != null) ? value : _ZONA;
            get => _ZONA; }

        public bool CENTRO_DI_RACCOLTA { 
            set => _CENTRO_DI_RACCOLTA = value;
            get => _CENTRO_DI_RACCOLTA; }

        private String _COMUNE = "";
        private String _RIFIUTO = "";       
        private String _MODALITA_CONFERIMENTO_DB = "";
        private String _UTENZA = "";
        private String _ZONA = "";
        /// <summary>
        /// Defaults to false until the setter is called.
        /// </summary>
        private bool _CENTRO_DI_RACCOLTA;
    }
}
