// Stand-in for the Android device API (Android.Content): no Android workload or device here.
using Android.App;
using Android.Media;

namespace Android.Content
{
    /// <summary>
    /// One device with its system services.
    /// </summary>
    public class Context
    {
        public const string AudioService = "audio";
        public const string NotificationService = "notification";

        private readonly AudioManager _audioManager = new AudioManager();
        private readonly NotificationManager _notificationManager = new NotificationManager();

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case AudioService:
                    return _audioManager;
                case NotificationService:
                    return _notificationManager;
                default:
                    return null;
            }
        }
    }
}
