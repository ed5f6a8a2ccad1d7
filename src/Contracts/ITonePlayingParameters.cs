/*
 * Mutable AudioTrack settings (flags, transfer mode, channel mask, encoding) with a reset to
 * defaults.
 */
using Android.Media;

namespace RENBEVIA.Foundation.Audio.Droid.Contracts
{
    internal interface ITonePlayingParameters
    {
        AudioFlags AudioFlags { get; set; }

        AudioTrackMode AudioTrackMode { get; set; }

        ChannelOut ChannelOut { get; set; }

        Encoding Encoding { get; set; }

        void ResetToDefault();
    }
}
