using Android.Content;
using Android.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;
using Android.Webkit;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class WebModelAndro : BaseModelAndro, IWebViewModel
    {
        public WebModelAndro(WebView iWebView, Activity iContext)
        {
            this.objView = iWebView;
        }

        /// <summary>
        /// LoadData passes the HTML as data instead of loading a URL; the charset goes in the MIME
        /// type. The HTML goes base64-encoded, so '#' and '%' in it are kept as they are.
        /// </summary>
        public void SetHtml(string iHtml)
        {
            ((WebView)this.objView).LoadData(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(iHtml)), "text/html; charset=UTF-8", "base64");
        }
    }
}
