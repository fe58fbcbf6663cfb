/*
 * Platform-neutral button contract: text, text colour as a string, font file and size, style
 * switches, hex background colour, Visibility, enabled state and a click Action.
 */
using System;

namespace UtilityLib.ViewModel
{
    public interface IButtonViewModel
    {
        bool Enabled { get; set; }
        void SetText(string iText);
        string GetText();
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
        void CustomClick(Action iAction);
    }
}
