/*
 * A data holder with two public image fields plus Title, Code and Selected.
 */
namespace UtilityLib.General
{
    public class cPinGroupItem
    {
        public string imgButton;
        public string imgButtonSelected;

        public string Title { get; set; }
        public string Code { get; set; }
        public bool Selected { get; set; }
    }
}
