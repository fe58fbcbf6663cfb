/*
 * Web view contract: HTML content, hex background colour and Visibility.
 */
namespace UtilityLib.ViewModel
{
    public interface IWebViewModel
    {
        void SetHtml(string iHtml);
        void SetBackgroundColor(string hexString);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
