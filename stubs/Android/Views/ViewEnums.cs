// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Left = 3, Right = 5, CenterHorizontal = 1, Center = 17
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 2, AdjustPan = 32
    }

    public enum WindowFeatures { NoTitle = 1 }

    public enum Keycode { Enter = 66 }

    public enum KeyEventActions { Up = 1 }
}

namespace Android.Views
{
    public enum DescendantFocusability { BeforeDescendants = 131072, BlockDescendants = 393216 }
}
