/*
 * Shows a wait panel with a message, hides it, and reports IsActive.
 */
namespace UtilityLib.General
{
    public interface IWaitPanel
    {
        void Show(string message);
        void Hide();
        bool IsActive { get; }
    }
}
