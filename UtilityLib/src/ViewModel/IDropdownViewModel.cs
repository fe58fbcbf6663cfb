/*
 * Dropdown contract: fills from a list of cListPanelItem, sets or reads the current value, and
 * styles text and list colours, alignment, enabled state and Visibility.
 */
using System.Collections.Generic;
using UtilityLib.General;

namespace UtilityLib.ViewModel
{
    /// <summary>
    /// Callback type that receives the chosen item's ID string; it is registered through
    /// SetItemSelectedCallbackAction.
    /// </summary>
    public delegate void dropDownItemSelected(string aID);
    public interface IDropDownViewModel
    {
        void SetDataset(List<cListPanelItem> iDataset);
        void SetItemSelectedCallbackAction(dropDownItemSelected iSelectedCallback);
        void SetValue(string iValue);
        string GetValue();
        void SetTextColor(string iColor);
        void SetTextBackgroundColor(string iColor);
        void SetDropDownTextColor(string iColor);
        void SetDropDownBackgroundColor(string iColor);
        void SetTextAlignment(Alignment iAlignment);
        void SetEnabled(bool iEnabled);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
