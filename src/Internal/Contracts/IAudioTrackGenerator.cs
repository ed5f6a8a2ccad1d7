/*
 * Creates the native AudioTrack that CommandPlayer plays one tone through.
 */
using Android.Media;

namespace RENBEVIA.Foundation.Audio.Droid.Internal.Contracts
{
    internal interface IAudioTrackGenerator
    {
        AudioTrack GenerateAudioTrack(byte[] toneData);
    }
}
