/*
 * Builds the Android view-model wrapper for a control id. It finds the native view in a fragment
 * view or in the activity, picks the wrapper class from the view's runtime type and the requested
 * type T, and pulls any extra constructor arguments out of a loose params array by their type.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public static class cVmControlsUtil
    {
        /// <summary>
        /// Two passes: an exact type match first, then any assignable type, so an exact match wins
        /// even when a subclass comes earlier. For example, [derivedModel, baseModel] asked for
        /// cBaseViewModel returns baseModel. A null entry throws on GetType, and no match gives
        /// null.
        /// </summary>
        public static Object getObjFromParams(Object[] aListParams, Type aType)
        {
            foreach (object lParam in aListParams)
            {
                if (lParam.GetType() == aType) return lParam;
            }
            foreach (object lParam in aListParams)
            {
                if (aType.IsAssignableFrom(lParam.GetType())) return lParam;
            }
            return null;
        }

        /// <summary>
        /// Uses String for Z, for controls that are not lists.
        /// </summary>
        public static T RegistraControlloViewModel<T, U>(int aNativeControl, Activity aActivity, View aFragmentView, params object[] aListParams) where T : class where U : View
        {
            return RegistraControlloViewModel<T, U, String>(aNativeControl, aActivity, aFragmentView, aListParams);
        }
        public static T RegistraControlloViewModel<T, U, Z>(int aNativeControl, Activity aActivity, View aFragmentView, params object[] aListParams) where T : class where U : View where Z : class
        {
            U lView;
            // When a fragment view is given, only that view is searched, not the activity.
            if (aFragmentView != null)
            {
                lView = aFragmentView.FindViewById<U>(aNativeControl);
            }
            else
            {
                lView = aActivity.FindViewById<U>(aNativeControl);
            }
            // An exact TextView gives a LabelModelAndro whatever T is; subclasses such as Button
            // or EditText fail this exact check. If the id isn't found, lView is null and this
            // line throws.
            if (lView.GetType() == typeof(global::Android.Widget.TextView))
            {
                // Convert.ChangeType returns an object that is not IConvertible only when T is
                // exactly its class; any other T, even an interface it implements, throws
                // InvalidCastException.
                return (T)Convert.ChangeType(new LabelModelAndro(lView as Android.Widget.TextView, aActivity), typeof(T));
            }
            else
            if (typeof(T) == typeof(CheckBoxModelAndro)) return (T)Convert.ChangeType(new CheckBoxModelAndro(lView as Android.Widget.CheckBox, aActivity), typeof(T));
            else if (typeof(T) == typeof(ButtonModelAndro)) return (T)Convert.ChangeType(new ButtonModelAndro(lView as Android.Widget.Button, aActivity), typeof(T));
            else if (typeof(T) == typeof(LabelModelAndro)) return (T)Convert.ChangeType(new LabelModelAndro(lView as Android.Widget.TextView, aActivity), typeof(T));
            else if (typeof(T) == typeof(ImageButtonModelAndro))
            {
                // The image name is the first string found in the params, or null when there is
                // none.
                String lImageName = (String)getObjFromParams(aListParams, typeof(String));
                return (T)Convert.ChangeType(new ImageButtonModelAndro(lView as Android.Widget.ImageButton, aActivity, lImageName), typeof(T));
            }
            else if (typeof(T) == typeof(TextBoxModelAndro)) return (T)Convert.ChangeType(new TextBoxModelAndro(lView as Android.Widget.EditText, aActivity), typeof(T));
            else if (typeof(T) == typeof(SearchBoxModelAndro)) return (T)Convert.ChangeType(new SearchBoxModelAndro(lView as Android.Widget.EditText, aActivity), typeof(T));
            else if (typeof(T) == typeof(ImageModelAndro))
            {
                // The model is found by type, and the source is the first string in the params.
                cBaseViewModel lModel = (cBaseViewModel)getObjFromParams(aListParams, typeof(cBaseViewModel));
                String lSource = (String)getObjFromParams(aListParams, typeof(String));
                return (T)Convert.ChangeType(new ImageModelAndro(lView as Android.Widget.ImageView, aActivity, lModel, lSource), typeof(T));
            }
            else if (typeof(T) == typeof(DropDownModelAndro))
            {
                return (T)Convert.ChangeType(new DropDownModelAndro(lView as Android.Widget.Spinner, aActivity, null), typeof(T));
            }
            else if (typeof(T) == typeof(WebModelAndro)) return (T)Convert.ChangeType(new WebModelAndro(lView as global::Android.Webkit.WebView, aActivity), typeof(T));
            else if (lView.GetType() == typeof(ListView) || lView.GetType() == typeof(ExpandableListView))
            {
                TableModelMethod<Z> lSourceObject = (TableModelMethod<Z>)getObjFromParams(aListParams, typeof(TableModelMethod<Z>));
                return (T)Convert.ChangeType(new TableModelAndro<Z>((ListView)Convert.ChangeType(lView, typeof(U)), aActivity, lSourceObject), typeof(T));
            }
            else throw new Exception("Tipo di controllo non gestito da interfaccia view model!!!");
        }
    }
}
