/*
 * Checks the audio library end to end through the locator: each test gets a new
 * Application.Context, the current API level and a locator on which Audio.Init ran and
 * registration ended. Tests then resolve services and drive or read the device's AudioManager,
 * NotificationManager and track list. Set puts the device into one blocking condition by name, so
 * status tests can stack conditions and switch checks off one by one. The device lives in a
 * static, so the assembly attribute stops parallel runs and the constructor resets what earlier
 * tests changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Abstractions.Models;
using RENBEVIA.Foundation.Audio.Droid.Contracts;
using RENBEVIA.Foundation.Locator.Basic;
using RENBEVIA.Foundation.Shared.Abstractions.Exceptions;
using Xunit;

// The Android stand-in is one device for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENBEVIA.Foundation.Audio.Droid.Tests
{
    public class AudioTests
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so singletons and their settings don't leak
        /// between tests.
        /// </summary>
        private readonly BasicLocator _locator;

        public AudioTests()
        {
            // A fresh device at the current API level for each test, then the host app's part.
            Application.Context = new Context();
            // SdkInt is static and some tests lower it, so it is reset here.
            Build.VERSION.SdkInt = BuildVersionCodes.VanillaIceCream;
            _locator = new BasicLocator();
            // The two-argument Init keeps the default output stream, which the volume tests expect
            // to drive the music stream.
            Audio.Init(_locator, _locator);
            _locator.EndRegistration();
        }

        private static AudioManager Device => (AudioManager)Application.Context.GetSystemService(Context.AudioService);

        /// <summary>
        /// Resolved on each access; settings made through one access are read back through the
        /// next, so it must be one instance.
        /// </summary>
        private ISoundPlayManager SoundPlayManager => _locator.Resolve<ISoundPlayManager>();

        /// <summary>
        /// Seeding Random with the length makes each tone repeatable; the default 800 bytes are 400
        /// mono 16-bit frames.
        /// </summary>
        private static byte[] Tone(int bytes = 800)
        {
            var tone = new byte[bytes];
            new Random(bytes).NextBytes(tone);
            return tone;
        }

        [Fact]
        public void Init_RegistersServicesAndAppliesTheOutputStream()
        {
            var locator = new BasicLocator();
            Audio.Init(locator, locator, OutputStream.Earpiece);
            locator.EndRegistration();

            Assert.NotNull(locator.Resolve<IAcousticAdapter>());
            Assert.NotNull(locator.Resolve<IRoutingService>());
            // One object must serve both interfaces, so stream changes reach the volume calls.
            Assert.Same(locator.Resolve<ISoundPlayManager>(), locator.Resolve<IDeviceVolumeManager>());
            Assert.Equal(OutputStream.Earpiece, locator.Resolve<ISoundPlayManager>().GetDeviceStream());

            // Warning 618 flags a member marked Obsolete; the older overload that also takes an
            // Activity must still apply the stream.
            var obsoleteLocator = new BasicLocator();
#pragma warning disable 618
            Audio.Init(obsoleteLocator, obsoleteLocator, new Activity(), OutputStream.Earpiece);
#pragma warning restore 618
            obsoleteLocator.EndRegistration();
            Assert.Equal(OutputStream.Earpiece, obsoleteLocator.Resolve<ISoundPlayManager>().GetDeviceStream());
        }

        /// <summary>
        /// The stream follows the chosen output, Music for loudspeaker and Ring for earpiece, also
        /// on API 22.
        /// </summary>
        [Theory]
        [InlineData(OutputStream.Loudspeaker, BuildVersionCodes.VanillaIceCream, Stream.Music)]
        [InlineData(OutputStream.Earpiece, BuildVersionCodes.VanillaIceCream, Stream.Ring)]
        [InlineData(OutputStream.Earpiece, BuildVersionCodes.LollipopMr1, Stream.Ring)]
        public async Task PlayTone_PlaysTheWholeToneOnTheChosenStream(OutputStream outputStream, BuildVersionCodes sdk, Stream expectedStream)
        {
            Build.VERSION.SdkInt = sdk;
            SoundPlayManager.SetDeviceStream(outputStream);
            // ToneGenerationParameters is one registered singleton, so the rate set here must
            // reach the track.
            _locator.Resolve<ToneGenerationParameters>().SampleRate = 16000;
            var tone = Tone();

            Assert.True(await _locator.Resolve<IAcousticAdapter>().PlayToneAsync(tone, CancellationToken.None));

            // One track per tone, holding exactly the tone's bytes, so the whole tone is written
            // while playing.
            var track = Assert.Single(Device.Tracks);
            Assert.Equal(tone, track.PlayedBytes);
            Assert.Equal(expectedStream, track.StreamType);
            Assert.Equal(16000, track.SampleRate);
            // Preferred devices exist only from API 23 on.
            Assert.Equal(sdk >= BuildVersionCodes.M ? AudioDeviceType.BuiltinSpeaker : null, track.PreferredDevice?.Type);
            Assert.Equal(AudioTrackState.Uninitialized, track.State);
        }

        [Fact]
        public async Task PlayTone_ReturnsFalseWhenTheEndIsNeverReached_AndHoldsTheNextToneUntilThen()
        {
            // Stereo frames are twice as long, so the head stops at half the marker.
            _locator.Resolve<ITonePlayingParameters>().ChannelOut = ChannelOut.Stereo;
            // Worked: the 800-byte tone is 200 stereo frames of 4 bytes, while the marker waits
            // for frame 400, so MarkerReached never fires.
            var acousticAdapter = _locator.Resolve<IAcousticAdapter>();

            var first = acousticAdapter.PlayToneAsync(Tone(), CancellationToken.None);
            // This call waits behind the unfinished first one, and its token cancels that wait
            // after 30 ms.
            var waiting = acousticAdapter.PlayToneAsync(Tone(), new CancellationTokenSource(30).Token);

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => waiting);
            // The first tone is awaited only after the cancellation; it must end with false rather
            // than hang.
            Assert.False(await first);
            Assert.Single(Device.Tracks);
        }

        /// <summary>
        /// The timeout turns a tone left blocked after a failure into a failed test instead of a
        /// hung run.
        /// </summary>
        [Fact(Timeout = 5000)]
        public async Task PlayTone_AfterAFailedTrackTheNextTonePlays()
        {
            var acousticAdapter = _locator.Resolve<IAcousticAdapter>();

            // A zero-length tone must fail with ArgumentException, the error AudioTrack's
            // constructor raises for a buffer size of zero or less.
            await Assert.ThrowsAsync<ArgumentException>(() => acousticAdapter.PlayToneAsync(new byte[0], CancellationToken.None));
            // A failed tone must not leave later tones waiting.
            Assert.True(await acousticAdapter.PlayToneAsync(Tone(), CancellationToken.None));
        }

        [Fact]
        public async Task PlayTone_CancelledBeforeItStartsPlaysNothing()
        {
            // The token is already cancelled, so the call must throw without building a track.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                _locator.Resolve<IAcousticAdapter>().PlayToneAsync(Tone(), new CancellationToken(true)));
            Assert.Empty(Device.Tracks);
        }

        [Theory]
        [InlineData("call", TonePlayCheck.CallInProgress, SoundPlayStatus.CallInProgress)]
        [InlineData("filter", TonePlayCheck.DoNotDisturb, SoundPlayStatus.DoNotDisturb)]
        [InlineData("silent", TonePlayCheck.DoNotDisturb, SoundPlayStatus.DoNotDisturb)]
        [InlineData("usb", TonePlayCheck.HeadsetConnected, SoundPlayStatus.HeadsetConnected)]
        [InlineData("low", TonePlayCheck.CheckLowThreshold, SoundPlayStatus.DeviceVolumeLow)]
        [InlineData("high", TonePlayCheck.CheckHighThreshold, SoundPlayStatus.DeviceVolumeHigh)]
        public void PlayStatus_EachConditionCountsOnlyWhileItsCheckIsOn(string condition, TonePlayCheck check, SoundPlayStatus expected)
        {
            // The condition shows at once, so the default checks must include this one.
            Set(condition);

            Assert.Equal(expected, SoundPlayManager.GetPlayStatus());
            // Optimal & ~check switches off just that check; for CheckHighThreshold that is 31 &
            // ~16 = 15.
            SoundPlayManager.SetTonePlayCheck(TonePlayCheck.Optimal & ~check);
            Assert.Equal(SoundPlayStatus.Optimal, SoundPlayManager.GetPlayStatus());
        }

        [Fact]
        public void PlayStatus_TheFirstConditionInOrderWins()
        {
            // The expected statuses follow the enum order: call, do not disturb, headset, low
            // volume.
            Set("call");
            Set("filter");
            Set("usb");
            Set("low");

            Assert.Equal(SoundPlayStatus.CallInProgress, SoundPlayManager.GetPlayStatus());
            SoundPlayManager.SetTonePlayCheck(TonePlayCheck.Optimal & ~TonePlayCheck.CallInProgress);
            Assert.Equal(SoundPlayStatus.DoNotDisturb, SoundPlayManager.GetPlayStatus());
            // 4 | 8 = 12 leaves only the headset and low-volume checks, so do not disturb is no
            // longer seen.
            SoundPlayManager.SetTonePlayCheck(TonePlayCheck.HeadsetConnected | TonePlayCheck.CheckLowThreshold);
            Assert.Equal(SoundPlayStatus.HeadsetConnected, SoundPlayManager.GetPlayStatus());
            SoundPlayManager.SetTonePlayCheck(TonePlayCheck.CheckLowThreshold);
            Assert.Equal(SoundPlayStatus.DeviceVolumeLow, SoundPlayManager.GetPlayStatus());
        }

        [Fact]
        public void PlayStatus_BelowApi23_ReadsTheRingerAndWiredHeadsetOn()
        {
            // On API 22, where GetDevices throws, the interruption filter and the device list must
            // be ignored, so a Priority filter and a USB headset still give Optimal.
            Build.VERSION.SdkInt = BuildVersionCodes.LollipopMr1;
            Set("filter");
            Set("usb");
            Assert.Equal(SoundPlayStatus.Optimal, SoundPlayManager.GetPlayStatus());

            Device.WiredHeadsetOn = true;
            Assert.Equal(SoundPlayStatus.HeadsetConnected, SoundPlayManager.GetPlayStatus());
            // Below API 23 a silent ringer is what counts as do not disturb.
            Set("silent");
            Assert.Equal(SoundPlayStatus.DoNotDisturb, SoundPlayManager.GetPlayStatus());
        }

        [Fact]
        public void PlayStatus_ABluetoothDeviceIsNoHeadset()
        {
            // An A2DP output must not count as a headset, while a USB headset does.
            Device.OutputDevices.Add(new AudioDeviceInfo(AudioDeviceType.BluetoothA2dp));

            Assert.Equal(SoundPlayStatus.Optimal, SoundPlayManager.GetPlayStatus());
        }

        [Theory]
        [InlineData(15, SoundPlayStatus.DeviceVolumeHigh)]
        [InlineData(14, SoundPlayStatus.Optimal)]
        [InlineData(8, SoundPlayStatus.Optimal)]
        [InlineData(7, SoundPlayStatus.DeviceVolumeLow)]
        public void Thresholds_ArePercentagesOfTheMaximum(int volume, SoundPlayStatus expected)
        {
            // On a music maximum of 15 the rows fix the edges: 15 is too high but 14 is not, and 8
            // is fine but 7 is too low.
            SoundPlayManager.SetVolumeTooLowThreshold(50);
            SoundPlayManager.SetVolumeTooHighThreshold(90);
            Device.SetStreamVolume(Stream.Music, volume, 0);

            Assert.Equal(expected, SoundPlayManager.GetPlayStatus());
        }

        /// <summary>
        /// Each threshold must lie in 0 to 100, and the low one may not exceed the high one: 91
        /// over 90 and 49 under 50 are refused.
        /// </summary>
        [Theory]
        [InlineData(true, -1)]
        [InlineData(false, 101)]
        [InlineData(true, 91)]
        [InlineData(false, 49)]
        public void Thresholds_InvalidValuesAreRefusedAndChangeNothing(bool low, int percentage)
        {
            SoundPlayManager.SetVolumeTooLowThreshold(50);
            SoundPlayManager.SetVolumeTooHighThreshold(90);

            Assert.Throws<ValueIsInvalidException>(() =>
            {
                if (low)
                {
                    SoundPlayManager.SetVolumeTooLowThreshold(percentage);
                }
                else
                {
                    SoundPlayManager.SetVolumeTooHighThreshold(percentage);
                }
            });
            Assert.Equal(50, SoundPlayManager.GetVolumeTooLowThreshold());
            Assert.Equal(90, SoundPlayManager.GetVolumeTooHighThreshold());
        }

        [Fact]
        public void OutputStream_EarpieceMovesTheVolumeCallsToTheRingStream()
        {
            var volumeManager = _locator.Resolve<IDeviceVolumeManager>();
            SoundPlayManager.SetDeviceStream(OutputStream.Earpiece);
            // 99 names no OutputStream member; it must be ignored, keeping Earpiece.
            SoundPlayManager.SetDeviceStream((OutputStream)99);

            Assert.Equal(OutputStream.Earpiece, SoundPlayManager.GetDeviceStream());
            // Earpiece moves the volume calls to the ring stream, whose maximum here is 7, and
            // music stays at its starting 8.
            Assert.Equal(7, volumeManager.GetDeviceMaxVolume());
            volumeManager.SetVolume(3);
            Assert.Equal(3, Device.GetStreamVolume(Stream.Ring));
            Assert.Equal(8, Device.GetStreamVolume(Stream.Music));
        }

        [Fact]
        public void DeviceVolume_IsReadAndSetOnTheChosenStream()
        {
            var volumeManager = _locator.Resolve<IDeviceVolumeManager>();

            volumeManager.SetVolume(11);

            Assert.Equal(11, volumeManager.GetDeviceCurrentVolume());
            Assert.Equal(15, volumeManager.GetDeviceMaxVolume());
            Assert.Equal(11, Device.GetStreamVolume(Stream.Music));
        }

        [Fact]
        public void Routing_SetsTheModeAndSpeakerphone()
        {
            var routingService = _locator.Resolve<IRoutingService>();
            // Speakerphone is switched on first, so reading false afterwards proves the earpiece
            // routing switched it off.
            Device.SpeakerphoneOn = true;

            Assert.True(routingService.SetRouting(Routing.Earpiece));
            Assert.Equal(Mode.InCommunication, Device.Mode);
            Assert.False(Device.SpeakerphoneOn);
            Assert.True(routingService.SetRouting(Routing.Speaker));
            Assert.Equal(Mode.Normal, Device.Mode);
        }

        /// <summary>
        /// Puts the device into one named condition; calls add up, and an unknown name changes
        /// nothing.
        /// </summary>
        private static void Set(string condition)
        {
            switch (condition)
            {
                case "call":
                    Device.Mode = Mode.InCall;
                    break;
                case "filter":
                    ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).CurrentInterruptionFilter = InterruptionFilter.Priority;
                    break;
                case "silent":
                    Device.RingerMode = RingerMode.Silent;
                    break;
                case "usb":
                    Device.OutputDevices.Add(new AudioDeviceInfo(AudioDeviceType.UsbHeadset));
                    break;
                case "low":
                    Device.SetStreamVolume(Stream.Music, 1, 0);
                    break;
                case "high":
                    Device.SetStreamVolume(Stream.Music, 15, 0);
                    break;
            }
        }
    }
}
