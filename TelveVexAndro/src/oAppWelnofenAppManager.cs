/*
 * Keeps two typefaces in a lazily created single instance so that every activity can use the same
 * fonts once one activity has loaded them from the app assets. initFonts must run before fontTitle
 * or fontNormal is read, because both stay null until then.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TelveVex.Andro
{
    internal class oAppWelnofenAppManager
    {
        public Typeface fontTitle;
        public Typeface fontNormal;

        static oAppWelnofenAppManager instance;
        private oAppWelnofenAppManager()
        {
        }

        public static oAppWelnofenAppManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new oAppWelnofenAppManager();
                }
                return instance;
            }
        }

        public void initFonts(Android.App.Activity aContext)
        {
            // Fonts
            fontTitle = Typeface.CreateFromAsset(aContext.Assets, "fonts/LeagueGothic-Regular.otf");
            fontNormal = Typeface.CreateFromAsset(aContext.Assets, "fonts/Roboto-Medium.ttf");
        }
    }
}
