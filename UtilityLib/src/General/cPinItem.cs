/*
 * Carries a pin's texts, coordinates, image and colour strings and group. GeoHelper reads Latitude
 * and Longitude, and ItemSource can hold any attached object.
 */
namespace UtilityLib.General
{
    public class cPinItem
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string LongDescription { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string PinImage { get; set; }
        public string InfoButtonImage { get; set; }
        public string BackColor { get; set; }
        public string ForeColor { get; set; }
        public string ItemGroup { get; set; }
        public object ItemSource { get; set; }
    }
}
