/*
 * Platform-neutral checkbox contract: text, checked state with a change Action, text colour as a
 * string, font file and size, style switches, hex background colour and Visibility.
 */
using System;

namespace UtilityLib.ViewModel
{
    public interface ICheckBoxViewModel
    {
        void SetText(string iText);
        string GetText();
        void SetChecked(bool iChecked);
        bool GetChecked();
        void SetTextColor(string iColor);
        void SetFontType(string iFontParthAndName);
        void SetFontSize(float iTextSize);
        void bold();
        void boldItalic();
        void Italic();
        void normal();
        void CheckedChange(Action iAction);
        void SetBackgroundColor(string hexString);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
