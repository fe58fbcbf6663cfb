/*
 * Carries six values with getters and setters: cid, name, type, notnull, dflt_type and pk. The int
 * properties store whatever is assigned. The string setters ignore null and keep the previous
 * value. Unlike cFieldDef, these string fields start unset, so name, type and dflt_type return
 * null until a non-null value is assigned.
 */
namespace UtilityLib.Database
{
    public class cTableInfo
    {
        private int _cid;
        private string _name;
        private string _type;
        private int _notnull;
        private string _dflt_type;
        private int _pk;

        public int cid { set { this._cid = value; } get { return this._cid; } }
        public string name
        {
            get { return this._name; }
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
            get { return this._type; }
            set
            {
                if (value != null)
                {
                    this._type = value;
                }
            }
        }
        public int notnull { set { this._notnull = value; } get { return this._notnull; } }
        public string dflt_type
        {
            get { return this._dflt_type; }
            set
            {
                if (value != null)
                {
                    this._dflt_type = value;
                }
            }
        }
        public int pk { set { this._pk = value; } get { return this._pk; } }
    }
}
