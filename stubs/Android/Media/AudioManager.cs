// Stand-in for the Android device API (Android.Media): no Android workload or device here.
using System;
using System.Collections.Generic;

namespace Android.Media
{
    public class AudioManager
    {
        private readonly Dictionary<Stream, int> _maxVolumes = new Dictionary<Stream, int> { [Stream.Music] = 15, [Stream.Ring] = 7 };
        private readonly Dictionary<Stream, int> _volumes = new Dictionary<Stream, int> { [Stream.Music] = 8, [Stream.Ring] = 5 };

        public Mode Mode { get; set; } = Mode.Normal;

        public RingerMode RingerMode { get; set; } = RingerMode.Normal;

        public bool SpeakerphoneOn { get; set; }

        public bool WiredHeadsetOn { get; set; }

        /// <summary>
        /// The attached output devices.
        /// </summary>
        public List<AudioDeviceInfo> OutputDevices { get; } = new List<AudioDeviceInfo> { new AudioDeviceInfo(AudioDeviceType.BuiltinSpeaker) };

        /// <summary>
        /// The device's record: every track built on it, with what it played.
        /// </summary>
        public List<AudioTrack> Tracks { get; } = new List<AudioTrack>();

        public AudioDeviceInfo[] GetDevices(GetDevicesTargets flags)
        {
            // Added in API 23: an older device has no such method.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
                throw new MissingMethodException("AudioManager.getDevices needs API 23.");
            }

            return OutputDevices.ToArray();
        }

        public int GetStreamVolume(Stream streamType)
        {
            return _volumes[streamType];
        }

        public int GetStreamMaxVolume(Stream streamType)
        {
            return _maxVolumes[streamType];
        }

        public void SetStreamVolume(Stream streamType, int index, int flags)
        {
            _volumes[streamType] = Math.Clamp(index, 0, _maxVolumes[streamType]);
        }
    }
}
