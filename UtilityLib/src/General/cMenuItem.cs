/*
 * Two plain data holders. cListPanelItem formats as its DESCR value, which is null when unset.
 */
namespace UtilityLib.General
{
    public class cMenuItem
    {
        public string Code { get; set; }
        public string Descrizione { get; set; }
    }
    public class cListPanelItem
    {
        public string ID { get; set; }
        public string DESCR { get; set; }
        public override string ToString()
        {
            return DESCR;
        }
    }
}
