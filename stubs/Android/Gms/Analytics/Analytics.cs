// Stand-in for Google Play services (Android.Gms.Analytics): not the real SDK; trackers print the hits they send. See README.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Analytics
{
    public partial class GoogleAnalytics : Java.Lang.Object
    {
        static GoogleAnalytics _instance;

        public static GoogleAnalytics GetInstance(Context context)
        {
            if (_instance == null) _instance = new GoogleAnalytics();
            return _instance;
        }

        public Tracker NewTracker(string trackingId)
        {
            return new Tracker(trackingId);
        }

        // Hits are printed when sent; nothing is left to dispatch.
        public void DispatchLocalHits() { }
    }

    public partial class Tracker : Java.Lang.Object
    {
        readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        internal Tracker(string trackingId)
        {
            _fields["&tid"] = trackingId;
        }

        // Every hit this tracker sent, as the parameters that went out.
        internal List<IDictionary<string, string>> SentHits { get; } = new List<IDictionary<string, string>>();

        public void SetScreenName(string screenName)
        {
            _fields["&cd"] = screenName;
        }

        public void Send(IDictionary<string, string> hit)
        {
            var sent = new Dictionary<string, string>(_fields);
            foreach (var pair in hit) sent[pair.Key] = pair.Value;
            SentHits.Add(sent);

            string line;
            if (sent["&t"] == "event")
                line = "analytics event: " + Get(sent, "&ec") + " / " + Get(sent, "&ea") + " / " + Get(sent, "&el") + " / " + Get(sent, "&ev");
            else
                line = "analytics screen: " + Get(sent, "&cd");
            Android.Host.Device.Current?.Report(line);
        }

        static string Get(Dictionary<string, string> hit, string key)
        {
            return hit.TryGetValue(key, out string value) ? value : "";
        }
    }
}
