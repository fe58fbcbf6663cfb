/*
 * Swaps one view for another in the same parent ViewGroup, keeping the child position.
 * SetOrReplaceView hands the work to replaceView, which uses getParent and removeView to detach
 * both views before adding the new one at the old index.
 */
using Android.Views;

namespace UtilityLib.Andro
{
    public static class ViewGroupUtils
    {
        public static T SetOrReplaceView<T>(T currentView, T newView) where T : View
        {
            // A null replacement leaves the current view where it is and returns it unchanged.
            if (newView == null)
            {
                return currentView;
            }
            else
            {
                replaceView(currentView, newView);
                return newView;
            }
        }

        public static ViewGroup getParent(View view)
        {
            return (ViewGroup)view.Parent;
        }

        public static void removeView(View view)
        {
            ViewGroup parent = getParent(view);
            if (parent != null)
            {
                parent.RemoveView(view);
            }
        }

        public static void replaceView(View currentView, View newView) 
        {
            ViewGroup parent = getParent(currentView);
            if (parent == null)
            {
                return;
            }
            
            // The index is read before anything is removed. The new view is then detached from any
            // former parent, because AddView on a view that already has a parent throws.
            var index = parent.IndexOfChild(currentView);
            removeView(currentView);
            removeView(newView);
            parent.AddView(newView, index);
        }
    }
}
