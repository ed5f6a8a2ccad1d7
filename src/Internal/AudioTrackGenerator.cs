/*
 * Builds a native AudioTrack sized to hold one tone's bytes, combining the mutable playing
 * parameters, the sample rate from ToneGenerationParameters and the stream matching the output
 * stream that ISoundPlayManager currently reports. Below Android 6.0 (API 23) it uses the legacy
 * constructor that takes a stream type directly. From API 23 on it uses the AudioAttributes,
 * AudioFormat and AudioTrack builders. CommandPlayer calls it once per tone and owns, releases and
 * disposes each track it returns.
 */
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Abstractions.Exception;
using RENBEVIA.Foundation.Audio.Abstractions.Models;
using RENBEVIA.Foundation.Audio.Droid.Contracts;
using RENBEVIA.Foundation.Audio.Droid.Internal.Contracts;

namespace RENBEVIA.Foundation.Audio.Droid.Internal
{
    internal class AudioTrackGenerator : IAudioTrackGenerator
    {
        private readonly ISoundPlayManager _soundPlayManager;
        private readonly ToneGenerationParameters _toneGenerationParameters;
        private readonly ITonePlayingParameters _tonePlayingParameters;

        public AudioTrackGenerator(ITonePlayingParameters tonePlayingParameters,
            ToneGenerationParameters toneGenerationParameters, ISoundPlayManager soundPlayManager)
        {
            _tonePlayingParameters = tonePlayingParameters;
            _toneGenerationParameters = toneGenerationParameters;
            _soundPlayManager = soundPlayManager;
        }

        public Android.Media.AudioTrack GenerateAudioTrack(byte[] toneData)
        {
            Android.Media.AudioTrack audioTrack;

            // API 23 is the level where the AudioTrack.Builder path applies. Older devices take
            // the deprecated constructor, so warning 618 is suppressed only around it.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
#pragma warning disable 618
                audioTrack = new Android.Media.AudioTrack(GetStream(),
                    _toneGenerationParameters.SampleRate,
                    _tonePlayingParameters.ChannelOut, 
                    _tonePlayingParameters.Encoding,
                    toneData.Length, 
                    _tonePlayingParameters.AudioTrackMode);
#pragma warning restore 618
            }
            else
            {
                // The null-conditional chains can yield null. The builder below turns a null
                // attributes or format into a ToneGenerationFailedException rather than passing
                // null on.
                var audioAttributes = new Android.Media.AudioAttributes.Builder()
                    .SetFlags(_tonePlayingParameters.AudioFlags)?
                    .SetLegacyStreamType(GetStream())?
                    .Build();

                var audioFormat = new Android.Media.AudioFormat.Builder()
                    .SetEncoding(_tonePlayingParameters.Encoding)?
                    .SetChannelMask(_tonePlayingParameters.ChannelOut)
                    .SetSampleRate(_toneGenerationParameters.SampleRate)?
                    .Build();

                audioTrack = new Android.Media.AudioTrack.Builder()
                    .SetAudioAttributes(audioAttributes ?? throw new ToneGenerationFailedException("Audio Attributes are null."))
                    .SetBufferSizeInBytes(toneData.Length)
                    .SetAudioFormat(audioFormat
                                    ?? throw new ToneGenerationFailedException("Audio Format is null."))
                    .SetTransferMode(_tonePlayingParameters.AudioTrackMode)
                    .Build();
            }

            return audioTrack;
        }

        private Android.Media.Stream GetStream()
        {
            var currentStream = _soundPlayManager.GetDeviceStream();

            // Only Earpiece maps to the Ring stream. Every other value plays on Music, which is
            // the inverse of SoundPlayManager.SetDeviceStream.
            return currentStream == OutputStream.Earpiece ? Android.Media.Stream.Ring : Android.Media.Stream.Music;
        }
    }
}
