/*
 * Toast, plain and confirmation messages. Each optional Action parameter defaults to null, and
 * confirmation takes caller-chosen button labels.
 */
using System;
namespace UtilityLib.General
{
    public interface IShowMessage
    {
        void ShowToastMessage(string message, Action aAction = null);
        void ShowMessage(string title, string message, Action action = null);
        void ShowConfirmMessage(string title, string message, string okLabel, string cancelLabel, Action action = null);
    }
}
