/*
 * Platform-neutral text box contract: text, a confirm Action, text colour as a string, font file
 * and size, style switches, hex background colour and Visibility.
 */
using System;

namespace UtilityLib.ViewModel
{
    public interface ITextBoxViewModel
    {
        void SetText(string iText);
        string GetText();
        void SetConfirmAction(Action aConfirmAction);
        void SetTextColor(string iColor);
        void SetFontType(string iFontParthAndName);
        void SetFontSize(float iTExtSize);
        void bold();
        void boldItalic();
        void Italic();
        void normal();
        void SetBackgroundColor(string hexString);
        void SetVisibility(Visibility viewStatus);
        Visibility GetVisibility();
    }
}
