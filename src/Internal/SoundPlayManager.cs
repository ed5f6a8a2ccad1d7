/*
 * Wraps the platform AudioManager to report and set the volume of one chosen stream and to decide
 * whether a tone should play. The chosen stream starts as Music. SetDeviceStream switches it
 * between Music and Ring, and Audio.Init calls it once the locator is initialised. Volume reads,
 * writes and the threshold checks all use this stream. GetPlayStatus runs call, Do Not Disturb,
 * headset, low-volume and high-volume checks in that order, each gated by a TonePlayCheck flag,
 * and returns the first match or Optimal.
 */
using System;
using System.Linq;
using Android.Media;
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Abstractions.Models;
using RENBEVIA.Foundation.Audio.Droid.Contracts;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Exceptions;
using Application = Android.App.Application;

namespace RENBEVIA.Foundation.Audio.Droid.Internal
{
    /// <summary>
    /// Control device volume by using native calls.
    /// </summary>
    internal class SoundPlayManager : ISoundPlayManager, IDeviceVolumeManager
    {
        private readonly AudioManager _audioManager;
        private TonePlayCheck _tonePlayCheck;
        /// <summary>
        /// Percentages of the stream's maximum volume. The setters keep low at or below high, and
        /// the defaults are 50 and 90.
        /// </summary>
        private int _volumeTooLowThreshold = 50;
        private int _volumeTooHighThreshold = 90;

        public SoundPlayManager()
        {
            _audioManager = (AudioManager)Application.Context.GetSystemService(Android.Content.Context.AudioService);
            _tonePlayCheck = TonePlayCheck.Optimal;
            Stream = Android.Media.Stream.Music;
            Log.Message($"Tone Play Check is initialized with {_tonePlayCheck}; Stream is {Stream}.");
        }

        /// <summary>
        /// Set Checks For On/Off State
        /// </summary>
        public void SetTonePlayCheck(TonePlayCheck tonePlayCheck)
        {
            _tonePlayCheck = tonePlayCheck;
            Log.Message($"Tone Play Check is set to {_tonePlayCheck}");
        }

        /// <summary>
        /// Get Play configuration
        /// </summary>
        public TonePlayCheck GetTonePlayCheck()
        {
            return _tonePlayCheck;
        }

        #region Parameters

        /// <summary>
        /// Read by every volume method and by GetDeviceStream, so changing it retargets them all at
        /// once.
        /// </summary>
        private Android.Media.Stream Stream { get; set; }

        #endregion

        public int GetDeviceCurrentVolume()
        {
            return _audioManager.GetStreamVolume(Stream);
        }

        public int GetDeviceMaxVolume()
        {
            return _audioManager.GetStreamMaxVolume(Stream);
        }

        void IDeviceVolumeManager.SetVolume(int volumeLevel)
        {
            try
            {
                // Flags 0 requests no volume UI or sound. Any exception is logged and swallowed,
                // so callers get no failure signal.
                _audioManager.SetStreamVolume(Stream, volumeLevel, 0);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        public OutputStream GetDeviceStream()
        {
            OutputStream outputStream;
            // Only Ring reports Earpiece, and every other stream reports Loudspeaker.
            switch (Stream)
            {
                case Android.Media.Stream.Ring:
                    outputStream = OutputStream.Earpiece;
                    break;
                default:
                    outputStream = OutputStream.Loudspeaker;
                    break;
            }

            Log.Message($"Output stream for {Stream} is {outputStream}");
            return outputStream;
        }

        /// <summary>
        /// Gets if device play tone or not 
        /// </summary>
        /// <returns></returns>
        public SoundPlayStatus GetPlayStatus()
        {
            // The first condition that is both true and enabled by its flag decides the result. A
            // call in progress therefore hides Do Not Disturb, a headset and volume problems.
            var tonePlayCheck = GetTonePlayCheck();

            if (IsCallInProgress() && tonePlayCheck.HasFlag(TonePlayCheck.CallInProgress))
            {
                return SoundPlayStatus.CallInProgress;
            }

            if (IsDoNotDisturbEnabled() && tonePlayCheck.HasFlag(TonePlayCheck.DoNotDisturb))
            {
                return SoundPlayStatus.DoNotDisturb;
            }

            if (IsHeadsetConnected() && tonePlayCheck.HasFlag(TonePlayCheck.HeadsetConnected))
            {
                return SoundPlayStatus.HeadsetConnected;
            }

            if (IsVolumeTooLow() && tonePlayCheck.HasFlag(TonePlayCheck.CheckLowThreshold))
            {
                return SoundPlayStatus.DeviceVolumeLow;
            }

            if (IsVolumeTooHigh() && tonePlayCheck.HasFlag(TonePlayCheck.CheckHighThreshold))
            {
                return SoundPlayStatus.DeviceVolumeHigh;
            }

            return SoundPlayStatus.Optimal;
        }

        public void SetDeviceStream(OutputStream outputStream)
        {
            switch (outputStream)
            {
                case OutputStream.Loudspeaker:
                    Stream = Android.Media.Stream.Music;
                    break;
                case OutputStream.Earpiece:
                    Stream = Android.Media.Stream.Ring;
                    break;
                default:
                    // An unknown value leaves the current stream unchanged.
                    Log.Error($"Unknown device stream cannot be set: {outputStream}");
                    break;
            }
        }

        private bool IsCallInProgress()
        {
            // Only InCall counts. The InCommunication mode that RoutingService sets for the
            // earpiece is not treated as a call.
            return _audioManager.Mode == Mode.InCall;
        }

        private bool IsDoNotDisturbEnabled()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
                return _audioManager.RingerMode == RingerMode.Silent;
            }

            // From API 23, any interruption filter other than All also counts as Do Not Disturb.
            // Below that level, only a silent ringer does.
            return !NoNotificationsAreSuppressed() || _audioManager.RingerMode == RingerMode.Silent;
        }

        /// <summary>
        /// WiredHeadsetOn returns deprecated so we have to check for USB
        /// and other devices as well.
        /// We also check on os instead of hard coding current behavior.
        /// Is this the case, check SDK >= 23
        /// </summary>
        /// <returns></returns>
        private bool IsHeadsetConnected()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
                return _audioManager.WiredHeadsetOn;
            }

            var outputDevices = _audioManager.GetDevices(GetDevicesTargets.Outputs);

            if (outputDevices == null)
            {
                // A null device list counts as no headset rather than an error.
                return false;
            }

            return outputDevices.Any(d => d.Type == AudioDeviceType.WiredHeadphones
                                          || d.Type == AudioDeviceType.WiredHeadset
                                          || d.Type == AudioDeviceType.UsbHeadset
                                          || d.Type == AudioDeviceType.UsbDevice);
        }

        public void SetVolumeTooHighThreshold(int percentage)
        {
            if (percentage < 0 || percentage > 100)
            {
                throw new ValueIsInvalidException("Percentage must be between 0 and 100.");
            }

            // Range is checked first, then the order against the low threshold. Equal values are
            // accepted.
            if (percentage < _volumeTooLowThreshold)
            {
                throw new ValueIsInvalidException($"You cannot set the high threshold ({percentage}) to a lower value the the one is set for low ({_volumeTooLowThreshold})");
            }

            _volumeTooHighThreshold = percentage;
            Log.Message($"High Threshold is set to: {_volumeTooHighThreshold} %. Volume is too high? {IsVolumeTooHigh()}");
        }

        public int GetVolumeTooHighThreshold()
        {
            return _volumeTooHighThreshold;
        }

        private bool IsVolumeTooHigh()
        {
            var deviceCurrentVolume = GetDeviceCurrentVolume();
            var highThresholdFactor = _volumeTooHighThreshold / 100f;
            var maxVolume = GetDeviceMaxVolume();
            var highThreshold = highThresholdFactor * maxVolume;

            Log.Message(
                $"Volume level is: {deviceCurrentVolume} / {maxVolume} \n" +
                $"High Volume Threshold is: {_volumeTooHighThreshold} % ({highThresholdFactor}) \n" +
                $"Volume must be smaller than  or equal to {highThreshold} to be valid.");

            // The limit is rounded with Convert.ToInt32. For example, with a maximum of 15 and
            // 90%, 13.5 rounds to 14, so 15 is too high and 14 is not.
            return deviceCurrentVolume > Convert.ToInt32(highThreshold);
        }

        public void SetVolumeTooLowThreshold(int percentage)
        {
            if (percentage < 0 || percentage > 100)
            {
                throw new ValueIsInvalidException("Percentage must be between 0 and 100.");
            }

            // The mirror rule: low may equal high but not exceed it.
            if (percentage > _volumeTooHighThreshold)
            {
                throw new ValueIsInvalidException($"You cannot set the low threshold ({percentage}) to a higher value the the one is set for high ({_volumeTooHighThreshold})");
            }

            _volumeTooLowThreshold = percentage;
            Log.Message($"Low Threshold is set to: {_volumeTooLowThreshold} %. Volume is too low? {IsVolumeTooLow()}");
        }

        public int GetVolumeTooLowThreshold()
        {
            return _volumeTooLowThreshold;
        }

        private bool IsVolumeTooLow()
        {
            var deviceCurrentVolume = GetDeviceCurrentVolume();
            var lowThresholdFactor = _volumeTooLowThreshold / 100f;
            var maxVolume = GetDeviceMaxVolume();
            var lowThreshold = maxVolume * lowThresholdFactor;

            Log.Message(
                $"Volume level is: {deviceCurrentVolume} / {maxVolume} \n" +
                $"Low Volume Threshold is: {_volumeTooLowThreshold} % ({lowThresholdFactor}) \n" +
                $"Volume must be greater than or equal to {lowThreshold} to be valid.");

            // Unlike the high check, the limit is not rounded. For example, with a maximum of 15
            // and 50%, the limit is 7.5, so 7 is too low and 8 is not.
            return deviceCurrentVolume < lowThreshold;
        }

        private static bool NoNotificationsAreSuppressed()
        {
            var notificationManager = (Android.App.NotificationManager)Application.Context.GetSystemService(Android.Content.Context.NotificationService);
            var currentInterruptionFilter = notificationManager.CurrentInterruptionFilter;

            // Any filter other than All, including an unknown one, counts as suppressing
            // notifications.
            return currentInterruptionFilter == Android.App.InterruptionFilter.All;
        }
    }
}
