/*
 * Reads the running device's API level from Build.VERSION and compares the model string to the
 * Kindle Fire name, so callers can branch on platform features.
 */
using System;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;
using Android.Provider;
using Android.Graphics;
using Android.Preferences;
using Java.IO;

namespace UtilityLib.Andro
{
    public static class CompatibilityManager
    {
        public static string KINDLE_FIRE_MODEL = "Kindle Fire";
        public static int getSdkVersion()
        {
            // SdkInt enum values are the API levels, so 11 is Honeycomb and 14 is Ice Cream
            // Sandwich.
            return Convert.ToInt16(Build.VERSION.SdkInt);
        }


        public static bool isHoneycomb()
        {
            // Ice Cream Sandwich and later devices also pass this check, because it uses >=.
            return getSdkVersion() >= 11;
        }

        public static bool isIceCreamSandwich()
        {
            return getSdkVersion() >= 14;
        }

       public static bool isKindleFire()
        {
            // The match is exact and case-sensitive; KINDLE_FIRE_MODEL is public and not readonly,
            // so assigning it changes this result.
            return Build.Model == KINDLE_FIRE_MODEL;
        }
    }
}
