// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16,
        Center = 17, Start = 8388611, End = 8388613, FillHorizontal = 7, FillVertical = 112, Fill = 119
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4,
        StateAlwaysVisible = 5, AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48
    }

    public enum WindowFeatures { OptionsPanel = 0, NoTitle = 1, Progress = 2, LeftIcon = 3, RightIcon = 4, IndeterminateProgress = 5, ContextMenu = 6, CustomTitle = 7, ActionBar = 8, ActionBarOverlay = 9 }

    public enum Keycode { Unknown = 0, Enter = 66 }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }
}

namespace Android.Views
{
    public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }
}
