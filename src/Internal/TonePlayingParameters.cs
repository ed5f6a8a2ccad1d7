/*
 * Holds the mutable settings AudioTrackGenerator builds each track from. The constructor and
 * ResetToDefault apply the same defaults. Audio.Init registers one shared instance, so a change
 * affects every later track.
 */
using Android.Media;
using RENBEVIA.Foundation.Audio.Droid.Contracts;

namespace RENBEVIA.Foundation.Audio.Droid.Internal
{
    internal class TonePlayingParameters : ITonePlayingParameters
    {
        public TonePlayingParameters()
        {
            SetDefaultValues();
        }

        public AudioFlags AudioFlags { get; set; }

        public AudioTrackMode AudioTrackMode { get; set; }

        public ChannelOut ChannelOut { get; set; }

        public Encoding Encoding { get; set; }

        public void ResetToDefault()
        {
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            // Defaults are the platform's default channel mask, 16-bit PCM and no attribute flags.
            ChannelOut = ChannelOut.Default;
            Encoding = Encoding.Pcm16bit;
            AudioTrackMode = AudioTrackMode.Stream; // Use Static for .Play(), and use Stream for .WriteAsync
            AudioFlags = AudioFlags.None;
        }
    }
}
