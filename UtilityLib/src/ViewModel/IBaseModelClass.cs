/*
 * Lifecycle hooks for a view model: create, show, hide, destroy and refresh data.
 */
namespace UtilityLib.ViewModel
{
    public interface IBaseModelClass
    {
        void onCreate();
        void onShowView();
        void onHideView();
        void onDestroy();
        void RefreshData();
    }
}
