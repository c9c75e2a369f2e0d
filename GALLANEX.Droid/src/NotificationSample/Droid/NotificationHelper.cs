/*
 * Builds a notification with the given title and body and posts it under a new id on each call, so
 * earlier notifications stay on screen.
 */
using Android.App;
using Android.Content;

namespace NotificationSample.Droid
{
    /// <summary>
    /// Shows a push message's title and body as a local notification.
    /// </summary>
    public class NotificationHelper
    {
        const string ChannelId = "default";
        /// <summary>
        /// Static, so it is shared by all instances. It is incremented after use, so ids run 0, 1,
        /// 2 within a process.
        /// </summary>
        static int notificationId;

        public void CreateNotification(string title, string body)
        {
            var context = Application.Context;
            var notification = new Notification.Builder(context, ChannelId)
                .SetContentTitle(title)
                .SetContentText(body)
                .Build();
            var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            manager.Notify(notificationId++, notification);
        }
    }
}
