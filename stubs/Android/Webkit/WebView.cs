// Stand-in for the Android platform (Android.Webkit): not the real SDK; see README.
using System.Text.RegularExpressions;
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
    // Keeps the page it is given; the screen shows the start of its text without the markup.
    public partial class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Data { get; private set; }

        // The data goes in a data: URL: base64 when the encoding says so, else percent-encoded,
        // where '#' starts the fragment.
        public void LoadData(string data, string mimeType, string encoding)
        {
            Data = encoding == "base64" ? System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(data))
                : System.Uri.UnescapeDataString(data.Split('#')[0]);
        }

        protected internal override string RenderText()
        {
            if (Data == null) return null;
            string lText = Regex.Replace(Data, "<[^>]*>", " ");
            lText = System.Net.WebUtility.HtmlDecode(lText);
            lText = Regex.Replace(lText, @"\s+", " ").Trim();
            // The start of the page, as much as a screen shows.
            return lText.Length > 100 ? lText.Substring(0, 100) + "..." : lText;
        }
    }
}
