// Stand-in for the Android device API (Android.Media): no Android workload or device here.
using System;

namespace Android.Media
{
    /// <summary>
    /// These enums carry only a few of the members Android defines.
    /// </summary>
    [Flags]
    public enum AudioFlags
    {
        None = 0
    }

    public enum AudioTrackMode
    {
        Static = 0,
        Stream = 1
    }

    public enum ChannelOut
    {
        Default = 1,
        Mono = 4,
        Stereo = 12
    }

    public enum Encoding
    {
        Pcm16bit = 2
    }

    public enum Stream
    {
        Ring = 2,
        Music = 3
    }

    public enum AudioTrackState
    {
        Uninitialized = 0,
        Initialized = 1
    }

    public enum Mode
    {
        Normal = 0,
        InCall = 2,
        InCommunication = 3
    }

    public enum RingerMode
    {
        Silent = 0,
        Vibrate = 1,
        Normal = 2
    }

    public enum GetDevicesTargets
    {
        Outputs = 2
    }

    public enum AudioDeviceType
    {
        BuiltinSpeaker = 2,
        WiredHeadset = 3,
        WiredHeadphones = 4,
        BluetoothA2dp = 8,
        UsbDevice = 11,
        UsbHeadset = 22
    }
}
