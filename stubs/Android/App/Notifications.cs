// Stand-in for the Android platform (Android.App notifications): not the real SDK; a notification is printed. See README.
using System.Collections.Generic;
using Android.Content;
using Android.Host;

namespace Android.App
{
    public enum NotificationImportance { Default = 3 }

    public partial class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The name and importance are not kept in this stub; Android stores them with the channel
        /// and shows the name in settings.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public partial class Notification : Java.Lang.Object
    {
        internal string ChannelId;
        internal string Title;
        internal string Text;
        internal int SmallIcon;
        internal bool AutoCancel;

        public partial class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId) { _notification.ChannelId = channelId; }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }

            public Notification Build()
            {
                return new Notification
                {
                    ChannelId = _notification.ChannelId,
                    Title = _notification.Title,
                    Text = _notification.Text,
                    SmallIcon = _notification.SmallIcon,
                    AutoCancel = _notification.AutoCancel,
                };
            }
        }
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        internal NotificationManager() { }

        public void CreateNotificationChannel(NotificationChannel channel) => _channels[channel.Id] = channel;

        // As on Android 8 and later, a notification whose channel does not exist is not shown.
        public void Notify(int id, Notification notification)
        {
            if (notification.ChannelId == null || !_channels.ContainsKey(notification.ChannelId))
            {
                Device.Current.Report("notification " + id + " not posted: no channel \"" + notification.ChannelId + "\"");
                return;
            }
            string icon = notification.SmallIcon != 0 ? " [" + Device.DrawableName(notification.SmallIcon) + "]" : "";
            Device.Current.Report("notification " + id + icon + ": " + notification.Title + ": " + notification.Text);
        }
    }
}
