using Android.App;
using Android.Views;
using Android.Widget;
using System;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    /// <summary>
    /// Wraps native controls in view-model adapters chosen by the requested type T.
    /// </summary>
    public static class cVmControlsUtil
    {
        /// <summary>
        /// Prefers an exact type match over an assignable one. Returns null when nothing matches,
        /// and a null entry in the list throws.
        /// </summary>
        public static Object getObjFromParams(Object[] aListParams, Type aType)
        {
            foreach (object obj in aListParams)
            {
                if (obj.GetType() == aType) return obj;
            }
            foreach (object obj in aListParams)
            {
                if (aType.IsAssignableFrom(obj.GetType())) return obj;
            }
            return null;
        }

        public static T RegistraControlloViewModel<T, U>(int aNativeControl, Activity aActivity, View aFragmentView, params object[] aListParams) where T : class where U : View
        {
            // Z defaults to String for controls that have no table source.
            return RegistraControlloViewModel<T, U, String>(aNativeControl, aActivity, aFragmentView, aListParams);
        }
        /// <summary>
        /// Looks the control up in the fragment view when one is given, otherwise in the activity.
        /// </summary>
        public static T RegistraControlloViewModel<T, U, Z>(int aNativeControl, Activity aActivity, View aFragmentView, params object[] aListParams) where T : class where U : View where Z : class
        {
            U aView;
            if (aFragmentView != null)
            {
                aView = aFragmentView.FindViewById<U>(aNativeControl);
            }
            else
            {
                aView = aActivity.FindViewById<U>(aNativeControl);
            }
            // A view that is exactly a TextView always becomes a LabelModelAndro, whatever T is.
            // The cast to T fails if T is another type.
            if (aView.GetType() == typeof(global::Android.Widget.TextView))
            {
                return (T)Convert.ChangeType(new LabelModelAndro(aView as Android.Widget.TextView, aActivity), typeof(T));
            }
            else
            if (typeof(T) == typeof(CheckBoxModelAndro)) return (T)Convert.ChangeType(new CheckBoxModelAndro(aView as Android.Widget.CheckBox, aActivity), typeof(T));
            else if (typeof(T) == typeof(ButtonModelAndro)) return (T)Convert.ChangeType(new ButtonModelAndro(aView as Android.Widget.Button, aActivity), typeof(T));
            else if (typeof(T) == typeof(LabelModelAndro)) return (T)Convert.ChangeType(new LabelModelAndro(aView as Android.Widget.TextView, aActivity), typeof(T));
            else if (typeof(T) == typeof(ImageButtonModelAndro))
            {
                // The first String parameter is taken as the image name, or null if there is none.
                String aImageName = (String)getObjFromParams(aListParams, typeof(String));
                return (T)Convert.ChangeType(new ImageButtonModelAndro(aView as Android.Widget.ImageButton, aActivity, aImageName), typeof(T));
            }
            else if (typeof(T) == typeof(TextBoxModelAndro)) return (T)Convert.ChangeType(new TextBoxModelAndro(aView as Android.Widget.EditText, aActivity), typeof(T));
            else if (typeof(T) == typeof(SearchBoxModelAndro)) return (T)Convert.ChangeType(new SearchBoxModelAndro(aView as Android.Widget.EditText, aActivity), typeof(T));
            else if (typeof(T) == typeof(ImageModelAndro))
            {
                // Both values are optional and become null when absent from the parameters.
                cBaseViewModel aModel = (cBaseViewModel)getObjFromParams(aListParams, typeof(cBaseViewModel));
                String aSource = (String)getObjFromParams(aListParams, typeof(String));
                return (T)Convert.ChangeType(new ImageModelAndro(aView as Android.Widget.ImageView, aActivity, aModel, aSource), typeof(T));
            }
            else if (typeof(T) == typeof(DropDownModelAndro))
            {
                return (T)Convert.ChangeType(new DropDownModelAndro(aView as Android.Widget.Spinner, aActivity, null), typeof(T));
            }
            else if (typeof(T) == typeof(WebModelAndro)) return (T)Convert.ChangeType(new WebModelAndro(aView as global::Android.Webkit.WebView, aActivity), typeof(T));
            else if (aView.GetType() == typeof(ListView) || aView.GetType() == typeof(ExpandableListView))
            {
                // Lists are matched on the view's exact runtime type, so ListView subclasses other
                // than ExpandableListView are not handled.
                TableModelMethod<Z> aSourceObject = (TableModelMethod<Z>)getObjFromParams(aListParams, typeof(TableModelMethod<Z>));
                return (T)Convert.ChangeType(new TableModelAndro<Z>((ListView)Convert.ChangeType(aView, typeof(U)), aActivity, aSourceObject), typeof(T));
            }
            else throw new Exception("Tipo di controllo non gestito da interfaccia view model!!!");
        }
    }
}
