/*
 * Schedules and cancels local notifications with AlarmManager broadcasts aimed at a receiver type
 * supplied by the caller. Each notification becomes a PendingIntent whose request code is the
 * notification's Code. It carries the body and code as extras and fires once at the alarm date in
 * wall-clock time. Cancelling and counting rebuild an intent for the same receiver and look up
 * pending intents by request code. The lookups use either code 0 alone, codes 1 up to a given
 * number, or an explicit list of codes.
 */
using UtilityLib.General;
using Android.Content;
using Android.App;
using System;
using Android.OS;
using System.Collections.Generic;
using Java.Util;


namespace UtilityLib.Andro
{
    public class androLocalNotification : ILocalNotification
    {
        private readonly Type _notificationReceiverType;

        public readonly Context owner;

        public androLocalNotification(Context owner, Type aNotificationReceiverType)
        {
            this.owner = owner;
            _notificationReceiverType = aNotificationReceiverType;
        }

        #region Metodi Privati


        private void createNotification(localNotification aNotification)
        {
            Calendar calendar = Calendar.GetInstance(Java.Util.TimeZone.Default);

            var dateDiff = (aNotification.AlarmDate - DateTime.Now);

            long timeDiff = (long)dateDiff.TotalMilliseconds;

            // The trigger is now plus the gap to AlarmDate in milliseconds. For example, an alarm
            // 90 seconds ahead adds 90000 to the current epoch millis. A past date gives a trigger
            // time before now.
            long triggerTime = calendar.TimeInMillis + timeDiff;

            AlarmManager alarmManager = (AlarmManager)owner.GetSystemService(Context.AlarmService);

            Intent intent = new Intent(owner, _notificationReceiverType);
            intent.PutExtra("alarm_message", aNotification.Body);

            intent.PutExtra("alarm_id", aNotification.Code);

            // The same code yields the same PendingIntent with its extras updated, so setting an
            // alarm on it replaces the earlier alarm for that code. A Code outside the int range
            // makes Convert.ToInt32 throw.
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(owner, Convert.ToInt32(aNotification.Code), intent, PendingIntentFlags.UpdateCurrent);

            // AlarmType.Rtc does not wake the device; the broadcast goes out when the device is
            // next awake.
            alarmManager.Set(AlarmType.Rtc, triggerTime, pendingIntent);
        }
        #endregion


        #region Metodi Pubblici


        public void addLocalNotifications(List<localNotification> aNotifications)
        {
            foreach (localNotification lNotification in aNotifications)
            {
                createNotification(lNotification);
            }
        }

        public void addLocalNotification(localNotification aNotification)
        {
            createNotification(aNotification);
        }

        public void deleteAllLocalNotifications(int aNotificationNumber = -1)
        {
            Intent intent = new Intent(owner, _notificationReceiverType);

            // The default -1 touches request code 0 only. A positive number walks codes 1 through
            // that number and no others.
            if (aNotificationNumber == -1)
            {
                PendingIntent operazioneRipetitiva = PendingIntent.GetBroadcast(owner, 0, intent, PendingIntentFlags.CancelCurrent);
                operazioneRipetitiva.Cancel();
            }
            else
                for (int i = 1; i <= aNotificationNumber; i++)
                {
                    // CancelCurrent cancels any existing intent for the code and creates a new
                    // one, which Cancel then drops. Either way, nothing stays pending for that
                    // code.
                    PendingIntent operazioneRipetitiva = PendingIntent.GetBroadcast(owner, i, intent, PendingIntentFlags.CancelCurrent);
                    operazioneRipetitiva.Cancel();
                }
        }

        public void deleteAllLocalNotificationsByCode(List<int> lstCodes)
        {
            // A null or empty list returns before any intent is built.
            if ((lstCodes == null) || (lstCodes.Count == 0))
                return;

            Intent intent = new Intent(owner, _notificationReceiverType);

            foreach (int i in lstCodes)
            {
                PendingIntent operazioneRipetitiva = PendingIntent.GetBroadcast(owner, i, intent, PendingIntentFlags.CancelCurrent);
                operazioneRipetitiva.Cancel();
            }
        }

        public int getAllNotifications(int aNotificationNumber = -1)
        {
            Intent intent = new Intent(owner, _notificationReceiverType);
            Int32 countNotification = 0;

            if (aNotificationNumber == -1)
            {
                // NoCreate returns null when no matching PendingIntent exists, so the count is how
                // many of the checked codes still have one.
                if (PendingIntent.GetBroadcast(owner, 0, intent, PendingIntentFlags.NoCreate) != null)
                    countNotification++;
            }
            else
                for (int i = 1; i <= aNotificationNumber; i++)
                {
                    if (PendingIntent.GetBroadcast(owner, i, intent,  PendingIntentFlags.NoCreate) != null)
                        countNotification++;
                }

            return countNotification;
        }

        #endregion
    }
}
