/*
 * Plain data holders for tabs. cTabItem describes a tab's fragment type, ID, title and its normal
 * and selected images. TabInfo pairs a tag, a Java class and an argument bundle with a fragment
 * that is filled in later.
 */
using System;
using Android.Widget;
using Android.Views;
using Java.Interop;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;

namespace UtilityLib.Andro.Tabs
{
    public class cTabItem
    {
        public Type tabFragmentType;
        public String tabID;        
        public String titolo;
        public int imgIcon;
        public int imgLeft;
        public int imgRight;
        /// <summary>
        /// The Selected fields below mirror the four image fields above for the selected state.
        /// </summary>
        public int imgBackground;
        public int imgIconSelected;
        public int imgLeftSelected;
        public int imgRightSelected;
        public int imgBackgroundSelected;
    }

    //Questa classe contiene un po di infomrazioni sulla tab da aggiungere
    public class TabInfo
    {
        public string tag;
        public Java.Lang.Class clss;
        public Bundle args;
        public AndroidX.Fragment.App.Fragment fragment { get; set; }

        public TabInfo(string _tag, Java.Lang.Class _class, Bundle _args)
        {
            tag = _tag;
            clss = _class;
            args = _args;
            // No fragment exists until one is created and stored through the property.
            fragment = null;
        }
    }






}
