/*
 * Holds a name and a type as strings. Both start as "" and each setter ignores null and keeps the
 * previous value, so the getters never return null.
 */
using SQLite;

namespace UtilityLib.Database
{
    public class cFieldDef
    {
        private string _name = "";
        private string _type = "";

        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (value != null)
                {
                    this._name = value;
                }
            }
        }
        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                if (value != null)
                {
                    this._type = value;
                }
            }
        }
    }
}
