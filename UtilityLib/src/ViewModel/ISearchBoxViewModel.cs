/*
 * Search box contract: get and set text, separate search and editing Actions, background colour
 * and Visibility.
 */
using System;

namespace UtilityLib.ViewModel
{
    public interface ISearchBoxViewModel
    {
        void SetText(string iText);
        string GetText();
        void SetSearchAction(Action iSearchAction, Action iEditingAction);
        void SetBackgroundColor(string hexString);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
