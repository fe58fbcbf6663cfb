/*
 * Sends screen views and events to Google Analytics for an Activity. The tracker is created lazily
 * through AppTracker. If the id is empty or creation throws, getGoogleTracker returns null and
 * _tracker stays null, so the next access tries again. Each send is followed by DispatchLocalHits
 * so queued hits go out at once. Exceptions in either send method are swallowed: logged for
 * screens, silent for events.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class androAnalytics : IAnalytics
    {
        public readonly Activity _owner;
        public readonly string _googleAnalyticsId;

        private Android.Gms.Analytics.Tracker _tracker;

        private Tracker AppTracker
        {
            get
            {
                if (_tracker == null)
                {
                    _tracker = getGoogleTracker();
                }

                return _tracker;
            }
        }

        public androAnalytics(Activity owner, string googleAnalyticsId)
        {
            _owner = owner;
            _googleAnalyticsId = googleAnalyticsId;
        }

        private Tracker getGoogleTracker()
        {
                try
                {
                    // A null id passes this check. Whatever NewTracker then throws is caught below
                    // and gives a null tracker.
                    if (_googleAnalyticsId != "")
                    {

                        return GoogleAnalytics.GetInstance(_owner).NewTracker(_googleAnalyticsId);

                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Errore Google Analytics: " + ex.Message);
                }

            return null;
        }

        public void sendScreen(string screenName)
        {
            try
            {
                if (AppTracker != null)
                {                    
                    // The screen name is set on the tracker itself, so it stays attached to later
                    // hits sent through the same tracker until it is changed.
                    AppTracker.SetScreenName(screenName);
                    AppTracker.Send(new ScreenViewBuilder().Build());
                    GoogleAnalytics.GetInstance(_owner).DispatchLocalHits();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Errore send analytics screen: " + ex.Message);
            }
        }

        public void sendEvent(string category, string action, string label, int value)
        {
            try
            {
                if (AppTracker != null)
                {
                    var lEvent = new EventBuilder(category, action).SetLabel(label).SetValue(value).Build();

                    AppTracker.Send(lEvent);

                    // Only the first Send for a session creates the tracker; the dispatch runs on
                    // every successful send.
                    GoogleAnalytics.GetInstance(_owner).DispatchLocalHits();
                }
            }
            catch { }
        }
    }
}
