// Stand-in for the Android device API (Android.App): no Android workload or device here.
using Android.Content;

namespace Android.App
{
    public class Application
    {
        /// <summary>
        /// The device. A host or test may put a fresh one in place before it creates the services.
        /// </summary>
        public static Context Context { get; set; } = new Context();
    }

    public class Activity : Context
    {
    }

    public class NotificationManager
    {
        public InterruptionFilter CurrentInterruptionFilter { get; set; } = InterruptionFilter.All;
    }

    public enum InterruptionFilter
    {
        All = 1,
        Priority = 2,
        None = 3,
        Alarms = 4
    }
}
