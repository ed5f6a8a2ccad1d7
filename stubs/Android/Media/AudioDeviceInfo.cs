// Stand-in for the Android device API (Android.Media): no Android workload or device here.
namespace Android.Media
{
    public class AudioDeviceInfo
    {
        public AudioDeviceInfo(AudioDeviceType type)
        {
            Type = type;
        }

        public AudioDeviceType Type { get; }
    }
}
