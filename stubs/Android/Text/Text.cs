// Stand-in for the Android platform (Android.Text): not the real SDK; see README.
using System;

namespace Android.Text
{
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after) { }
    }
}
