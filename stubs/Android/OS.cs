// Stand-in for the Android device API (Android.OS): no Android workload or device here.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        LollipopMr1 = 22,
        M = 23,
        VanillaIceCream = 35
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The device's API level; settable so that older devices can be played.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.VanillaIceCream;
        }
    }
}
