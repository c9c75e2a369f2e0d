using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Firebase.Iid;
using Firebase.Messaging;

namespace NotificationSample.Droid
{
    /// <summary>
    /// Registered for the instance-ID event so that token refreshes reach OnTokenRefresh.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            SendRegistrationToServer(FirebaseInstanceId.Instance.Token);
        }
        void SendRegistrationToServer(string token)
        {
        }
    }

    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public MyFirebaseMessagingService()
        {

        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            // Only the title and body of the notification payload are shown as a local
            // notification; the message's data fields are not read, and a data-only message shows nothing.
            if (message.GetNotification() != null)
                new NotificationHelper().CreateNotification(message.GetNotification().Title, message.GetNotification().Body);
        }
    }
}
