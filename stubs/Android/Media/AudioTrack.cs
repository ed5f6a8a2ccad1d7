// Stand-in for the Android device API (Android.Media): no Android workload or device here.
// Playing moves the playback head at once; no sound is made.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.Media
{
    public class AudioTrack : IDisposable
    {
        private int _markerPosition;

        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat,
            int bufferSizeInBytes, AudioTrackMode mode)
        {
            if (bufferSizeInBytes <= 0)
            {
                throw new ArgumentException("Invalid audio buffer size.", nameof(bufferSizeInBytes));
            }

            StreamType = streamType;
            SampleRate = sampleRateInHz;
            ChannelConfiguration = channelConfig;
            State = AudioTrackState.Initialized;
            ((AudioManager)Application.Context.GetSystemService(Context.AudioService)).Tracks.Add(this);
        }

        public event EventHandler<MarkerReachedEventArgs> MarkerReached;

        public Stream StreamType { get; }

        public int SampleRate { get; }

        public ChannelOut ChannelConfiguration { get; }

        public AudioTrackState State { get; private set; }

        public bool IsPlaying { get; private set; }

        public int PlaybackHeadPosition => PlayedBytes.Count / FrameSizeInBytes;

        public AudioDeviceInfo PreferredDevice { get; private set; }

        /// <summary>
        /// The bytes written while the track was playing.
        /// </summary>
        public List<byte> PlayedBytes { get; } = new List<byte>();

        private int FrameSizeInBytes => (ChannelConfiguration == ChannelOut.Stereo ? 2 : 1) * 2;

        public void Play()
        {
            if (State != AudioTrackState.Initialized)
            {
                throw new InvalidOperationException("play() called on uninitialized AudioTrack.");
            }

            IsPlaying = true;
        }

        public void SetNotificationMarkerPosition(int markerInFrames)
        {
            _markerPosition = markerInFrames;
        }

        /// <summary>
        /// Always returns true; Android returns false for a device that is not an output.
        /// </summary>
        public bool SetPreferredDevice(AudioDeviceInfo deviceInfo)
        {
            PreferredDevice = deviceInfo;
            return true;
        }

        /// <summary>
        /// Writes before Play or after Release are dropped yet report sizeInBytes, and the marker
        /// event is raised inside the write; Android buffers stream-mode writes made before play,
        /// returns an error code on a released track and delivers the marker callback through a
        /// Handler.
        /// </summary>
        public Task<int> WriteAsync(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            if (IsPlaying)
            {
                var headBefore = PlaybackHeadPosition;
                PlayedBytes.AddRange(new ArraySegment<byte>(audioData, offsetInBytes, sizeInBytes));
                if (_markerPosition > 0 && headBefore < _markerPosition && PlaybackHeadPosition >= _markerPosition)
                {
                    MarkerReached?.Invoke(this, new MarkerReachedEventArgs());
                }
            }

            return Task.FromResult(sizeInBytes);
        }

        public void Release()
        {
            IsPlaying = false;
            State = AudioTrackState.Uninitialized;
        }

        public void Dispose()
        {
            Release();
        }

        public class MarkerReachedEventArgs : EventArgs
        {
        }

        public class Builder
        {
            private AudioAttributes _attributes = new AudioAttributes.Builder().Build();
            private AudioFormat _format = new AudioFormat.Builder().Build();
            private int _bufferSizeInBytes;
            private AudioTrackMode _mode = AudioTrackMode.Stream;

            public Builder SetAudioAttributes(AudioAttributes attributes)
            {
                _attributes = attributes;
                return this;
            }

            public Builder SetAudioFormat(AudioFormat format)
            {
                _format = format;
                return this;
            }

            public Builder SetBufferSizeInBytes(int bufferSizeInBytes)
            {
                _bufferSizeInBytes = bufferSizeInBytes;
                return this;
            }

            public Builder SetTransferMode(AudioTrackMode mode)
            {
                _mode = mode;
                return this;
            }

            public AudioTrack Build()
            {
                return new AudioTrack(_attributes.LegacyStreamType, _format.SampleRate, _format.ChannelMask,
                    _format.Encoding, _bufferSizeInBytes, _mode);
            }
        }
    }
}
