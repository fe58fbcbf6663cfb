using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace TelveVex.Andro
{
    /// <summary>
    /// Target of the alarms that androLocalNotification schedules: a due alarm shows a
    /// notification with the intent's "alarm_message".
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class AlarmReceiver : BroadcastReceiver
    {
        private const string _canaleId = "ritiri";

        public override void OnReceive(Context context, Intent intent)
        {
            string lMessaggio = intent.GetStringExtra("alarm_message");
            // The alarm code is a number held as a string, the same one used as request code
            int lId = Convert.ToInt32(intent.GetStringExtra("alarm_id"));

            NotificationManager lManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel lCanale = new NotificationChannel(_canaleId, "Ritiri", NotificationImportance.Default);
                lManager.CreateNotificationChannel(lCanale);
            }

            Notification.Builder lBuilder = new Notification.Builder(context, _canaleId)
                .SetContentTitle("TelveVex")
                .SetContentText(lMessaggio)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetAutoCancel(true);

            lManager.Notify(lId, lBuilder.Build());
        }
    }
}
