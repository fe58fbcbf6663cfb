// Stand-in for Google Play services (Android.Gms.Analytics.HitBuilders): not the real SDK; see README.
using System.Collections.Generic;

namespace Android.Gms.Analytics.HitBuilders
{
    public partial class ScreenViewBuilder : Java.Lang.Object
    {
        /// <summary>
        /// Only the hit type is set; the real builder's setters, such as custom dimensions, are
        /// absent here.
        /// </summary>
        public IDictionary<string, string> Build()
        {
            return new Dictionary<string, string> { { "&t", "screenview" } };
        }
    }

    public partial class EventBuilder : Java.Lang.Object
    {
        readonly Dictionary<string, string> _hit = new Dictionary<string, string> { { "&t", "event" } };

        public EventBuilder(string category, string action)
        {
            _hit["&ec"] = category;
            _hit["&ea"] = action;
        }

        public EventBuilder SetLabel(string label)
        {
            _hit["&el"] = label;
            return this;
        }

        public EventBuilder SetValue(long value)
        {
            _hit["&ev"] = value.ToString();
            return this;
        }

        public IDictionary<string, string> Build()
        {
            return new Dictionary<string, string>(_hit);
        }
    }
}
