// Stand-in for the Android platform (Android.Appwidget): not the real SDK; see README.
namespace Android.Appwidget
{
    // The project imports this namespace and calls nothing in it.
    public partial class AppWidgetManager : Java.Lang.Object
    {
    }
}
