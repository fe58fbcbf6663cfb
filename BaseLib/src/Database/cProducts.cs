/*
 * Holds one product entry: title, subtitle, image, comuni, two pairs of location text and ids,
 * keywords, two location names with images, and a table description. Every setter ignores null and
 * keeps the prior value, and every backing field starts empty. Only subtitle reformats its input
 * on assignment, so its getter returns a normalised string rather than exactly what was set.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BaseLib.Database
{
    public class cProducts
    {
        public String title { 
            set => _title = (value != null) ? value : _title;
            get => _title; }

        public String subtitle { 
            // Null is dropped. A non-empty value gets its first character upper-cased, and a full
            // stop is added if the trimmed text lacks one. Every non-null value then gets a
            // trailing newline. Example: "plastica " becomes "Plastica." plus a newline, and ""
            // becomes just a newline.
            set {
                if (value != null)
                {
                    _subtitle = value;
                    if (_subtitle != "")
                    {
                        // ToUpper() upper-cases the whole string but only its first character is
                        // kept. A leading space stays a space, because trimming happens
                        // afterwards, so " abc" becomes "abc." without a capital.
                        _subtitle = _subtitle.ToUpper()[0] + _subtitle.Substring(1);
                        // Trimming applies only when a full stop is added. A value already ending
                        // in a full stop keeps its surrounding whitespace: " abc. " stays " abc. "
                        // before the newline.
                        if (!_subtitle.Trim().EndsWith(".", StringComparison.Ordinal))
                            _subtitle = _subtitle.Trim() + ".";
                    }
                    // Appended even for an empty value and on every assignment. Setting the
                    // getter's own output back, such as "Abc." plus a newline, passes the
                    // full-stop check unchanged and ends with two newlines.
                    _subtitle += "\n";
                }
                }
            get => _subtitle; }

        public String image { 
            set => _image = (value != null) ? value : _image;
            get => _image; }

        public String comuni { 
            set => _comuni = (value != null) ? value : _comuni;
            get => _comuni; }

        public String location_text { 
            set => _location_text = (value != null) ? value : _location_text;
            get => _location_text; }

        public String location1_text { 
            set => _location1_text = (value != null) ? value : _location1_text;
            get => _location1_text; }

        public String location1_ids { 
            set => _location1_ids = (value != null) ? value : _location1_ids;
            get => _location1_ids; }

        public String location2_text { 
            set => _location2_text = (value != null) ? value : _location2_text;
            get => _location2_text; }

        public String location2_ids { 
            set => _location2_ids = (value != null) ? value : _location2_ids;
            get => _location2_ids; }

        public String keywords { 
            set => _keywords = (value != null) ? value : _keywords;
            get => _keywords; }

        public String keywords_singular { 
            set => _keywords_singular = (value != null) ? value : _keywords_singular;
            get => _keywords_singular; }

        public String loc1_name { 
            set => _loc1_name = (value != null) ? value : _loc1_name;
            get => _loc1_name; }

        public String loc1_image { 
            set => _loc1_image = (value != null) ? value : _loc1_image;
            get => _loc1_image; }

        public String loc2_name { 
            set => _loc2_name = (value != null) ? value : _loc2_name;
            get => _loc2_name; }

        public String loc2_image { 
            set => _loc2_image = (value != null) ? value : _loc2_image;
            get => _loc2_image; }

        public String tableDescr { 
            set => _tableDescr = (value != null) ? value : _tableDescr;
            get => _tableDescr; }
        
        private String _title = "";
        private String _subtitle = "";
        private String _image = "";
        private String _comuni = "";
        private String _location_text = "";
        private String _location1_text = "";
        private String _location1_ids = "";
        private String _location2_text = "";
        private String _location2_ids = "";
        private String _keywords = "";
        private String _keywords_singular = "";
        private String _loc1_name = "";
        private String _loc1_image = "";
        private String _loc2_name = "";
        private String _loc2_image = "";

        // field that manages the table and the description to be set on home page
        private String _tableDescr = "";
    }
}
