// Stand-in for the Android platform (Android.App alarms and pending intents): not the real SDK; see README.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;

namespace Android.App
{
    public enum AlarmType { Rtc = 1 }

    [Flags]
    public enum PendingIntentFlags
    {
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
    }

    // A broadcast that the system sends later for the app. The same request code and an intent
    // with the same action, data, type and class (extras aside) give the same pending intent.
    public partial class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, int requestCode, Intent intent)
        {
            Context = context;
            RequestCode = requestCode;
            Intent = new Intent(intent);
        }

        internal Context Context { get; }
        internal int RequestCode { get; }
        internal Intent Intent { get; private set; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var live = Device.Current.PendingIntents;
            PendingIntent found = live.Find(p => p.RequestCode == requestCode && SameFilter(p.Intent, intent));
            if ((flags & PendingIntentFlags.NoCreate) != 0)
                return found;
            if (found != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
            {
                found.Cancel();
                found = null;
            }
            if (found != null)
            {
                if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    found.Intent = new Intent(intent);
                return found;
            }
            var created = new PendingIntent(context, requestCode, intent);
            live.Add(created);
            return created;
        }

        // The alarms set with it go too, as the alarm service drops them.
        public void Cancel()
        {
            Device.Current.PendingIntents.Remove(this);
            Device.Current.RemoveAlarms(this);
        }

        // Sends the broadcast to the receiver that the intent names.
        internal void Send()
        {
            Device.Current.SendBroadcast(Context, new Intent(Intent));
        }

        static bool SameFilter(Intent a, Intent b) =>
            a.Action == b.Action && a.Type == b.Type && a.ComponentType == b.ComponentType &&
            a.Data?.ToString() == b.Data?.ToString();
    }

    public partial class AlarmManager : Java.Lang.Object
    {
        internal AlarmManager() { }

        // One alarm per pending intent: setting it again replaces the earlier one.
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            // The app sets wall-clock (Rtc) alarms: the time is in milliseconds since 1970 UTC.
            Device.Current.RemoveAlarms(operation);
            Device.Current.AddAlarm(triggerAtMillis, operation);
        }
    }
}
