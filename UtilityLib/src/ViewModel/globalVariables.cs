/*
 * Alignment and Visibility enums used by the view-model interface members.
 */
namespace UtilityLib.ViewModel
{
    public enum Alignment
    {
        Left, Right, Center
    }
    public enum Visibility
    {
        Gone,
        Invisible,
        Visible
    }
}
